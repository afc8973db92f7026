using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Parsers
{
    /// <summary>
    /// This is the model for single C Header Parser Option.
    /// </summary>
    /// <example>
    /// For example, two options: --model=print --file=change_me.txt
    /// Two Option objects: "model:print", "file:change_me.txt"
    /// </example>
    public class Option
    {
        /// <summary>
        /// Set by the Values setter; while null, Values is split fresh from ValueCompounded on
        /// every read.
        /// </summary>
        private string[] _values;
        /// <summary>
        /// Key for single option.
        /// </summary>
        /// <example>
        /// model in '--model=print'.
        /// </example>
        public string Key { get; set; }

        /// <summary>
        /// Values for single option. Delimited by ';'. (Semicolon)
        /// </summary>
        /// <example>
        /// print in '--model=print'
        /// </example>
        public string ValueCompounded { get; set; }

        /// <summary>
        /// Split version of ValueCompounded(; delimited values).
        /// Deplimiter = ';'
        /// </summary>
        /// <example>
        /// {'compound', 'be', 'split_be'} for values 'compound;be;split_be;'
        /// </example>
        public string[] Values
        {
            get
            {
                // Once assigned (ParseOptions always assigns it), later changes to ValueCompounded
                // no longer show in Values.
                if (_values != null)
                    return _values;
                else
                return ValueCompounded.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            set
            {
                _values = value;
            }
        }

        /// <summary>
        /// returns "--Key=ValueCompounded;"
        /// returns "--Key" if ValueCompounded is not present.
        /// </summary>
        public string KeyValuePair
        {
            get
            {
                // Example: Key "file", ValueCompounded "a.txt" gives "--file=a.txt;"; an empty
                // ValueCompounded gives "--file".
                string result = "--" + Key;
                if (!string.IsNullOrEmpty(ValueCompounded))
                {
                    result = result + "=" + ValueCompounded;
                    // A trailing ';' is added only when missing, so "a;b;" is never doubled to
                    // "a;b;;".
                    if (!ValueCompounded.EndsWith(";"))
                        result += ";";
                }

                return result;
            }
        }

        public Option()
        {
            // Both start empty rather than null, so ToLower in Equals and the split in Values do
            // not throw on a default Option.
            Key = ValueCompounded = string.Empty;
        }

        public Option(string key, string value_compounded)
        {
            Key = key;
            ValueCompounded = value_compounded;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Option;
            if (other == null)
                return false;

            // Key and ValueCompounded compare ignoring case; the Values arrays are then compared
            // in order, also ignoring case.
            if (this.Key.ToLower() == other.Key.ToLower()
                && this.ValueCompounded.ToLower() == other.ValueCompounded.ToLower())
            {
                // Values never returns null unless it was explicitly set to null, so this branch
                // is only reached in that case.
                if (this.Values == null && other.Values == null)
                    return true;
                else
                    if (this.Values != null && other.Values != null)
                    {
                        if (this.Values.Length == other.Values.Length)
                        {
                            for (int i = 0; i < this.Values.Length; i++)
                                if (this.Values[i].ToLower() != other.Values[i].ToLower()) return false;

                            return true;
                        }
                    }

                return false;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Hashes the key and values that Equals compares, ignoring case as it does.
            return HashCode.Combine(Key.ToLower(), ValueCompounded.ToLower());
        }

        public override string ToString()
        {
            // A flag with no values prints as "Key;" without the leading "--" that KeyValuePair
            // adds.
            if (this.Values == null || this.Values.Length == 0)
                return this.Key + ";";
            else
                return this.KeyValuePair;
        }

        /// <summary>
        /// Returns whether the options given contains the key option only with one value.
        /// Case insensitive.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool ContainsOnlyFlag(Option[] options, string key)
        {
            // An empty values array makes UniqueCount count only options with zero values, so this
            // is true only when the key appears exactly once as a bare flag.
            return Option.UniqueCount(options, key, new string[] { }) == 1;
        }

        /// <summary>
        /// Returns whether key is present in given option array.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool ContainsKey(Option[] options, string key)
        {
            // Case-sensitive, unlike Equals.
            return options.Count<Option>(o => o.Key == key) > 0;
        }

        /// <summary>
        /// Returns the unique key count for given option array.
        /// </summary>
        /// <param name="options">array of options to be examined.</param>
        /// <param name="key">key to count</param>
        /// <param name="values">values to match. can be null to skip the value matching.</param>
        /// <returns></returns>
        public static int UniqueCount(Option[] options, string key, string[] values)
        {
            // Only the single key is ever stored, so this dictionary acts as one counter; the
            // result is a plain count of matching options.
            Dictionary<string, int> counter = new Dictionary<string, int>();

            foreach (var option in options)
            {
                // Case-sensitive key match.
                if (option.Key == key)
                {
                    bool valid_value = true;
                    if (values != null)
                    {
                        // Set-style check: equal lengths and every option value present in values,
                        // in any order; duplicates are not detected.
                        if (values.Length != option.Values.Length)
                            valid_value = false;
                        else
                            foreach (var value in option.Values)
                                if (!values.Contains(value))
                                    valid_value = false;
                    }

                    if (valid_value)
                    {
                        if (counter.ContainsKey(key))
                            counter[key] += 1;
                        else
                            counter.Add(key, 1);
                    }
                }
            }

            return counter.ContainsKey(key) ? counter[key] : 0;
        }
    }
}
