using System;

namespace BelreNor.Parsers 
{
	/// <summary>
	/// Function parameter.
	/// </summary>
	public class FunctionParameter
	{
		#region Field accessors
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public string Type { 
			// Type and Name are read from Variable, so changing Variable changes both. A null
			// Variable throws here.
			get { return Variable.TypeWithQualifiersAndPointers; }
		}
		
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { 
			get { return Variable.Name; }
		}

		/// <summary>
		/// The underlying variable object for this Function parameter
		/// </summary>
		/// <value>The variable.</value>
		public Variable Variable { get; set;}
		#endregion
	
		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionParameter"/> class.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="name">Name.</param>
		public FunctionParameter(string type, string name) {
			// The type string is passed to Variable, which works out qualifiers and pointers.
			Variable = new Variable(type, name);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionParameter"/> class.
		/// </summary>
		/// <param name="variable">Variable.</param>
		public FunctionParameter(Variable variable) {
			Variable = variable;
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			FunctionParameter funcParamObj = obj as FunctionParameter;
			// Only the name and the full type text are compared.
			if(funcParamObj == null) return false;
			else return (Name == funcParamObj.Name && Type == funcParamObj.Type);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(Name, Type);
		}

		/// <summary>
		/// Outputs this Function Parameter to a console friendly format
		/// </summary>
		/// <returns>The to string.</returns>
		public override string ToString()
		{
			// Prints as "type name", the form used inside Function.ToString.
			return Type + " " + Name;
		}
		#endregion
	}
}
