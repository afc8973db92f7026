using System;


namespace BelreNor.Parsers 
{
	/// <summary>
	/// A C function signature: return type, name and parameters. The return type is held as a
	/// Variable with the function's name.
	/// </summary>
	public class Function
	{
		#region FIeld Accessors
		/// <summary>
		/// Gets or sets the type of the return.
		/// </summary>
		/// <value>The type of the return.</value>
		public string ReturnType { 
			// ReturnType comes from ReturnVariable and has no setter of its own.
			get { return ReturnVariable.TypeWithQualifiersAndPointers; }
		}
		
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public FunctionParameter[] Parameters { get; set; }

		/// <summary>
		/// The underlying variable representing the return value of this function
		/// </summary>
		/// <value>The return variable.</value>
		public Variable ReturnVariable { get; set; }
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="BelreNor.Parsers.Function"/> returns void
		/// </summary>
		/// <value><c>true</c> if return type void; otherwise, <c>false</c>.</value>
		public bool ReturnsVoid { 
			get { return ReturnVariable.isVoidType; }
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="BelreNor.Parsers.Function"/> accepts no parameters.
		/// </summary>
		/// <value><c>true</c> if accepts no parameters; otherwise, <c>false</c>.</value>
		public bool AcceptsNoParameters { 
			// A null Parameters array counts as no parameters, the same as an empty one.
			get { return ((Parameters == null) || (Parameters.Length == 0)); }
		}	
		#endregion

		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.Function"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		public Function (string return_type, string name) {
			Name = name;
			Parameters = new FunctionParameter[0];
			// The return variable is given the function's name. Changing Name later does not
			// update it.
			ReturnVariable = new Variable(return_type, name);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.Function"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		/// <param name="parameters">Parameters.</param>
		public Function (string return_type, string name, FunctionParameter[] parameters) 
			: this (return_type, name) {
				Parameters = parameters;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.Function"/> class
		/// </summary>
		/// <param name="signature">Signature.</param>
		public Function(Function signature) : this(signature.ReturnType, signature.Name, signature.Parameters) 
		{
		}
		#endregion
		
		#region Public methods

		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			Function signatureObj = obj as Function;
			if(signatureObj == null) return false;
			else {
				if(ReturnType != signatureObj.ReturnType) return false;
				if (Name != signatureObj.Name) return false;
				// Both parameter arrays null counts as equal. Exactly one null does not.
				if ((Parameters == null) && (signatureObj.Parameters == null)) return true;
				if((Parameters != null) && (signatureObj.Parameters == null) || (Parameters == null) && (signatureObj.Parameters != null)) return false;
				if(Parameters.Length != signatureObj.Parameters.Length) return false;
				// Parameters are compared in order, using FunctionParameter.Equals.
				for(int i = 0; i < Parameters.Length; i++) if(!Parameters[i].Equals(signatureObj.Parameters[i])) return false;
				return true; 
			} 
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(ReturnType, Name);
		}
		
		/// <summary>
		/// Outputs this Function prototypes object in a string friendly way
		/// </summary>
		/// <returns>The to string.</returns>
		public override string ToString()
		{
			string retVal = ReturnType + " " + Name + " (";
			// A function with no parameters prints "(void)", as in C. For example: "int f
			// (void);".
			if(Parameters == null || Parameters.Length == 0) retVal += "void";
			else {
				foreach(FunctionParameter param in Parameters) 
					retVal += (param.ToString() + ", ");
			}
			// Trims the ", " left after the last parameter. For example, "int f (int a, " becomes
			// "int f (int a" and then "int f (int a);".
			retVal = retVal.Trim(new char[]{',', ' '});
			retVal += ");";

			return retVal;
		}
		#endregion
		
	}
}
