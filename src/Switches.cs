/*
 * Turns command-line arguments into a map from names to values. The arguments are joined with
 * spaces, and any text before the first "--" is stored under "arg0". The rest is split on "--" and
 * then on "=".
 */
using System;
using System.Collections.Generic;

namespace BelreNor
{
    public  class Switches
    {
        /// <summary>
        /// This overload lowercases values by default.
        /// </summary>
        public Dictionary<string, string> DiscoverSwitches(string[] arguments)
        {
            return DiscoverSwitches(arguments, true);
        }

        public Dictionary<string, string> DiscoverSwitches(string[] arguments, bool lower_case)
        {
            var commandsList = new Dictionary<string, string>();

            if (arguments.Length == 0)
                return commandsList;

            // Joining loses the argument boundaries, so a value that contains "--" is split off as
            // a new switch.
            string rawArguments = string.Empty;
            foreach (var argument in arguments)
                rawArguments += argument + " ";

            rawArguments = GetArg0Contents(rawArguments, ref commandsList);

            ExtractArguments(rawArguments, ref commandsList, lower_case);

            return commandsList;
        }


        private static void ExtractArguments(string rawArguments, ref Dictionary<string, string> commandsList, bool lower_case)
        {
            var arg_list = rawArguments.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var arg in arg_list)
            {
                var parts = arg.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Keys are always lowercased and lose any surrounding ';', and a switch with no
                // "=" gets an empty value. For example, "in.c --Out=X.h" with lower_case false
                // gives arg0 "in.c" and out "X.h".
                string key = parts[0].Trim().ToLower().Trim(new char[] { ';' });
                string value = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                if (lower_case)
                    value = value.ToLower();

                if (parts.Length > 2)
                    throw new ArgumentException("'" + key + "' provided multiple values");

                // A repeated key makes Dictionary.Add throw ArgumentException.
                commandsList.Add(key, value);
            }
        }

        private static string GetArg0Contents(string rawArguments, ref Dictionary<string, string> commandsList)
        {
            if (!rawArguments.StartsWith("--"))
            {
                int inxArg = rawArguments.IndexOf("--");
                if (inxArg < 0)
                    inxArg = rawArguments.Length;

                string arg0 = rawArguments.Substring(0, inxArg).Trim();
                commandsList.Add("arg0", arg0);
                rawArguments = rawArguments.Substring(inxArg);
            }
            return rawArguments;
        }
    }
}
