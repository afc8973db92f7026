using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Parsers
{
	/// <summary>
	/// The expected result of one test case: its name, its outcome and an optional failure message.
	/// </summary>
	public class TestCaseExpectation
	{
		#region Field Accessors
		public string Name { get; set; }
		public TestCaseResult ExpectedResult { get; set; }
		public string ExpectedMessage { get; set; }
		#endregion

		#region ctors
		/// <summary>
		/// The message defaults to empty, never null, so comparisons with expectations that have no
		/// message still match.
		/// </summary>
		public TestCaseExpectation(string name, TestCaseResult result) { 
			Name = name;
			ExpectedResult = result;
			ExpectedMessage = string.Empty;
		}

		public TestCaseExpectation(string name, TestCaseResult result, string expected_message) : this (name, result) { 
			ExpectedMessage = expected_message;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			TestCaseExpectation expectationObject = obj as TestCaseExpectation;
			if(expectationObject == null) return false;
			else return (Name == expectationObject.Name && ExpectedResult == expectationObject.ExpectedResult && ExpectedMessage == expectationObject.ExpectedMessage);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(Name, ExpectedResult, ExpectedMessage);
		}

		/// <summary>
		/// Gets a string representation from the object
		/// </summary>
		public override string ToString()
		{
			// This produces the "name:result:message" form that FromString reads back.
			return string.Format("{0}:{1}:{2}", Name, ExpectedResult, ExpectedMessage);
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Converts a string to a test case expectation
		/// </summary>
		/// <returns>A TestCaseExpectation instance</returns>
		/// <param name="raw">A raw representation</param>
		public static TestCaseExpectation FromString(string raw) {
			
			// Fewer than two parts returns null. FromStringArray drops those.
			string[] data = raw.Split(':');
			if(data.Length < 2) return null;
			
			string name = data[0];
			string expectation = data[1];
			
			// Any word other than "fail" or "pass", matched case-insensitively, means TIMED_OUT.
			TestCaseResult res = TestCaseResult.TIMED_OUT;
			if(expectation.ToLower() == "fail") res = TestCaseResult.FAIL;
			else if(expectation.ToLower() == "pass") res = TestCaseResult.PASS;
			
			string message = string.Empty;
			
			// this part isn't very rigorous, doesn't seem to be a safer way to 
			// parse the message though
			if(data.Length > 2) {
				for(int i=2; i<data.Length; i++) {
					// Message parts are joined without their ':' separators, so "t:fail:a:b" gives
					// message "ab".
					message += data[i];
				}
			}
			
			return new TestCaseExpectation(name, res, message);
		}
		
		/// <summary>
		/// Converts an array of strings to an array of test case expectations
		/// </summary>
		/// <returns>An array of TestCaseExpectation instances</returns>
		/// <param name="entries">The raw data</param>
		public static TestCaseExpectation[] FromStringArray(string[] entries) {
			var transistions = new List<TestCaseExpectation>();
			foreach(var item in entries) {			
				transistions.Add(TestCaseExpectation.FromString(item));
			}
			// Entries that could not be parsed are removed instead of failing the whole batch.
			transistions.RemoveAll(p => p == null);
			return transistions.ToArray();
		}
		#endregion
	}
}
