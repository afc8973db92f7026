/*
 * Shared base for getter and setter descriptions. It holds the derived property name, the short
 * name, the casing and suffix flags, and the prototype they came from.
 */
using System;

namespace BelreNor.Parsers.Utils
{
    public class PropertiesBase: IPropertiesMeta
    {
        public String Name { get; private set; }
        public String ShortName { get; private set; }
        public Boolean CamelCased { get; private set; }
        public FunctionPrototype Function { get; private set; }
        public Boolean IsSuffixed { get; private set; }

        /// <summary>
        /// GetterMeta and SetterMeta override this to read from Function: the return variable or
        /// the first parameter.
        /// </summary>
        public virtual Variable Variable { get; set; }

        public PropertiesBase(String name, String short_name, Boolean camel_cased, FunctionPrototype function)
            :this(name, short_name, camel_cased, function, false)
        { }


        public PropertiesBase(String name, String short_name, Boolean camel_cased, FunctionPrototype function, Boolean is_suffixed)
        {
            this.Name = name;
            this.ShortName = short_name;
            this.CamelCased = camel_cased;
            this.Function = function;
            this.IsSuffixed = is_suffixed;
        }

        public override bool Equals(object obj)
        {
            var other_pair = obj as PropertiesBase;

            if (other_pair == null)
                return false;

            // CamelCased and IsSuffixed play no part in equality. GetHashCode uses only Name and
            // ShortName, a subset of the fields compared here.
            return this.Name == other_pair.Name && this.ShortName == other_pair.ShortName && this.Function.Equals(other_pair.Function);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, ShortName);
        }

        /// <summary>
        /// Always returns null. The real matching is done by the static Match methods of GetterMeta
        /// and SetterMeta.
        /// </summary>
        public IPropertiesMeta Match(FunctionPrototype function)
        {
            return null;
        }
    }
}
