using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Parsers
{
    /// <summary>
    /// The Concrete class for IOptionParser interface.
    /// </summary>
    public class OptionParser : IOptionParser
    {
        public Option[] ParseOptions(string line)
        {
            List<Option> result = new List<Option>();
            // Null is rejected; an empty line yields no options.
            if (line == null) throw new ArgumentNullException("line");

            // Added a space before line to ease the token paring.
            // In this way, all the options should start with a space.
            line = " " + line;
            
            // Look only for Options(symbol  --) rather than IDe specific stuff. (: in CodeBlocks)
            string[] options = line.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);

            // Index 0 is everything before the first "--" (at least the added space) and is
            // skipped, so text before the first option is ignored.
            for (int i = 1; i < options.Length; i++)
            {
                string option = options[i];
                Option o = new Option();

                // Only the first '=' separates key from values; later '=' characters stay inside
                // the value list.
                int delimiter_index = option.IndexOf('=');

                // Remaining a flag. Only Key is there.
                if (delimiter_index < 0)
                {
                    // A flag such as "--verbose;" becomes Key "verbose" with an empty Values
                    // array.
                    o.Key = option.Trim().Trim(';');
                    o.Values = new string[] { };
                }
                else
                {
                    o.Key = option.Substring(0, delimiter_index).Trim();
                    string values_cmp = option.Substring(delimiter_index + 1, option.Length - delimiter_index - 1).Trim();

                    // "--key=" or "--key=  " is an error, not an empty value.
                    if (string.IsNullOrWhiteSpace(values_cmp))
                        throw new ParserException("Value missing for '" + o.Key + "'.");

                    // Split into key values and trim each of values.
                    string[] values = values_cmp.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    List<string> value_list = new List<string>();

                    string recon_cmp = string.Empty;
                    foreach (var pair in values)
                    {
                        // Sort of reconstructure.
                        string key_value_pair = pair.Trim();
                        // Example: " a = 1 ; b" yields values "a=1" and "b", and ValueCompounded
                        // "a=1;b;".
                        string[] actual_pair = key_value_pair.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        // Empty pieces are dropped, so "a==1" collapses to "a=1".
                        key_value_pair = string.Empty;

                        foreach (var value in actual_pair)
                            key_value_pair += value.Trim() + "=";

                        key_value_pair = key_value_pair.Trim('=');

                        recon_cmp += key_value_pair + ";";
                        value_list.Add(key_value_pair);
                    }

                    o.ValueCompounded = recon_cmp;
                    o.Values = value_list.ToArray();
                }
                
                result.Add(o);
            }

            return result.ToArray();
        }
    }
}
