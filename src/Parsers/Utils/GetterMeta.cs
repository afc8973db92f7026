/*
 * Recognises a getter in a C prototype that takes no parameters and returns a non-void value, and
 * derives a property name from the function name. The getter's variable is the function's return
 * variable. Match tries four naming forms in turn and returns null when none applies. The Name it
 * yields is what pairing compares with a setter's Name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers.Utils
{
    public class GetterMeta: PropertiesBase
    {
        public override Variable Variable 
        { 
            get 
            {
                return this.Function == null ? null : this.Function.ReturnVariable;
            } 
        }

        public GetterMeta(String name, String short_name, Boolean camel_cased, FunctionPrototype function)
            :base(name, short_name, camel_cased, function) { }
        
        public GetterMeta(String name, String short_name, Boolean camel_cased, FunctionPrototype function, Boolean is_suffixed)
            :base(name, short_name, camel_cased, function, is_suffixed) { }

        public static GetterMeta Match(FunctionPrototype function)
        {
            // A parameter list or a void return rules out a getter before any name is inspected.
            if (!function.AcceptsNoParameters)
                return null;

            // void type function is not acceptable.
            if (function.ReturnsVoid)
                return null;

            // Cases: If only Name is important. Short name is not important and right now it is set equal to Name.
            string name = function.Name;

            // Format: GetName_get. First Check this case.
            if (name.EndsWith("_get") && name.Length > 4)
            {
                // "speed_get" gives Name and ShortName "speed", marked suffixed. Camel case is
                // judged by the presence of any uppercase letter.
                string n = name.Substring(0, name.Length - 4);
                var camel_cased = n.Any(c => char.IsUpper(c));
                return new GetterMeta(n, n, camel_cased, function, true);
            }
            // Format: GetNameGet.
            else if (name.EndsWith("Get") && char.IsUpper(name[name.Length - 3]) && name.Length > 3)
            {
                // "SpeedGet" gives "Speed", always treated as camel cased and marked suffixed.
                string n = name.Substring(0, name.Length - 3);
                return new GetterMeta(n, n, true, function, true);
            }
            else
            {
                // Prefix form with an uppercase letter after get: "getSpeed" gives "Speed" and
                // "_getSpeed" gives "_Speed". "motor_getSpeed" gives Name "motor_Speed" with
                // ShortName "Speed". "motorgetSpeed" is rejected because a lowercase get follows
                // other text.
                var m = Regex.Match(function.Name, @"(.*?)(_get|get)([A-Z])(.*)");
                if (m.Success)
                {
                    // Cases if Name has "get" prefix(lower case "get", always invalid).
                    if (!string.IsNullOrEmpty(m.Groups[1].Value) && m.Groups[2].Value == "get")
                        return null;

                    bool suffixed = string.IsNullOrEmpty(m.Groups[1].Value) && m.Groups[2].Value == "_get";

                    // The uppercase letter and the rest of the name after it form the ShortName.
                    string sn = m.Groups[3].Value;
                    if (m.Groups.Count > 4)
                        sn += m.Groups[4].Value;

                    string n = m.Groups[1].Value;

                    if (string.IsNullOrEmpty(sn))
                        sn = n;
                    else
                    {
                        if (suffixed)
                            n = "_" + sn;
                        else
                            n += string.IsNullOrEmpty(n) ? sn : "_" + sn;
                    }

                    // Always camel cased. Or will not be detected in the first place.
                    return new GetterMeta(n, sn, true, function);
                }
                else
                {
                    // Either GetName or Get_Name.
                    m = Regex.Match(function.Name, @"(.*?)(_get_|get_)(.*)");
                    // Underscore form: "get_speed" gives "speed", and "motor_get_speed" gives Name
                    // "motor_speed" with ShortName "speed". A bare "get_" yields null. None of
                    // these are marked camel cased.
                    if (m.Success)
                    {
                        var sn = m.Groups[3].Value;
                        var n = m.Groups[1].Value;

                        // Big time exception handling....
                        if (string.IsNullOrEmpty(n))
                        {
                            // Get_ itself.
                            if (string.IsNullOrEmpty(sn))
                                return null;

                            n = sn;
                        }
                        else
                            n += string.IsNullOrEmpty(sn) ? "" : "_" + sn;

                        return new GetterMeta(n, sn, false, function);
                    }
                    else
                        return null;
                }
            }

        }
    }
}
