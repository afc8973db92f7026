using SystemInterface.IO;
using System;

namespace BelreNor.Transformers
{
	/// <summary>
	/// Describes one diagnostic line reported by a tool: where it points and what it says.
	/// </summary>
	public class ToolTranscript
	{
		/// <summary>
		/// Gets or sets the filename.
		/// </summary>
		/// <value>The filename.</value>
		public string Filename { get; set;}
		
		/// <summary>
		/// Gets or sets the line number.
		/// </summary>
		/// <value>The line number.</value>
		public int LineNumber { get; set;}
		
		/// <summary>
		/// Gets or sets the column number.
		/// </summary>
		/// <value>The column number.</value>
		public int ColumnNumber { get; set;}
		
		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; set;}
		
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public ToolTranscriptType Type { get; set;}

		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			// Two transcripts are equal when file name and message match ignoring case and line,
			// column and type match exactly. A null Filename or Message on this instance throws a
			// NullReferenceException here.
			ToolTranscript toolTranscriptObject = obj as ToolTranscript;
			if(toolTranscriptObject == null) return false;
			if((Filename.ToLower() == toolTranscriptObject.Filename.ToLower()) && (ColumnNumber == toolTranscriptObject.ColumnNumber) && (LineNumber == toolTranscriptObject.LineNumber) && (Message.ToLower() == toolTranscriptObject.Message.ToLower()) && (Type == toolTranscriptObject.Type)) return true;
			else return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashes what Equals compares, with the same case-insensitive file name and message.
			return HashCode.Combine(Filename?.ToLower(), LineNumber, ColumnNumber, Message?.ToLower(), Type);
		}
	}
	
	/// <summary>
	/// Base for tool output parsers. Subclasses fill Errors, Warnings and Messages from the lines a
	/// tool printed.
	/// </summary>
	public abstract class Transformer {

		#region public methods
		/// <summary>
		/// Driving method to have the tool's output passed through.
		/// </summary>
		/// <param name="toolOutput">Array of strings representing to the output echoed as a result of running Tool</param>
		public abstract void ParseOutput(string[] toolOutput);
		/// <summary>
		/// Driving method to have the tool's output passed through.
		/// </summary>
		/// <param name="toolOutput">Array of strings representing to the output echoed as a result of running Tool</param>
		/// <param name="suppressCommonToolWarnings">Option to set to surpress warnings that the tool believe are not necessary for users</param>
		public abstract void ParseOutput(string[] toolOutput, bool suppressCommonToolWarnings);

		/// <summary>
		/// Reads program and data memory totals and usage from a tool's output lines.
		/// </summary>
		public abstract ToolMemoryConsumptionInfo ParseMemoryConsumptionInformation(string[] toolOutput);

		#endregion
		
		#region Properties
		/// <summary>
		/// Gets the errors.
		/// </summary>
		/// <value>The requested errors.</value>
		public ToolTranscript[] Errors { get; protected set; }
		
		/// <summary>
		/// Gets the warnings.
		/// </summary>
		/// <value>The requested warnings.</value>
		public ToolTranscript[] Warnings { get; protected set; }
	
		/// <summary>
		/// Gets the messages.
		/// </summary>
		/// <value>The requested messages.</value>
		public ToolTranscript[] Messages { get; protected set; }
		#endregion

		public Transformer() {
			// All three properties start out as the same empty array, so callers never see null
			// before any parsing has run.
			Warnings = Messages = Errors = new ToolTranscript[0];
		}
	}
}
