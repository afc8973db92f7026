/*
 * Turns encoded flavour strings (a "#name" line followed by '\n'-separated "key=value" lines) into
 * MSBuild XML lines. FormatFlavourDataToXML builds one Flavours item per flavour.
 * CreateCompleteXMLReport then wraps those items in an ItemGroup and appends a PropertyGroup
 * holding the flavour count.
 */
using System.Collections.Generic;
using System;
using System.Security;

namespace BelreNor.Flavours
{
	/// <summary>
	/// Test flavours formatter.
	/// </summary>
	public class TestFlavoursFormatter 
	{
		/// <summary>
		/// Formats to M sbuil dproperties.
		/// </summary>
		/// <returns>The to M sbuil dproperties.</returns>
		/// <param name="flavours">Flavours.</param>
		public static string[] FormatToMSBuildProperties(string[] flavours)
		{
			List<string> xml = FormatFlavourDataToXML(flavours);
			List<string> completeXml  = CreateCompleteXMLReport(xml, flavours.Length);

			return completeXml.ToArray();
		}

		static List<string> CreateCompleteXMLReport(List<string> formattedFlavour, int flavourCount)
		{
			List<string> completeXmlFile = new List<string>();
			// With no formatted items, no groups are written, so an empty input array yields an
			// empty result.
			if(formattedFlavour.Count == 0) return completeXmlFile;
			
			completeXmlFile.Add("  <ItemGroup>");
			foreach(string line in formattedFlavour.ToArray())
				completeXmlFile.Add(line);
			completeXmlFile.Add("  </ItemGroup>");
			
			completeXmlFile.Add("  <PropertyGroup>");
			// The count is the input array length, which matches the number of Flavours items
			// because each input string produces exactly one item.
			completeXmlFile.Add("    <FlavourCount>" + flavourCount + "</FlavourCount>");
			completeXmlFile.Add("  </PropertyGroup>");
			
			return completeXmlFile;
		}
						
		private static List<string> FormatFlavourDataToXML(string [] flavours)
		{			
			List<string> results = new List<string>();
			
			foreach(string flavour in flavours) {
			
				string [] flavourLines = flavour.Split('\n');
				// The first line must start with '#'; any other first character raises a
				// FormatException.
				if(flavourLines[0][0] != '#') throw new FormatException("Flavours does not adhere to expected format");
				
				// The leading '#' is dropped and the name XML-escaped, e.g. "#Fast" gives
				// Include="Fast".
				string lineStart = "    <Flavours Include=\"" + SecurityElement.Escape(flavourLines[0].Substring(1, flavourLines[0].Length-1)) + "\">";
				string lineBody = "      <Directives>";

				for(int i = 1; i < flavourLines.Length; i++) {
					// Empty lines, such as the one left after a trailing "\n", are skipped.
					if(!string.IsNullOrEmpty(flavourLines[i])) {
						string delim = (i == 1) ? string.Empty : ";";
						// Directives are joined with ';' and each '=' is written as %3D, so
						// "#Fast\nA=1\nB\n" gives <Directives>A%3D1;B</Directives>.
						lineBody = lineBody + delim + flavourLines[i].Replace("=", "%3D");
					}
				}
				lineBody += "</Directives>";
				
				results.Add(lineStart);
				results.Add(lineBody);
				results.Add("    </Flavours>");
			}

			return results;
		}
	}
}
