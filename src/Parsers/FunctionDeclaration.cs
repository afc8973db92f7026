using System;

namespace BelreNor.Parsers
{
	/// <summary>
	/// A function definition that also keeps the source text of its body.
	/// </summary>
	public class FunctionDeclaration : Function
	{
		#region Field Accessors
		/// <summary>
		/// Gets or sets the raw body.
		/// </summary>
		/// <value>The raw body.</value>
		public string RawBody { get; set; }
		
		/// <summary>
		/// Gets the raw content body of this function declaration as an array of Strings representing the lines within this function.
		/// </summary>
		public string[] RawBodyLines { 
			// The body is split on Environment.NewLine, so a body using other line endings stays
			// one line. Empty lines are kept.
			get { if(RawBody != null) return RawBody.Split(new string[]{ Environment.NewLine }, StringSplitOptions.None);
				  else return new string[0]; 
			}
		}
		#endregion
		
		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionDeclaration"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		public FunctionDeclaration(string return_type, string name) : base (return_type, name) { 
			// The two-argument constructor starts with an empty body, not null.
			RawBody = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionDeclaration"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		/// <param name="raw_body">The raw body of this function declaration as a string</param>
		public FunctionDeclaration(string return_type, string name, string raw_body) : base (return_type, name) { 
			RawBody = raw_body;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionDeclaration"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		/// <param name="raw_body">Raw body.</param>
		/// <param name="parameters">Parameters.</param>
		public FunctionDeclaration(string return_type, string name, 
			string raw_body, FunctionParameter[] parameters) 
			: base (return_type, name, parameters) {
				RawBody = raw_body;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionDeclaration"/> class.
		/// </summary>
		/// <param name="signature">Signature.</param>
		/// <param name="raw_body">Raw body.</param>
		public FunctionDeclaration(Function signature, string raw_body) : base(signature) {
				RawBody = raw_body;
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			// Signatures are compared first. After that only the raw body text must match.
			bool baseObj = base.Equals(obj);
			if(!baseObj) return false;
			else { 
				FunctionDeclaration declObj = obj as FunctionDeclaration;
				if(declObj == null) return false;
				else return RawBody == declObj.RawBody;
			}
		}
		#endregion
	}
}
