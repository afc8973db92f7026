using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Parsers
{
	/// <summary>
	/// Works out each test function's expected outcome from "_SHOULD_" in its name and, for
	/// non-passing outcomes, an expected message from its body.
	/// </summary>
	public class ExpectationsParser
	{
		#region Private stuff
		private ICFileParser _parser = null;
		private IOptionParser _optionParser = null;
		private const string EXPECTATION_TOKEN = "_SHOULD_";
		private const string FAILURE_MESSAGE_KEY = "message";
		#endregion

		#region ctors
		public ExpectationsParser(ICFileParser parser, IOptionParser option_parser)
		{
			_parser = parser;
			_optionParser = option_parser;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Parses the expectations from a test case's source code.
		/// </summary>
		/// <returns>An array of TestCaseExpecation()</returns>
		/// <param name="source_code">Source code.</param>
		/// <param name="test_case_prefix">Test case prefix.</param>
		public TestCaseExpectation[] ParseExpectations(string source_code, string test_case_prefix)
		{
			if(source_code == null) throw new ArgumentNullException("source_code");
			if(test_case_prefix == null) throw new ArgumentNullException("test_case_prefix");
			
			FunctionDeclaration[] functions = _parser.ParseFunctionDeclarations(source_code);
			
			List<TestCaseExpectation> expectations = new List<TestCaseExpectation>();
			
			foreach(FunctionDeclaration func in functions) {
				
				string testCaseName = func.Name;
				
				// Only functions whose names start with the prefix are treated as test cases. The
				// match is case-sensitive.
				if(!testCaseName.StartsWith(test_case_prefix)) {
					continue;
				}
				
				string expectation = parse_expectation(testCaseName);
				var parsed_result = convert_expectation_to_test_case_result(expectation);
				
				// Passing tests never have a message. Only fail and timeout tests scan the body.
				var expected_message = (parsed_result == TestCaseResult.PASS) ? string.Empty : parse_expected_message(func);
				
				expectations.Add(new TestCaseExpectation(testCaseName, parsed_result, expected_message));
			}
			
			return expectations.ToArray();
		}
		#endregion

		#region Statis private methods
		/// <summary>
		/// Converts the test expectation to a test case result.
		/// </summary>
		/// <returns>The test expectation to test case result.</returns>
		/// <param name="expectation">Expectation.</param>
		static private TestCaseResult convert_expectation_to_test_case_result(string expectation)
		{
			// Anything other than "fail" or "timeout", including an empty string when there is no
			// token, means PASS.
			if(expectation == "fail") return TestCaseResult.FAIL;
			else if(expectation == "timeout") return TestCaseResult.TIMED_OUT;
			return TestCaseResult.PASS;
		}
	
		/// <summary>
		/// Parses the expectation from a (test case) function name.
		/// </summary>
		/// <returns>The expectation.</returns>
		/// <param name="name">Name.</param>
		static private string parse_expectation(string name)
		{
			// The token is matched case-sensitively. Only the first occurrence counts.
			int start_index = name.IndexOf(EXPECTATION_TOKEN);
			if(start_index < 0) return string.Empty;
			
			start_index += EXPECTATION_TOKEN.Length;
			
			// Takes the word after the token. For example, "test_X_SHOULD_FAIL_now" gives
			// "FAIL_now", which becomes "fail".
			var raw_expectation = name.Substring(start_index).Trim(new char[]{'_'});
			
			start_index = raw_expectation.IndexOf('_');
			if(start_index < 0) start_index = raw_expectation.Length;
			
			string expectation = raw_expectation.Substring(0, start_index);
			
			return expectation.ToLower();
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Parses the expected message from the test case.
		/// </summary>
		/// <returns>The expected message as a string.</returns>
		/// <param name="func">Func.</param>
		private string parse_expected_message(FunctionDeclaration func)
		{
			// remove multi-line comments from function body
			func.RawBody = _parser.RemoveAllMultilineComments(func.RawBody);
			
			string[] body_lines = func.RawBodyLines;
			// This is a stack, so the last message found in the body wins.
			Stack<string> parsed_messages = new Stack<string>();
			
			foreach(string line in body_lines) {
				
				Option[] options = _optionParser.ParseOptions(line);
				if(options.Length > 0) {
					
					foreach(var op in options) {
						// An option named "message" takes priority on that line over any
						// quoted-string scan.
						if(op.Key == FAILURE_MESSAGE_KEY) {
							// Strips surrounding ';' and '"' characters from the option value.
							parsed_messages.Push(op.ValueCompounded.Trim(new char[]{';', '"'}));
						}
					}
				}
				else {
					
					string uncommented = _parser.RemoveAllSingleLineComments(line);
					
					// NOTE: this is pretty crude,
					// This should probably be using an actual parser, but it's 
					// good enough for now
					Stack<int> quote_indicies = new Stack<int>();
					int start_index = 0;
					while((start_index = uncommented.IndexOf('"', start_index)) > -1) {
						quote_indicies.Push(start_index++);
					}
					
					// Needs two quotes or more on the line. The text between the last two quotes
					// is taken.
					if(quote_indicies.Count >= 2) {
						
						int index1 = quote_indicies.Pop(), index2 = quote_indicies.Pop();
						// index1 is the last quote and index2 the one before it. The substring
						// keeps the opening quote, which the Trim then removes.
						string found = uncommented.Substring(index2, index1-index2);
						parsed_messages.Push(found.Trim(new char[]{'"'}));
					}
				}
			}
			
			string result = string.Empty;
			// With no message found, the result is an empty string.
			if(parsed_messages.Count > 0) result = parsed_messages.Pop();
			
			return result;
		}
		#endregion
	}
}
