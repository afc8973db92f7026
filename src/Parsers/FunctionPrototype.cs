namespace BelreNor.Parsers
{
	/// <summary>
	/// A declaration without a body. It adds no state to Function.
	/// </summary>
	public class FunctionPrototype : Function
	{
		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionPrototype"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		public FunctionPrototype(string return_type, string name) : base(return_type, name) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionPrototype"/> class.
		/// </summary>
		/// <param name="return_type">Return type.</param>
		/// <param name="name">Name.</param>
		/// <param name="parameters">Parameters.</param>
		public FunctionPrototype(string return_type, string name, FunctionParameter[] parameters) : base(return_type, name, parameters) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="BelreNor.Parsers.FunctionPrototype"/> class
		/// </summary>
		/// <param name="signature">Signature.</param>
		public FunctionPrototype(Function signature) : base(signature) {}
		#endregion
	}
}
