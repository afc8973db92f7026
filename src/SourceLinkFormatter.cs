/*
 * Wraps file paths as MSBuild item entries inside a single ItemGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace BelreNor
{
    public class SourceLinkFormatter
    {
        public static string[] FormatToMSBuildProperties(string[] sourceLinks, string itemName)
        {
            if (string.IsNullOrEmpty(itemName) || string.IsNullOrWhiteSpace(itemName))
                throw new ArgumentException("itemName passed null/empty/whitespace.");

            var formattedList = new List<string>();

            formattedList.Add("<ItemGroup>");

            foreach (var linked in sourceLinks)
            {
                // Doubled backslashes and doubled slashes are collapsed, and XML special
                // characters are escaped. For example, "a\\b.c" with the item name "Compile"
                // becomes "  <Compile Include="a\b.c" />".
                formattedList.Add("  <" + itemName + " Include=\"" + SecurityElement.Escape(linked.Replace("\\\\", "\\").Replace("//", "/")) + "\" />");
            }

            formattedList.Add("</ItemGroup>");

            return formattedList.ToArray();
        }
    }
}
