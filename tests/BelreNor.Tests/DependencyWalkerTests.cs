/*
 * Checks that the C32 and xC8 dependency walkers report an output as up to date only while no file
 * listed in its dependency file is newer than it. Each test creates files with fixed write times
 * and writes a dependency file. It checks once, then makes one dependency newer and checks again.
 */
using System;
using System.IO;
using BelreNor.Transformers;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class DependencyWalkerTests : TempFolderTest
    {
        /// <summary>
        /// These three fixed times are in strict order: dependencies start older than the built
        /// output and are later moved past it.
        /// </summary>
        private static readonly DateTime Older = new DateTime(2020, 1, 1), Built = new DateTime(2021, 1, 1), Newer = new DateTime(2022, 1, 1);

        /// <summary>
        /// Creates or empties the file, sets its last write time, and returns the path for use in
        /// the calls below.
        /// </summary>
        private string Touch(string path, DateTime time)
        {
            File.WriteAllText(path, "");
            File.SetLastWriteTime(path, time);
            return path;
        }

        [Fact]
        public void C32_OutputIsUpToDateUntilADependencyIsNewer()
        {
            string output = Touch(At("main.o"), Built);
            string header = Touch(At("motor h.h"), Older);
            string source = Touch(At("main.c"), Older);
            // This is a make-style rule spread over lines continued with backslashes. The space in
            // 'motor h.h' is written as '\ ', and the second assertion passes only if the walker
            // reads that escaped path as one file.
            string dependencies = Write("main.d", "main.o: main.c \\\n " + source + " \\\n " + header.Replace(" ", "\\ ") + "\n");
            var walker = new C32DependencyWalker(new FileWrap());

            Assert.True(walker.IsOutputFileUptoDate(dependencies, output));
            Touch(header, Newer);
            Assert.False(walker.IsOutputFileUptoDate(dependencies, output));
        }

        [Fact]
        public void xC8_ReadsTheDriveLetterPathsOfTheFirstLine()
        {
            // Such paths are plain relative names here, made in the working folder.
            string a = "C:\\dep\\" + Guid.NewGuid().ToString("N") + "a.h", b = "C:\\dep\\" + Guid.NewGuid().ToString("N") + "b.h";
            try
            {
                string output = Touch(At("main.p1"), Built);
                Touch(a, Older);
                Touch(b, Older);
                // Both dependencies sit on the first line after 'main.p1:', separated by single
                // spaces.
                string dependencies = Write("main.dep", "main.p1: " + a + " " + b + "\n");
                var walker = new xC8DependencyWalker(new FileWrap());

                Assert.True(walker.IsOutputFileUptoDate(dependencies, output));
                Touch(b, Newer);
                Assert.False(walker.IsOutputFileUptoDate(dependencies, output));
            }
            finally
            {
                // These files are removed here whether or not the assertions pass.
                File.Delete(a);
                File.Delete(b);
            }
        }
    }
}
