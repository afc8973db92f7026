/*
 * Checks that a Flavours block inside a comment becomes MSBuild items, one per '#' heading. Each
 * item's directives are joined by ';' with '=' escaped as %3D, and a count property follows.
 */
using BelreNor.Flavours;
using BelreNor.Parsers;
using BelreNor.Utils;
using Xunit;

namespace BelreNor.Tests
{
    public class FlavoursTests
    {
        private static string[] FormatFlavours(string source)
        {
            var blocks = new CFileParser(new OptionParser()).GetCommentedBlocks(source);
            return TestFlavoursFormatter.FormatToMSBuildProperties(new TestFlavours(new MetaScriptParser()).GetEncodedFlavours(blocks));
        }

        [Fact]
        public void Flavours_BecomeMSBuildItems()
        {
            // Spaces around '=' are expected to be dropped, so 'SPEED = 10' gives SPEED%3D10.
            string source = "/*\n{!@#$Flavours\n#fast\nSPEED = 10\nTURBO\n#slow\nSPEED=1\n$#@!}\n*/\nvoid test_a(void) {}\n";

            Assert.Equal(new[] {
                "  <ItemGroup>",
                "    <Flavours Include=\"fast\">", "      <Directives>SPEED%3D10;TURBO</Directives>", "    </Flavours>",
                "    <Flavours Include=\"slow\">", "      <Directives>SPEED%3D1</Directives>", "    </Flavours>",
                "  </ItemGroup>",
                "  <PropertyGroup>", "    <FlavourCount>2</FlavourCount>", "  </PropertyGroup>" }, FormatFlavours(source));
        }

        [Fact]
        public void DirectiveWithTwoAssignments_Throws()
        {
            // A directive with more than one '=' throws MetaDataException.
            Assert.Throws<MetaDataException>(() => FormatFlavours("/*\n{!@#$Flavours\n#fast\nSPEED=10=11\n$#@!}\n*/\n"));
        }
    }
}
