/*
 * Renders parsed function data as YAML-style text lines with ":key:" names. HeaderToYAML writes
 * four sections in a fixed order: all functions with return types and parameters, getter/setter
 * property pairs by function name, services, and returners. Each section is followed by a blank
 * line, and names and types are inserted as they are, without quoting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNor.Parsers;
using BelreNor.Parsers.Utils;

namespace CHeaderParser
{
    public class Utils
    {
        /// <summary>
        /// Converts the array of function prototypes into YAML format.
        /// </summary>
        /// <param name="prototypes">Array of prototypes. This parameter cannot be null.</param>
        /// <returns>Prototypes in YAML format.</returns>
        public string[] FunctionPrototypesToYAML(FunctionPrototype[] prototypes)
        {
            if (prototypes == null)
                throw new ArgumentNullException("prototypes");

            var contents = new List<string>();
            foreach (var prototype in prototypes)
            {
                contents.Add(":" + prototype.Name + ":");
                contents.Add("    :returns: " + prototype.ReturnType);
                contents.Add("    :params:");
                foreach (var param in prototype.Parameters)
                    contents.Add("        :" + param.Name + ": " + param.Type);
            }

            return contents.ToArray();
        }

        public string[] HeaderToYAML(LogicalCHeader header)
        {
            if (header == null)
                throw new ArgumentNullException("header");

            var contents = new List<string>() { ":all_functions:" };

            // all functions
            foreach (var prototype in header.AllFunctions)
            {
                // Same shape as FunctionPrototypesToYAML, but indented four more spaces so it sits
                // under ":all_functions:".
                contents.Add("    :" + prototype.Name + ":");
                contents.Add("        :returns: " + prototype.ReturnType);
                contents.Add("        :params:");
                foreach (var param in prototype.Parameters)
                    contents.Add("            :" + param.Name + ": " + param.Type);
            }
            contents.Add("");
            
            // properties
            contents.Add(":properties:");
            foreach (var pair in header.GetterSetterPairs)
            {
                contents.Add("    :" + pair.Name + ":");
                // A property line uses the getter's and the setter's function names, so every pair
                // needs both a getter and a setter.
                contents.Add("        :getter: " + pair.Getter.Function.Name);
                contents.Add("        :setter: " + pair.Setter.Function.Name);
            }
            contents.Add("");

            // services
            contents.Add(":services:");
            foreach (var prototype in header.Services)
                contents.Add("    :" + prototype.Name + ":");
            contents.Add("");

            //returners
            contents.Add(":returners:");
            foreach (var prototype in header.ReturningFunctions)
                contents.Add("    :" + prototype.Name + ":");
            contents.Add("");

            return contents.ToArray();
        }
    }
}
