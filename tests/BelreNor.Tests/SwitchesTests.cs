/*
 * Checks command-line parsing: the bare first argument is stored as arg0, --key=value pairs become
 * entries with lower-cased keys, and a repeated key is an error.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace BelreNor.Tests
{
    public class SwitchesTests
    {
        [Fact]
        public void DiscoverSwitches_ReadsArg0AndKeyValues()
        {
            var args = new[] { "build", "--File=Motor.H", "--paths=Src;Lib" };

            Assert.Equal(new Dictionary<string, string> { { "arg0", "build" }, { "file", "Motor.H" }, { "paths", "Src;Lib" } },
                new Switches().DiscoverSwitches(args, false));
            // With the default second argument the values are lower-cased too, so Motor.H becomes
            // motor.h. Passing false keeps their case.
            Assert.Equal("motor.h", new Switches().DiscoverSwitches(args)["file"]);
        }

        [Fact]
        public void DiscoverSwitches_RepeatedKey_Throws()
        {
            Assert.Throws<ArgumentException>(() => new Switches().DiscoverSwitches(new[] { "--file=a.h", "--file=b.h" }));
        }
    }
}
