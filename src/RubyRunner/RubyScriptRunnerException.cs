using System;

namespace BelreNor.RubyRunner
{
	/// <summary>
	/// Ruby script runner exception.
	/// </summary>
	public class RubyScriptRunnerException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RubyScriptRunnerException"/> class.
		/// </summary>
		public RubyScriptRunnerException() : base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RubyScriptRunnerException"/> class.
		/// </summary>
		/// <param name="message">Message.</param>
		public RubyScriptRunnerException(string message) : base(message)
		{
		}
	}
}
