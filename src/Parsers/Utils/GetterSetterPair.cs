using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers.Utils
{
    /// <summary>
    /// One name, two functions. Getter and Setter.
    /// Common Variable is kept here.
    /// </summary>
    public class GetterSetterPair
    {
        public String Name { get; private set; }
        public String ShortName { get; private set; }
        public Variable CommonVariable { get; private set; }
        public GetterMeta Getter { get; private set; }
        public SetterMeta Setter { get; private set; }

        /// <summary>
        /// Get varaible on the left. (As a target For settings and as a source for Getting).
        ///
        /// Is Getter type has smaller type(s) than Setter type.
        ///
        /// Setter Parm == Getter Var. Always True
        /// </summary>
        public Boolean isGetterVariableSmaller
        {
            get
            {
                if (Getter == null || Setter == null)
                    return false;

                // Assumes Variable.Compare returns 1 when the first type is smaller.
                return Variable.Compare(Getter.Variable, Setter.Variable) == 1;
            }
        }

        public Boolean isExactMatch
        {
            get
            {
                // Throws when either side is null, unlike isGetterVariableSmaller.
                return Getter.Variable.Matches(Setter.Variable);
            }
        }

        public GetterSetterPair(GetterMeta getter, SetterMeta setter, Variable common_variable)
            : this(string.Empty, string.Empty, getter, setter, common_variable)
        { }

        public GetterSetterPair(String name, String short_name, GetterMeta getter_meta, SetterMeta setter_meta, Variable common_variable)
        {
            this.Name = name;
            this.ShortName = short_name;
            this.Getter = getter_meta;
            this.Setter = setter_meta;
            this.CommonVariable = common_variable;
        }

        public override bool Equals(object obj)
        {
            var other_pair = obj as GetterSetterPair;

            if (other_pair == null)
                return false;

            return this.Getter.Equals(other_pair.Getter) &&
                this.Setter.Equals(other_pair.Setter) &&
                this.CommonVariable.Equals(other_pair.CommonVariable) &&
                this.Name == other_pair.Name &&
                this.ShortName == other_pair.ShortName;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, ShortName);
        }

        public override string ToString()
        {
            string getter = this.Getter == null ? string.Empty : this.Getter.ToString();
            string setter = this.Setter == null ? string.Empty : this.Setter.ToString();

            return string.Format("{0} => {1} / {2} : {3}", this.Name, getter, setter, this.CommonVariable);
        }

        public static GetterSetterPair CreatePair(GetterMeta getter, SetterMeta setter)
        {
            if (getter == null || setter == null) return null;
            // Pairing needs identical Names; case matters.
            if (getter.Name != setter.Name || getter.Function == null || setter.Function == null) return null;

            var getter_variable = getter.Variable;
            var setter_variable = setter.Variable;

            if (getter_setter_variables_match(getter_variable, setter_variable))
            {
                // Only plain values and single pointers can be paired.
                if (getter_variable.PointerDepth > 1 || setter_variable.PointerDepth > 1)
                    return null;

                // These names are swapped: getter_size holds the setter's size. The net effect is
                // that the setter's type is used unless it is larger, in which case the getter's
                // type is used.
                var getter_size = setter_variable.EncodedTypeSize;
                var setter_size = getter_variable.EncodedTypeSize;

                string resulting_type = setter_variable.TypeWithQualifiers;

                if (setter_size > getter_size)
                    resulting_type = getter_variable.TypeWithQualifiers;
                
                // The pointer mark is added only when both sides are pointers; TypeWithQualifiers
                // is taken not to carry it.
                if(getter_variable.isPointer && setter_variable.isPointer)
                    resulting_type += "*";

                var name = getter.Name;
                var short_name = getter.ShortName;
                // Suffixed names get "_var" added, for example "Speed" becomes "Speed_var".
                var resulting_variable_name = getter.IsSuffixed ? name + "_var" : name;
                var variable = new Variable(resulting_type, resulting_variable_name);

                return new GetterSetterPair(name, short_name, getter, setter, variable);
            }

            return null;
        }

        public static GetterSetterPair CreatePair(FunctionPrototype getter_func, FunctionPrototype setter_func)
        {
            GetterMeta getter_meta = GetterMeta.Match(getter_func);
            SetterMeta setter_meta = SetterMeta.Match(setter_func);

            return GetterSetterPair.CreatePair(getter_meta, setter_meta);
        }

        static Boolean getter_setter_variables_match(Variable getter_var, Variable setter_var)
        {
            // Different type names may still pair when the types are comparable; the same type
            // also requires the same array shape.
            if (getter_var.Type != setter_var.Type)
                return getter_var.TypeComparableTo(setter_var);

            return getter_var.ArrayLength == setter_var.ArrayLength && getter_var.isArray == setter_var.isArray;
        }

        /// <summary>
        /// Matches any functions (regardless of Getter or Setter) and returns the meta info on the object.
        ///
        /// Returns null if no meta data is created based on the given function.
        /// </summary>
        /// <param name="prototype"></param>
        /// <returns></returns>
        public static PropertiesBase Match(FunctionPrototype prototype)
        {
            // Getter is tried first; in practice a function cannot match both, because getters
            // take no parameters and setters take one.
            var getter = GetterMeta.Match(prototype);
            if (getter != null)
                return getter;

            var setter = SetterMeta.Match(prototype);
            if (setter != null)
                return setter;

            return null;
        }

        /// <summary>
        /// Trims the words get, set, _get, _set, etc which indicate the function is a Getter or Setter.
        /// Does not check if the function is actually a getter or setter but checks only syntax, thus should be 
        /// used with care.
        /// </summary>
        public static string TrimGetSetKeywords(string input)
        {
            // Getter/Setter framework names.
            if (input.Contains("_get_") || input.Contains("_set_"))
                return input.Replace("_get_", "").Replace("_set_", "");
            else
                if (input.StartsWith("get") && input.Length > 3 && input[3] == '_')
                    return input.Substring(4);
                else
                    if (input.StartsWith("set") && input.Length > 3 && input[3] == '_')
                        return input.Substring(4);

            // FunctionPrototype Cases.
            if (input.Contains("_get") || input.Contains("_set"))
                return input.Replace("_get", "").Replace("_set", "");
            else
                if (input.StartsWith("get") && input.Length > 3 && char.IsUpper(input[3]))
                    return input.Substring(3);
                else
                    if (input.StartsWith("set") && input.Length > 3 && char.IsUpper(input[3]))
                        return input.Substring(3);

            // Input with no get/set wording is returned unchanged.
            return input;
        }
    }
}
