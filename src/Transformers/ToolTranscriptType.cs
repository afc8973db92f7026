namespace BelreNor.Transformers
{
	/// <summary>
	/// The kind of a tool's output line; None when the line could not be classified.
	/// </summary>
	public enum ToolTranscriptType
	{
		None,
		Message,
		Warning,
		Error
	}
}
