/*
 * Sorts and refines C function prototypes for header analysis. FindGetterSetterPairs classifies
 * each prototype as a getter or a setter and pairs them by derived name. FindServices and
 * FilterFunctions split prototypes by void return and by set difference. The last three methods
 * clean up prototypes read from macros and are meant to run in order: DetectInterrogators and
 * DetectParameterTypes rewrite return types and void parameters in the caller's array, then
 * FilterIllegalFunctions removes whatever still has a void parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers.Utils
{
    public class CParserUtils : ICParserUtils
    {
        /// <summary>
        /// Every prototype is tried first as a getter and only then as a setter, so one function
        /// never lands in both lists.
        /// </summary>
        public List<GetterSetterPair> FindGetterSetterPairs(FunctionPrototype[] functions)
        {
            if (functions == null)
                throw new ArgumentNullException("functions");

            List<GetterMeta> getters = new List<GetterMeta>();
            List<SetterMeta> setters = new List<SetterMeta>();

            GetterMeta getter;
            SetterMeta setter;
            foreach (var function in functions)
            {
                getter = GetterMeta.Match(function);
                if (getter != null)
                {
                    getters.Add(getter);
                    continue;
                }

                setter = SetterMeta.Match(function);
                if (setter != null)
                {
                    setters.Add(setter);
                    continue;
                }
            }

            List<int> matched_indexes = new List<int>();
            List<GetterSetterPair> results = new List<GetterSetterPair>();

            // Each getter is tried against every setter not yet paired, and a setter used once is
            // skipped by its index. The inner loop does not stop at a match, so a getter can end
            // up in more than one pair.
            foreach (var geter_func in getters)
                for (int j = 0; j < setters.Count; j++)
                {
                    if (matched_indexes.Contains(j))
                        continue;

                    var seter_func = setters[j];
                    var pair = GetterSetterPair.CreatePair(geter_func, seter_func);

                    if (pair != null)
                    {
                        results.Add(pair);
                        matched_indexes.Add(j);
                    }
                }

            return results;
        }


        public FunctionPrototype[] FindServices(FunctionPrototype[] functions)
        {
            if (functions == null)
                throw new ArgumentNullException("functions");

            // Services are the prototypes whose return type is void, kept in input order.
            var result = functions.Where(func => func.ReturnsVoid);
            return result.ToArray();
        }

        public FunctionPrototype[] FilterFunctions(FunctionPrototype[] functions, FunctionPrototype[] to_filter)
        {
            if (functions == null)
                throw new ArgumentNullException("functions");

            if (to_filter == null)
                throw new ArgumentNullException("to_filter");

            // Keeps input order. Membership in to_filter is decided by Contains, which uses
            // FunctionPrototype's equality.
            var result = functions.Where(func => !to_filter.Contains(func));
            return result.ToArray();
        }

        /// <summary>
        /// Only void-returning prototypes are examined. A matching name turns the return type into
        /// bool in place, so the caller's array is changed.
        /// </summary>
        public void DetectInterrogators(FunctionPrototype[] raw_funcs)
        {
            if (raw_funcs == null)
                throw new ArgumentNullException("raw_funcs");

            foreach (var func in raw_funcs)
            {
                // If the function returns void....
                if (func.ReturnsVoid)
                {
                    var name = func.Name;

                    string[] matchers = new string[] { "_is", "_has" };

                    bool returns_bool = false;
                    foreach (var matcher in matchers)
                    {
                        // Matching the first "_is"(usually looking for snake case functions).
                        var index = name.IndexOf(matcher);
                        // The character after the match must exist and be '_' or uppercase, so
                        // "list_is_empty" and "dev_isReady" both match through "_is".
                        if (index > -1 && index + matcher.Length < name.Length)
                        {
                            var character = name[index + matcher.Length];

                            // Exactly _isD___ or isDD____
                            if (character == '_' || char.IsUpper(character))
                            {
                                returns_bool = true;
                                break;
                            }
                        }
                        // Falls back to the bare word without underscores, so a name such as
                        // "isReady" or "hasData" also matches.
                        var clean_matcher = matcher.Trim('_');

                        index = name.IndexOf(clean_matcher);
                        if (index > -1 && index + matcher.Length < name.Length)
                        {
                            var character = name[index + clean_matcher.Length];

                            // Exactly hasD___ or hasDD____
                            if (character == '_' || char.IsUpper(character))
                            {
                                returns_bool = true;
                                break;
                            }
                        }
                    }

                    if (returns_bool)
                        func.ReturnVariable = Variable.CreateReturnVariable("bool");
                }
            }
        }

        public void DetectParameterTypes(FunctionPrototype[] raw_funcs)
        {
            // Groups used below: 4 is the underscores before the type letter, 5 the optional
            // letter from f s b u h c i, 7 the bit width and 8 the trailing p's. For "len_16"
            // these are "_", "", "16" and "", which gives u16.
            var pattern = @"((.*?)((_+)([fsbuhci]?))?)((\d+)?(p+)*)$";
            var reg = new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase);

            foreach (var func in raw_funcs)
                if (func.Parameters != null)
                    for (int i = 0; i < func.Parameters.Length; i++)
                    {
                        FunctionParameter pars = func.Parameters[i];
                        string pars_type = pars.Type;
                        string pars_name = pars.Name;

                        // Pattern Matching for the void type parameters.
                        if (pars_type == "void")
                        {
                            // Leading and trailing underscores are trimmed before matching. Only
                            // parameters typed void are rewritten; all others are left untouched.
                            var match = reg.Match(pars.Name.Trim('_'));
                            if (match.Success)
                            {
                                string first_capture = match.Groups[4].ToString();
                                string type_specifier = match.Groups[5].ToString();
                                string bits = match.Groups[7].ToString();
                                string pointer_depth = match.Groups[8].ToString();

                                // A width counts only if it is a multiple of 8, at most 64 and not
                                // 48. With no type letter it defaults to u. An f below 16 bits
                                // leaves the parameter void through continue, so
                                // FilterIllegalFunctions later drops its function. Without digits,
                                // a name like "buf_p" (underscore, no letter, trailing p) becomes
                                // "void*". In every other case the type stays void.
                                int number;
                                // Sizes ----
                                if (int.TryParse(bits, out number))
                                {
                                    // Bit Validity Check (acceptibility).
                                    if (number % 8 == 0 && number <= 64 && number != 48)
                                    {
                                        if (string.IsNullOrEmpty(type_specifier))
                                            type_specifier = "u";
                                        else
                                            if (type_specifier == "f" && number < 16) // Invalid 8 bit floats.
                                                continue;

                                        // Type letter, width and pointer suffix are joined, so
                                        // "data_u8pp" gives "u8**".
                                        pars_type = type_specifier + bits + create_pointer_depth_string(pointer_depth);
                                    }
                                }
                                else // Voids ----
                                    // Is void? - Name type is neither specified nor any numbers are given but the Underscores are there.
                                    if (string.IsNullOrEmpty(type_specifier) && string.IsNullOrEmpty(bits) && !string.IsNullOrEmpty(first_capture) && !string.IsNullOrEmpty(pointer_depth))
                                        pars_type = "void" + create_pointer_depth_string(pointer_depth);

                                // This is Always Used. since pars_type may or may not be changed but pars_name is always changed.
                                func.Parameters[i] = new FunctionParameter(pars_type, pars_name);
                            }
                        }
                    }
        }

        /// <summary>
        /// Emits one '*' per captured p, so "pp" gives "**" and an empty capture gives an empty
        /// string.
        /// </summary>
        static string create_pointer_depth_string(string pointer_depth)
        {
            string result = string.Empty;

            for (int i = 0; i < pointer_depth.Length; i++)
                result += "*";

            return result;
        }

        /// <summary>
        /// Drops every prototype that has any parameter still typed void and keeps the rest in
        /// order. Run it after DetectParameterTypes, so only void parameters that could not be
        /// resolved cost a function.
        /// </summary>
        public FunctionPrototype[] FilterIllegalFunctions(FunctionPrototype[] raw_funcs)
        {
            List<FunctionPrototype> results = new List<FunctionPrototype>(raw_funcs.Length);
            foreach (var item in raw_funcs)
            {
                Boolean yes = false;
                if (item.Parameters != null)
                    foreach (var param in item.Parameters)
                        if (yes = param.Type == "void") break;

                if (yes)
                    continue;

                results.Add(item);
            }

            return results.ToArray();
        }
    }
}
