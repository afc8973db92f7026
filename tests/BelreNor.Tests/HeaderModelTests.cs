/*
 * Checks LogicalCFileParser built on CFileParser and CParserUtils. The tests cover getter/setter
 * pairing by suffix, hashing of equal macro constants, and Helpers.GetWords with a count of words
 * to skip.
 */
using System.Collections.Generic;
using BelreNor.Parsers;
using BelreNor.Parsers.Utils;
using Xunit;

namespace BelreNor.Tests
{
    public class HeaderModelTests
    {
        private static LogicalCHeader Parse(string source)
        {
            return new LogicalCFileParser(new CFileParser(new OptionParser()), new CParserUtils()).ParseHeaderFileContents(source);
        }

        [Fact]
        public void ParseHeaderFileContents_PairsGettersAndSettersWithCapitalisedSuffixes()
        {
            // 'TorqueGet' and 'TorqueSet' are expected to pair under the name 'Torque', and the
            // setter is then not listed as a service.
            var header = Parse("u8 TorqueGet(void);\nvoid TorqueSet(u8 torque);\n");

            var pair = Assert.Single(header.GetterSetterPairs);
            Assert.Equal("Torque", pair.Name);
            Assert.Equal("TorqueGet", pair.Getter.Function.Name);
            Assert.Equal("TorqueSet", pair.Setter.Function.Name);
            Assert.Empty(header.Services);
        }

        [Fact]
        public void ParseHeaderFileContents_EqualMacrosHashAlike()
        {
            string source = "#define MAX_SPEED 10\n";

            // Each parse builds its own MacroConstant objects, so finding one in the other's
            // HashSet shows that equal macros hash alike.
            Assert.Contains(Parse(source).DeclaredConstants[0], new HashSet<MacroConstant>(Parse(source).DeclaredConstants));
        }

        [Fact]
        public void GetWords_SkipsTheGivenNumberOfWords()
        {
            // Skipping one word drops 'const', while the '*' stays attached to the name.
            Assert.Equal(new[] { "char", "*name" }, Helpers.GetWords("const char *name", 1));
        }
    }
}
