/*
 * Runs the CHeaderParser command-line entry point from start to end. One test writes a small
 * header, has Main write YAML next to it and compares every line of that YAML. The other test
 * leaves out --output and expects a message on standard output and exit code 1.
 */
using System;
using System.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class CHeaderParserTests : TempFolderTest
    {
        [Fact]
        public void Main_WritesTheHeaderAsYaml()
        {
            // Expected results: get/set names pair into the property motor_Speed, and motor_stop,
            // which takes no parameters and returns void, is a service. The value-returning
            // functions that have no setter are returners, the macro is taken to return bool, and
            // 'const char *' is written as 'const char*'.
            Write("Headers/Motor.h",
                "#ifndef MOTOR_H\n#define MOTOR_H\n" +
                "u8 motor_getSpeed(void);\n" +
                "void motor_setSpeed(u8 speed);\n" +
                "void motor_stop(void);\n" +
                "const char *motor_name(void);\n" +
                "#define motor_isRunning() (running)\n" +
                "#endif\n");
            string output = At("Headers/Motor.yml");

            // --file gives the header without its folder; the folder comes through --paths.
            CHeaderParser.Bootloader.Main(new[] { "--file=Motor.h", "--output=" + output, "--paths=" + At("Headers") });

            // Success is checked through Environment.ExitCode.
            Assert.Equal(0, Environment.ExitCode);
            // Each section is expected to end in an empty line, and each parameter appears under
            // :params: as its name followed by its type.
            Assert.Equal(new[] {
                ":all_functions:",
                "    :motor_getSpeed:", "        :returns: u8", "        :params:",
                "    :motor_setSpeed:", "        :returns: void", "        :params:", "            :speed: u8",
                "    :motor_stop:", "        :returns: void", "        :params:",
                "    :motor_name:", "        :returns: const char*", "        :params:",
                "    :motor_isRunning:", "        :returns: bool", "        :params:",
                "",
                ":properties:",
                "    :motor_Speed:", "        :getter: motor_getSpeed", "        :setter: motor_setSpeed",
                "",
                ":services:", "    :motor_stop:",
                "",
                ":returners:", "    :motor_name:", "    :motor_isRunning:",
                "" }, File.ReadAllLines(output));
        }

        [Fact]
        public void Main_WithoutOutput_PrintsTheErrorAndExitsWithOne()
        {
            // Console output is captured so the message can be read. The finally block restores
            // the console and resets ExitCode, which belongs to the whole process; left at 1, it
            // would fail the other test's check for 0.
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                CHeaderParser.Bootloader.Main(new[] { "--file=Motor.h" });

                Assert.Equal("No output file provided.", printed.ToString().Trim());
                Assert.Equal(1, Environment.ExitCode);
            }
            finally
            {
                Console.SetOut(console);
                Environment.ExitCode = 0;
            }
        }
    }
}
