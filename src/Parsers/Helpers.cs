using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

namespace BelreNor.Parsers
{
	/// <summary>
	/// Provides helper methods related to the parsing of a file
	/// </summary>
	public static class Helpers
	{
		#region private data
		/// <summary>
		/// Only space, tab, CR and LF count here. Other Unicode whitespace is kept.
		/// </summary>
		private static char [] whitespace_chars = new char[] {' ', '\t', '\r', '\n'};
		#endregion
		
		#region Public methods
		
		/// <summary>
		/// Removes the whitespace from the line.
		/// </summary>
		/// <param name="line">line</param>
		/// <returns>The transformed line</returns>
		public static string TrimAllWhitespaceCharacters(string line) {
			return line.Trim(whitespace_chars);
		}
		
		/// <summary>
		/// Replaces all whitespace with single spaces
		/// </summary>
		/// <returns>The transformed line</returns>
		/// <param name="line">line</param>
		public static string ReplaceAllWhitespaceWithSingleSpace(string line) {
			// Collapses any whitespace run, including Unicode whitespace, to one space. For
			// example, "a \t\n b " gives "a b".
			return Regex.Replace(line, @"\s+", " ").Trim();
		}

		/// <summary>
		/// Gets the words.
		/// </summary>
		/// <returns>The transformed line, in words</returns>
		/// <param name="line">line</param>
		public static List<string> GetWords(string line, int skip_index)
		{
			var words = new List<string>();
			words.AddRange(line.Split(whitespace_chars, StringSplitOptions.RemoveEmptyEntries));
			// The first skip_index words are removed. A value larger than the word count throws.
			if(skip_index > 0) words.RemoveRange(0, skip_index);
			return words;
		}

		/// <summary>
		/// Gets the words.
		/// </summary>
		/// <returns>The words (the entire line)</returns>
		/// <param name="line">line</param>
		public static List<string> GetWords(string line) {
			return GetWords(line, 0);
		}

		/// <summary>
		/// Gets the first word.
		/// </summary>
		/// <returns>The first word.</returns>
		/// <param name="line">Line.</param>
		public static string GetFirstWord(string line) {
			
			var words = GetWords(line);
			// An empty or all-whitespace line gives an empty string.
			return (words.Count > 0) ? words[0] : string.Empty;
		}
		
		#endregion
	}
}
