using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using BelreNor.Utils;


namespace BelreNor.Flavours
{
	/// <summary>
	/// Finds flavour blocks in comment text and encodes each flavour as "#name\n" followed by
	/// "directive\n" lines.
	/// </summary>
	public class TestFlavours
	{
		#region Vars
		IMetaScriptParser _parser = null;
		#endregion

		#region Constructors
		public TestFlavours(IMetaScriptParser parser)
		{	
			_parser = parser;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Gets the encoded flavours.
		/// </summary>
		/// <returns>The encoded flavours.</returns>
		/// <param name="commentedBlocks">Commented blocks.</param>
		public string[] GetEncodedFlavours(string[] commentedBlocks)
		{
			List<string> flavours = new List<string>();

			foreach(string commentedBlock in commentedBlocks) {

				// The opening and closing markers must match the ones test authors write in their
				// comments.
				string[] scriptBlocks = _parser.FindScriptBlocks(commentedBlock, "{!@#$Flavours", "$#@!}");
				foreach(string script in scriptBlocks) {

					// Empty script blocks are skipped.
					if(!string.IsNullOrEmpty(script)) {
						string[] flavourDetails = ExtractFlavours(script);

						// ExtractFlavours returns null when the block has no non-empty lines.
						if(flavourDetails != null) {
							foreach(string flavourDetail in flavourDetails) 
								flavours.Add(flavourDetail);
						}
					}
				}
			}

			return flavours.ToArray();
		}
		#endregion

		#region private methods
		/// <summary>
		/// Extracts the flavours.
		/// </summary>
		/// <returns>The flavours.</returns>
		/// <param name="metadataBlock">Metadata block.</param>
		private string[] ExtractFlavours(string metadataBlock)
		{
			List<string> results = new List<string>();

			//remove failure-prone characters
			metadataBlock = metadataBlock.Replace("\t","");

			//split the block into individual lines
			string[] lines = metadataBlock.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// An empty list returns null, not an empty array. The caller handles both cases.
			if(lines.Length == 0) return null;

			// Tabs are removed before this, so a '#' line's name check only has to deal with
			// spaces.
			List<string[]> flavourRegions = ExtractAllFlavourRegions(lines);

			foreach(string[] flavourRegion in flavourRegions) {

				string flavourDetails = ExtractFlavourDetails(flavourRegion);
				// The null check is a safeguard; ExtractFlavourDetails never returns null in this
				// code.
				if(flavourDetails == null) continue;
					
				results.Add(flavourDetails);
			}
			
			return results.ToArray();
		}

		/// <summary>
		/// Extracts all the flavours as regions.
		/// </summary>
		/// <returns>The all flavour regions.</returns>
		/// <param name="lines">Lines.</param>
		private List<string[]> ExtractAllFlavourRegions(string[] lines)
		{
			// Splits the lines into regions, each starting at a line that contains '#'. Lines
			// before the first '#' are dropped.
			List<string[]> output = new List<string[]>();

			//find all the flavours (filter data...)
			int startOfFlavour = -1;
			// endOfFlavour is reset to -1 after each region, so the final check always adds the
			// last region.
			int endOfFlavour = -1;
			for(int i = 0; i < lines.Length; i++) {

				//find the lines that have flavour names
				if(lines[i].Contains("#")) {
					//found the first flavour
					if(startOfFlavour < 0)
						startOfFlavour = i;
					//found the second, and subsequent flavours.
					else {
						List<string> flavour = new List<string>();
						// Region i runs from the previous '#' line up to, but not including, this
						// one.
						endOfFlavour = i;
						for(int j = startOfFlavour; j < endOfFlavour; j++)
							flavour.Add(lines[j]);
						
						// This '#' line becomes the start of the next region.
						startOfFlavour = endOfFlavour;
						endOfFlavour = -1;

						output.Add(flavour.ToArray());
					}
				}
			}

			//if we found an opening flavour block, but no closing one, add all lines from then until the end
			if(startOfFlavour > -1 && endOfFlavour < 0) {
				
				// The last region runs to the end of the lines. For '#' lines at 0 and 3 out of 5,
				// the regions are 0 to 2 and 3 to 4.
				List<string> flavour = new List<string>();
				for(int i = startOfFlavour; i < lines.Length; i++)
					flavour.Add(lines[i]);
			
				output.Add(flavour.ToArray());
			}
	
			return output;
		}

		/// <summary>
		/// Extracts the flavour details.
		/// </summary>
		/// <returns>The flavour details.</returns>
		/// <param name="lines">Lines.</param>
		private string ExtractFlavourDetails(string[] lines)
		{
			// Skips one leading blank line. Each region starts with a '#' line, so this normally
			// stays 0.
			int headerOffset = (string.IsNullOrWhiteSpace(lines[0])) ? 1 : 0;

			//the flavour name
			string flavourName = ExtractFlavourName(lines[headerOffset]);
		
			//all the other lines
			List<string> remainingLines = new List<string>();
			// All lines after the name line are directive candidates.
			for(int i = (headerOffset + 1); i < lines.Length; i++)
				remainingLines.Add(lines[i]);

			//build all the directives into a value
			string flavourDirectives = ExtractFlavourDirectives(remainingLines, flavourName);

			//return the overall flavour; name + directives in an encoded string	
			return flavourName + "\n" + flavourDirectives;
		}

		/// <summary>
		/// Extracts the flavour directives.
		/// </summary>
		/// <returns>The flavour directives.</returns>
		/// <param name="lines">Lines.</param>
		private string ExtractFlavourDirectives(List<string> lines, string flavourName)
		{
			string directives = string.Empty;
			
			foreach(string line in lines) {
				
				string trimmedLine = line.Trim();
				// Blank lines are skipped. trimmedLine is used from here on.
				if(string.IsNullOrWhiteSpace(line)) continue;
				
				//ensure that single flavours do not contain '=' as multi-section data
				if(trimmedLine.IndexOf('=') > 0) {
		
					//split up the incoming directive
					string[] split = trimmedLine.Split('=');
					// Only "a=b" is allowed. "a=b=c" splits into 3 parts and throws.
					if(split.Length > 2) {
						// Remove(0,1) drops the leading '#' that ExtractFlavourName added.
						throw new MetaDataException("Directives cannot contain multiple assignments. Flavour: '" + flavourName.Remove(0,1) + "' Directive: '" + split[0].Trim() + "'");
					}
					
					//trim excess whitespace from it
					trimmedLine = split[0].Trim() + "=" + split[1].Trim();
				}
				
				//scan the directive for invalid characters
				foreach(char c in trimmedLine) 
				{
					// Only letters, digits, '_' and '=' are allowed, so spaces inside a directive
					// are rejected.
					if(!(char.IsNumber(c) || char.IsLetter(c) || c == '_' || c == '=')) 
						throw new MetaDataException("Flavour '" + flavourName.Remove(0,1) + "' contains invalid directive '" + trimmedLine + "'. Directives can only contain { a-z, A-Z, 0-9, =, _ } characters.");
				}
				
				//ensure that directives cannot begin with a numeric character
				if(char.IsNumber(trimmedLine[0]))
					throw new MetaDataException("Directive cannot begin with a numeric value : '" + trimmedLine + "'");
				
				// Each directive ends with '\n'. The formatter later splits on '\n' and skips the
				// empty last piece.
				directives = directives + trimmedLine + "\n";
			}
			
			return directives;
		}
		
		/// <summary>
		/// Extracts the name of the flavour.
		/// </summary>
		/// <returns>The flavour name.</returns>
		/// <param name="line">Line.</param>
		private string ExtractFlavourName(string line)
		{
			//trim  leading/trailing whitespace
			string lineTrimmed = line.Trim();
			
			//split string by the # character
			string[] splitData = lineTrimmed.Split('#');
			
			//if there is stuff in the array prior to the # there is a syntax error (leading whitespace exists - tabs already removed, good)
			if(!string.IsNullOrEmpty(splitData[0])) throw new MetaDataException("Flavour name can only be preceeded by White Space, Tab or NewLine characters: '" + splitData[0].Trim() + "' preceeds '" + splitData[1].Trim() + "'");
			
			//if there is anything else in the split besides the name - syntax error
			if(splitData.Length > 2) throw new MetaDataException("Flavour name cannot contain multiple #'s : '" + lineTrimmed + "'");
			
			//fetch the flavour name
			string flavourName = splitData[1].Trim();
			// The check runs after the name is computed, but before it is returned. A name that is
			// only whitespace is rejected.
			if(string.IsNullOrWhiteSpace(splitData[1])) throw new MetaDataException("Flavour name missing.");
			
			//return the flavour name back to the caller for storage.
			return '#' + flavourName;
		}
		#endregion
	}
}
