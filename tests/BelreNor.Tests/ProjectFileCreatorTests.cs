/*
 * Checks that the project file writer turns a project and its variants into indented XML lines on
 * disk. It also checks that the writer refuses a variant with no tests root path.
 */
using System;
using System.IO;
using BelreNor.TestFixtures;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class ProjectFileCreatorTests : TempFolderTest
    {
        [Fact]
        public void CreateProjectFile_WritesThePropertiesAndVariants()
        {
            var project = new ProjectInfo {
                Name = "Motor", Platforms = new[] { "pic32" },
                Variants = new[] { new VariantInfo { Name = "fast", TestsRootPath = "tests", CPU = "32MX", CPUMake = "pic32", Frequency = 8000, SimulatorTimeoutPeriod = 30 } } };

            new ProjectFileCreator(new FileWrap()).CreateProjectFile(At("motor.proj"), project);

            // The expected lines show several rules. The tests root is prefixed with
            // $(ProjectFileRoot). Each platform becomes a nested string element. A field left
            // unset, such as GhostTimeoutPeriod, is still written with its default of 0.
            Assert.Equal(new[] {
                "<ProjectInfo>", "  <Name>Motor</Name>",
                "  <Platforms>", "    <string>pic32</string>", "  </Platforms>",
                "  <Variants>", "    <VariantInfo>", "      <Name>fast</Name>",
                "      <TestsRootPath>$(ProjectFileRoot)tests</TestsRootPath>",
                "      <CPU>32MX</CPU>", "      <CPUMake>pic32</CPUMake>", "      <Frequency>8000</Frequency>",
                "      <GhostTimeoutPeriod>0</GhostTimeoutPeriod>", "      <SimulatorTimeoutPeriod>30</SimulatorTimeoutPeriod>",
                "    </VariantInfo>", "  </Variants>", "</ProjectInfo>" }, File.ReadAllLines(At("motor.proj")));
        }

        [Fact]
        public void CreateProjectFile_VariantWithoutTestsRootPath_Throws()
        {
            var project = new ProjectInfo { Name = "Motor", Variants = new[] { new VariantInfo { Name = "fast" } } };

            Assert.Throws<ArgumentException>(() => new ProjectFileCreator(new FileWrap()).CreateProjectFile(At("motor.proj"), project));
            // No file may exist after the failure, so the variants must be checked before anything
            // is written to disk.
            Assert.False(File.Exists(At("motor.proj")));
        }
    }
}
