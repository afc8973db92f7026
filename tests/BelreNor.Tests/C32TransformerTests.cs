/*
 * Checks C32Transformer on compiler output lines and on memory summary lines. The first test feeds
 * six mixed lines and expects one error, two warnings and one note joined with the line that
 * continues it. The second test expects both memory totals to be read, and expects a
 * FormatException when the data line is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNor.Transformers;
using Xunit;

namespace BelreNor.Tests
{
    public class C32TransformerTests
    {
        [Fact]
        public void ParseOutput_SortsErrorsWarningsAndNotes()
        {
            var transformer = new C32Transformer();

            // The ':0::' licence line names no file, and the assertions below expect it in none of
            // the three lists. The indented line after the note is expected to be joined to that
            // note.
            transformer.ParseOutput(new[] {
                "main.c:10:5: error: 'speed' undeclared",
                "main.c:12:1: warning: unused variable 'x'",
                "main.c:14: warning: implicit declaration of 'stop'",
                ":0:: warning: Compiler option (Optimize for size) ignored due to an invalid license",
                "motor.h:3:6: note: declared here",
                "   in expansion of macro 'MOTOR'" }, true);

            var error = Assert.Single(transformer.Errors);
            Assert.Equal(new ToolTranscript { Filename = "main.c", LineNumber = 10, ColumnNumber = 5, Message = "'speed' undeclared", Type = ToolTranscriptType.Error }, error);
            // The file name is given here in another case, yet the HashSet still finds it, so
            // ToolTranscript equality and hashing are expected to ignore the case of Filename.
            Assert.Contains(new ToolTranscript { Filename = "MAIN.C", LineNumber = 10, ColumnNumber = 5, Message = "'speed' undeclared", Type = ToolTranscriptType.Error }, new HashSet<ToolTranscript>(transformer.Errors));
            Assert.Equal(new[] { "unused variable 'x'", "implicit declaration of 'stop'" }, transformer.Warnings.Select(w => w.Message));
            // 'main.c:14:' has no column number, yet its line number is still expected to be read.
            Assert.Equal(14, transformer.Warnings[1].LineNumber);
            // The continuation line is expected with its leading spaces trimmed and joined to the
            // note with Environment.NewLine.
            Assert.Equal("declared here" + Environment.NewLine + "in expansion of macro 'MOTOR'", Assert.Single(transformer.Messages).Message);
        }

        [Fact]
        public void ParseMemoryConsumptionInformation_ReadsBothTotals()
        {
            var transformer = new C32Transformer();
            string program = "Total Program Memory used  :    0x100  (256) of    0x400  (1024)  25%";

            var info = transformer.ParseMemoryConsumptionInformation(new[] {
                program, "Total Data Memory used  :    0x80  (128) of    0x200  (512)  25%" });

            // The decimal figures in parentheses are what is read: '0x100  (256)' gives 256.
            Assert.Equal(new[] { 256, 1024, 128, 512 }, new[] { info.ProgramMemoryConsumed, info.ProgramMemoryTotal, info.DataMemoryConsumed, info.DataMemoryTotal });
            Assert.Equal(25f, info.ProgramMemoryPercentConsumed);
            // With only the program line given, parsing throws instead of leaving the data totals
            // at zero.
            Assert.Throws<FormatException>(() => transformer.ParseMemoryConsumptionInformation(new[] { program }));
        }
    }
}
