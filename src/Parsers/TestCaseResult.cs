namespace BelreNor.Parsers
{
	/// <summary>
	/// The outcome a test case is expected to have.
	/// </summary>
	public enum TestCaseResult
	{
		PASS,
		FAIL,
		TIMED_OUT
	}
}
