using System;
using System.Linq;

namespace BelreNor.Parsers
{
	/// <summary>
	/// A #define found in source: name, value, continuation lines and raw text, with where it sits
	/// in the source.
	/// </summary>
	public class MacroConstant 
	{
		#region Field Accessors
		/// <summary>
		/// Gets or sets the identifier of this macro.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets the value of this macro.
		/// </summary>
		/// <value>The value.</value>
		public string Value{ get; set; }
		
		/// <summary>
		/// Gets or sets the raw value lines.
		/// </summary>
		/// <value>The value lines.</value>
		public string [] ValueLines { get; set; }

		/// <summary>
		/// Gets or sets the raw definition.
		/// </summary>
		/// <value>The raw definition.</value>
		public string RawDefinition { get; set; }
		
		/// <summary>
		/// Gets a value indicating whether this instance is a flag related macro constant.
		/// </summary>
		/// <value><c>true</c> if this instance is a flag; otherwise, <c>false</c>.</value>
		public bool IsFlag{ 
			// A macro with no value or only whitespace, as in "#define FOO", counts as a flag.
			get { return ((Value == null) || (string.IsNullOrEmpty(Value.Trim()))); }
		}

		/// <summary>
		/// Gets or sets the source code index.
		/// </summary>
		/// <value>The source code index.</value>
		public int SourceCodeIndex { get; set; }

		/// <summary>
		/// Gets or sets the length of the source code.
		/// </summary>
		/// <value>The length of the source code.</value>
		public int SourceCodeLength { get; set; }

		/// <summary>
		/// Gets the where in the spectrum of the source code this macro finishes at.
		/// </summary>
		public int SourceCodeSpan {
			// The index just past the end of the macro. For example, index 10 and length 5 give
			// 15.
			get { return SourceCodeIndex + SourceCodeLength; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MacroConstant"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
		public MacroConstant (string name, string value) {
			Name = name;
			// A null value is stored as an empty string.
			Value = (string.IsNullOrEmpty(value)) ? string.Empty : value;
			ValueLines = new string[0];
			RawDefinition = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MacroConstant"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
		/// <param name="value_lines">Value lines.</param>
		/// <param name="raw_definition">Raw definition.</param>
		public MacroConstant (string name, string value, string [] value_lines, 
			string raw_definition) : this (name, value) { 
				// value_lines may be null here. Equals would then throw in SequenceEqual.
				ValueLines = value_lines;
				RawDefinition = raw_definition;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			MacroConstant def = obj as MacroConstant;
			if(def == null) return false;
			else return (Name == def.Name && Value == def.Value
			            && ValueLines.SequenceEqual(def.ValueLines) 
			            && RawDefinition == def.RawDefinition);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(Name, Value, RawDefinition);
		}

		/// <summary>
		/// Outputs this MacroConstant object in a string friendly way
		/// </summary>
		/// <returns>The to string.</returns>
		public override string ToString()
		{
			// The name is left-aligned and padded to 30 characters before the value.
			return string.Format("#define {0, -30}{1}",Name, Value);
		}

		/// <summary>
		/// Gets a printable representation of the value lines within this Macro Constant
		/// </summary>
		/// <returns>A printable string representation</returns>
		public string ValueLinesToString() {
			string macroContentRaw = string.Empty;
			if(ValueLines != null) {
				foreach(string rawLine in ValueLines) 
					macroContentRaw += rawLine + " \\" + Environment.NewLine;
			}
			
			return macroContentRaw;
		}
		#endregion
	}
}
