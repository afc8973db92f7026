using System;

namespace BelreNor.Parsers
{
	/// <summary>
	/// One #include found in source: the file name, the raw line, and any metadata and options
	/// attached to it.
	/// </summary>
	public class IncludedFile
	{
		#region Properties
		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName { get; private set; }
		
		/// <summary>
		/// Gets the raw line of text.
		/// </summary>
		/// <value>The raw line.</value>
		public string RawLine { get; private set; }

		/// <summary>
		/// Gets the metadata.
		/// </summary>
		/// <value>The metadata.</value>
		public string Metadata { get; private set; }

		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		/// <value>The options.</value>
		public Option[] Options { get;  set; }
		#endregion

		#region ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="IncludedFile"/> class.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="raw">Raw.</param>
		public IncludedFile(string fileName, string raw) {
			FileName = fileName;
			RawLine = raw;
			// Options start as an empty array. The four-argument constructor can still set it to
			// null.
			Options = new Option[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IncludedFile"/> class.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="raw">Raw.</param>
		/// <param name="metadata">Metadata.</param>
		public IncludedFile(string fileName, string raw, string metadata) : this(fileName, raw) {
			Metadata = metadata;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IncludedFile"/> class.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="raw">Raw.</param>
		/// <param name="metadata">Metadata.</param>
		/// <param name="options">Options.</param>
		public IncludedFile(string fileName, string raw, string metadata, Option[] options) : this(fileName, raw, metadata) {
			Options = options;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Examines the object being passed in for matching values to this object.
		/// </summary>
		/// <param name="obj">The object to check for obtaining all values.</param>
		public override bool Equals(object obj)
		{
			IncludedFile directiveObj = obj as IncludedFile;
			// Compares the name, raw line and metadata exactly and case-sensitively before the
			// options.
			if(directiveObj == null || directiveObj.FileName != FileName || directiveObj.RawLine != RawLine || directiveObj.Metadata != Metadata) return false;
			else {
				// When both option arrays are null they count as equal. When only one is null they
				// differ.
				if((Options == null) && (directiveObj.Options == null)) return true;
				if((Options != null) && (directiveObj.Options == null) || (Options == null) && (directiveObj.Options != null)) return false;
				if(Options.Length != directiveObj.Options.Length) return false;
				// Options are compared in order, so the same options in a different order are not
				// equal.
				for(int i = 0; i < Options.Length; i++) if(!Options[i].Equals(directiveObj.Options[i])) return false;
				return true; 
			} 
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(FileName, RawLine, Metadata);
		}
		#endregion
	}
}
