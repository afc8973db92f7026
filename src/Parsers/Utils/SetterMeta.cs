/*
 * Recognises a setter in a C prototype that returns void and takes exactly one non-void parameter,
 * and derives a property name from the function name the same way GetterMeta does for get. The
 * setter's variable is that parameter's variable. Match returns null when the signature or the
 * name does not fit. "speed_set" and "speed_get" both yield Name "speed", so they can be paired.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers.Utils
{
    public class SetterMeta: PropertiesBase
    {
        /// <summary>
        /// Null for a missing function or an empty parameter list; otherwise the first parameter's
        /// variable.
        /// </summary>
        public override Variable Variable 
        { 
            get 
            {
                return (this.Function == null || this.Function.Parameters.Length == 0) ? null : this.Function.Parameters[0].Variable;
            } 
        }

        public SetterMeta(String name, String short_name, Boolean camel_cased, FunctionPrototype function)
            :base(name, short_name, camel_cased, function) 
        { }

        public SetterMeta(String name, String short_name, Boolean camel_cased, FunctionPrototype function, Boolean is_suffixed)
            :base(name, short_name, camel_cased, function, is_suffixed) 
        { }

        public static SetterMeta Match(FunctionPrototype function)
        {
            // A void return and exactly one parameter are required. A lone parameter of void type
            // is refused just below.
            if (!function.ReturnsVoid || 
                function.AcceptsNoParameters || 
                function.Parameters.Length != 1)
                return null;

            // Only one void type parameter is not acceptable.
            if (function.Parameters[0].Variable.isVoidType)
                return null;

            // Cases: If only Name is important. Short name is not important and right now it is set equal to Name.
            string name = function.Name;

            // Format: SetName_set. First Check this case.
            if (name.EndsWith("_set") && name.Length > 4)
            {
                // "speed_set" gives Name and ShortName "speed", marked suffixed.
                string n = name.Substring(0, name.Length - 4);
                var camel_cased = n.Any(c => char.IsUpper(c));
                return new SetterMeta(n, n, camel_cased, function, true);
            }
            // Format: SetNameSet.
            else if (name.EndsWith("Set") && char.IsUpper(name[name.Length - 3]) && name.Length > 3)
            {
                // "SpeedSet" gives "Speed", camel cased and marked suffixed.
                string n = name.Substring(0, name.Length - 3);
                return new SetterMeta(n, n, true, function, true);
            }
            else
            {
                // "setSpeed" gives "Speed", and "motor_setSpeed" gives Name "motor_Speed" with
                // ShortName "Speed". A lowercase set after other text, as in "motorsetSpeed",
                // yields null.
                Match m = Regex.Match(function.Name, @"(.*?)(_set|set)([A-Z])(.*)");
                if (m.Success)
                {
                    // Cases if Name has "set" prefix(lower case "set", always invalid).
                    if (!string.IsNullOrEmpty(m.Groups[1].Value) && m.Groups[2].Value == "set")
                        return null;

                    bool suffixed = string.IsNullOrEmpty(m.Groups[1].Value) && m.Groups[2].Value == "_set";

                    var sn = m.Groups[3].Value;
                    if (m.Groups.Count > 4)
                        sn += m.Groups[4].Value;

                    var n = m.Groups[1].Value;
                    if (suffixed)
                        n = "_" + sn;
                    else
                        n += string.IsNullOrEmpty(n) ? sn : "_" + sn;

                    return new SetterMeta(n, sn, true, function);
                }
                else
                {
                    // Either SetName or Set_Name.
                    m = Regex.Match(function.Name, @"(.*?)(_set_|set_)(.*)");
                    // "set_speed" gives "speed" and "motor_set_speed" gives "motor_speed". A bare
                    // "set_" yields null.
                    if (m.Success)
                    {
                        var sn = m.Groups[3].Value;
                        var n = m.Groups[1].Value;

                        if (string.IsNullOrEmpty(n))
                        {
                            if (string.IsNullOrEmpty(sn))
                                return null;
                            else
                                n = sn;
                        }
                        else
                            n += string.IsNullOrEmpty(sn) ? "" : "_" + sn;

                        return new SetterMeta(n, sn, false, function);
                    }
                    else
                        return null;
                }
            }

        }
    }
}
