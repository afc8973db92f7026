/*
 * Checks that ExpectationsParser gives each function with the given prefix an expected outcome
 * from its name and a message from TEST_FAIL_MESSAGE. It also checks that the expectations come
 * back unchanged after a round trip through strings.
 */
using System.Linq;
using BelreNor.Parsers;
using Xunit;

namespace BelreNor.Tests
{
    public class ExpectationsParserTests
    {
        [Fact]
        public void ParseExpectations_ReadsEachTestsOutcomeAndMessage()
        {
            // helper lacks the 'test' prefix and is expected to be skipped. The suffixes
            // _SHOULD_FAIL and _SHOULD_TIMEOUT give FAIL and TIMED_OUT; a name with no suffix
            // gives PASS.
            string source =
                "#include \"unity.h\"\n\n" +
                "void test_motor_starts(void)\n{\n    TEST_ASSERT_TRUE(1);\n}\n\n" +
                "void test_motor_stalls_SHOULD_FAIL(void)\n{\n    TEST_FAIL_MESSAGE(\"motor stalled\");\n}\n\n" +
                "void helper(void)\n{\n}\n\n" +
                "void test_motor_hangs_SHOULD_TIMEOUT(void)\n{\n    while(1);\n}\n";
            var expected = new[] {
                new TestCaseExpectation("test_motor_starts", TestCaseResult.PASS),
                new TestCaseExpectation("test_motor_stalls_SHOULD_FAIL", TestCaseResult.FAIL, "motor stalled"),
                new TestCaseExpectation("test_motor_hangs_SHOULD_TIMEOUT", TestCaseResult.TIMED_OUT) };

            var parser = new ExpectationsParser(new CFileParser(new OptionParser()), new OptionParser());
            TestCaseExpectation[] expectations = parser.ParseExpectations(source, "test");

            Assert.Equal(expected, expectations);
            // The ToString output, read back by FromStringArray, must equal the original
            // expectations.
            Assert.Equal(expected, TestCaseExpectation.FromStringArray(expectations.Select(e => e.ToString()).ToArray()));
            // Distinct over both arrays leaves three items, which holds only if equal expectations
            // also hash alike.
            Assert.Equal(expected.Length, expected.Concat(expectations).Distinct().Count());
        }
    }
}
