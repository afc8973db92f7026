/*
 * Runs the Ruby-backed Unity runner generator with a real script and real processes. One test
 * checks that the written runner calls each test function and includes the given headers. The
 * others check that a script's large output is read in full, and that a script failure raises an
 * exception carrying the script's own message.
 */
using System;
using System.IO;
using BelreNor.RubyRunner;
using SystemWrapper.Diagnostics;
using Xunit;

namespace BelreNor.Tests
{
    public class UnityRunnerGeneratorTests : TempFolderTest
    {
        /// <summary>
        /// Walks up from the test binary's folder until stubs/unity/generate_test_runner.rb
        /// appears, so the tests work wherever the build puts its output. If no ancestor has it,
        /// dir becomes null and the loop throws NullReferenceException.
        /// </summary>
        private static string FindGeneratorScript()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "unity", "generate_test_runner.rb")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "stubs", "unity", "generate_test_runner.rb");
        }

        [Fact]
        public void GenerateRunner_WritesARunnerCallingEachTest()
        {
            string runnerFile = At("motor_runner.c");
            // The file has two test_ functions, and each needs its own RUN_TEST line in the
            // runner.
            string testFile = Write("motor_test.c", "#include \"unity.h\"\nvoid test_start(void)\n{\n}\nvoid test_stop(void)\n{\n}\n");

            new UnityRunnerGenerator(new RubyScriptRunner(new ProcessWrap()))
                .GenerateRunner(testFile, FindGeneratorScript(), runnerFile, new[] { "cexception" }, new[] { "motor.h", "mock_door.h" });

            string runner = File.ReadAllText(runnerFile);
            Assert.Contains("RUN_TEST(test_start);", runner);
            Assert.Contains("RUN_TEST(test_stop);", runner);
            Assert.Contains("#include \"motor.h\"", runner);
            Assert.Contains("#include \"mock_door.h\"", runner);
        }

        [Fact]
        public void Run_ScriptPrintingMoreThanThePipeHolds_ReturnsAllItsOutput()
        {
            var runner = new RubyScriptRunner(new ProcessWrap());

            // Two hundred thousand characters is more than a typical OS pipe buffer holds.
            // Standard output must therefore be read while the script runs, because waiting for
            // exit first would leave the child blocked on a full pipe.
            runner.Run(Write("loud.rb", "print 'x' * 200000"), "", 5000);

            Assert.Equal(200000, runner.StandardOutContentsGatheredFromScript.Length);
        }

        [Fact]
        public void GenerateRunner_MissingTestFile_ThrowsWithTheScriptsMessage()
        {
            // The test file is never created, so the script fails. The assertion checks that the
            // exception passes on the script's report naming the file.
            string testFile = At("missing_test.c");

            var error = Assert.Throws<ArtifactGenerationException>(() =>
                new UnityRunnerGenerator(new RubyScriptRunner(new ProcessWrap()))
                    .GenerateRunner(testFile, FindGeneratorScript(), At("runner.c"), new string[] { }));

            Assert.Contains("missing_test.c", error.Message);
        }
    }
}
