/*
 * Checks how CFileParser reads options written after mock includes. mock_ headers are expected
 * with the prefix dropped and their options kept both as text and as Option objects. A block
 * comment left open must still let every include be listed, and an option with no value throws
 * ParserException.
 */
using System.Collections.Generic;
using System.Linq;
using BelreNor.Parsers;
using Xunit;

namespace BelreNor.Tests
{
    public class MockConfigurationTests
    {
        private readonly CFileParser _parser = new CFileParser(new OptionParser());

        [Fact]
        public void MockedHeaders_CarryTheOptionsOfTheirInclude()
        {
            string source = "#include \"unity.h\"\n#include \"mock_motor.h\" // --ignore=motor_init;motor_stop\n#include \"door.h\"\n";

            // Only mock_motor.h carries the prefix, and its FileName is expected without it.
            var mocks = _parser.FindFilesFromIncludedFileList(_parser.GetIncludedFileListWithMetadata(source), "mock_");
            string[] configs = _parser.GetEmbeddedConfigMetadata(mocks);

            Assert.Equal("motor.h", Assert.Single(mocks).FileName);
            // Looking up the name in upper case still finds motor.h's options, and the option text
            // is expected back with a ';' added at its end.
            Assert.Equal("--ignore=motor_init;motor_stop;", MetadataParser.ParseFromString("MOTOR.H", configs));
            // Option is expected to compare and hash its key and value without regard to case.
            Assert.Contains(new Option("IGNORE", "Motor_Init;Motor_Stop;"), new HashSet<Option>(Assert.Single(mocks).Options));
        }

        [Fact]
        public void UnclosedBlockCommentAfterAnInclude_ListsTheIncludes()
        {
            var includes = _parser.GetIncludedFileListWithMetadata("#include \"mock_door.h\"\n#include \"mock_lamp.h\" /* --ignore=lamp_on\n\nvoid test_lamp(void)\n{\n}\n");

            Assert.Equal(new[] { "mock_door.h", "mock_lamp.h" }, includes.Select(i => i.FileName));
        }

        [Fact]
        public void OptionWithoutValue_Throws()
        {
            Assert.Throws<ParserException>(() => _parser.GetIncludedFileListWithMetadata("#include \"mock_motor.h\" // --ignore=\n"));
        }
    }
}
