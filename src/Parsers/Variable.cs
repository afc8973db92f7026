using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers
{
	/// <summary>
	/// A C variable, return value or parameter, built from its type text and its name text as the
	/// parsers pass them: the type may hold qualifiers and trailing '*' ("const char *"), the name
	/// leading '*' and a trailing array ("*p", "table[10]").
	/// </summary>
	public class Variable
	{
		#region private data
		private static readonly string[] known_qualifiers = new string[]
			{ "const", "volatile", "static", "extern", "register", "auto", "inline", "restrict" };
		#endregion

		#region Field Accessors
		/// <summary>
		/// The bare identifier, empty for a return value.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The type words without qualifiers or '*', for example "unsigned int".
		/// </summary>
		public string Type { get; private set; }

		/// <summary>
		/// The type words with their qualifiers and without '*', for example "const char".
		/// </summary>
		public string TypeWithQualifiers { get; private set; }

		/// <summary>
		/// The count of '*' in both the type and the name text.
		/// </summary>
		public int PointerDepth { get; private set; }

		public bool isPointer {
			get { return PointerDepth > 0; }
		}

		/// <summary>
		/// TypeWithQualifiers followed by one '*' a pointer level, for example "const char*".
		/// </summary>
		public string TypeWithQualifiersAndPointers {
			get { return TypeWithQualifiers + new string('*', PointerDepth); }
		}

		public bool isArray { get; private set; }

		/// <summary>
		/// The number between the brackets; 0 when there are none or they hold no number.
		/// </summary>
		public int ArrayLength { get; private set; }

		public bool isVoidType {
			get { return Type == "void" && !isPointer; }
		}

		/// <summary>
		/// The bit count carried in the type's name: "u8" gives 8, "uint32_t" 32, "int" 0.
		/// </summary>
		public int EncodedTypeSize {
			get {
				Match size = Regex.Match(Type, @"\d+");
				return size.Success ? int.Parse(size.Value) : 0;
			}
		}
		#endregion

		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="Variable"/> class.
		/// </summary>
		/// <param name="type">Type words, with any qualifiers and '*'.</param>
		/// <param name="name">Name, with any leading '*' and trailing array.</param>
		public Variable(string type, string name)
		{
			PointerDepth = type.Count(c => c == '*') + name.Count(c => c == '*');

			var words = Helpers.GetWords(type.Replace('*', ' '));
			TypeWithQualifiers = string.Join(" ", words);
			Type = string.Join(" ", words.Where(word => !IsQualifierKnown(word)));

			int array_start = name.IndexOf('[');
			isArray = array_start > -1;
			if(isArray) {
				int length;
				int.TryParse(name.Substring(array_start + 1).Trim(new char[]{ ' ', ']' }), out length);
				ArrayLength = length;
				name = name.Substring(0, array_start);
			}

			Name = name.Replace("*", string.Empty).Trim();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// True when both type names carry a size and are the same without it: "u8" and "u16",
		/// not "s8" and "u8".
		/// </summary>
		public bool TypeComparableTo(Variable other)
		{
			if(other == null || EncodedTypeSize == 0 || other.EncodedTypeSize == 0) return false;
			return Regex.Replace(Type, @"\d+", string.Empty) == Regex.Replace(other.Type, @"\d+", string.Empty);
		}

		/// <summary>
		/// True when the full type and the array shape are the same; the names may differ.
		/// </summary>
		public bool Matches(Variable other)
		{
			if(other == null) return false;
			return TypeWithQualifiersAndPointers == other.TypeWithQualifiersAndPointers
				&& isArray == other.isArray && ArrayLength == other.ArrayLength;
		}

		public override bool Equals(object obj)
		{
			Variable variableObj = obj as Variable;
			if(variableObj == null) return false;
			else return Name == variableObj.Name && Matches(variableObj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Name, TypeWithQualifiersAndPointers);
		}

		public override string ToString()
		{
			return TypeWithQualifiersAndPointers + " " + Name;
		}
		#endregion

		#region Static methods
		/// <summary>
		/// 1 when a's encoded size is smaller than b's, -1 when it is larger, 0 when they are equal.
		/// </summary>
		public static int Compare(Variable a, Variable b)
		{
			if(a.EncodedTypeSize < b.EncodedTypeSize) return 1;
			if(a.EncodedTypeSize > b.EncodedTypeSize) return -1;
			return 0;
		}

		public static bool IsQualifierKnown(string word)
		{
			return known_qualifiers.Contains(word);
		}

		/// <summary>
		/// A return value of the given type, with an empty name.
		/// </summary>
		public static Variable CreateReturnVariable(string type)
		{
			return new Variable(type, string.Empty);
		}
		#endregion
	}
}
