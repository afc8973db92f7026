/*
 * Checks that quoted header includes resolve to same-named .c files found in the given search
 * folders. It also checks that the result formats as an MSBuild item group.
 */
using System;
using BelreNor.Parsers;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class SourceLinkTests : TempFolderTest
    {
        private readonly SourceLinkFinder _finder = new SourceLinkFinder(new FileWrap(), new CFileParser(new OptionParser()));

        [Fact]
        public void FindLinks_GivesTheCFileBesideEachHeader()
        {
            string motor = Write("lib/motor.c", "");
            Write("src/door.h", "");

            // motor.h exists nowhere but motor.c sits in lib, and door.h exists but has no .c
            // file. The single expected link shows that matching goes by the .c name across all
            // folders, and that unmatched headers are dropped.
            string[] links = _finder.FindLinks("#include \"motor.h\"\n#include \"door.h\"\n", new[] { At("src"), At("lib") });

            Assert.Equal(new[] { "<ItemGroup>", "  <Compile Include=\"" + motor + "\" />", "</ItemGroup>" },
                SourceLinkFormatter.FormatToMSBuildProperties(links, "Compile"));
        }

        [Fact]
        public void FindLinks_WithoutPaths_Throws()
        {
            // A null folder list raises ArgumentException instead of being treated as empty.
            Assert.Throws<ArgumentException>(() => _finder.FindLinks("#include \"motor.h\"\n", null));
        }
    }
}
