/*
 * Checks that the file finder walks a source folder and its subfolders for C files, and that it
 * rejects a test folder with nothing usable in it. Each test builds real files in its own
 * temporary folder.
 */
using System.IO;
using System.Linq;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class PathRepoTests : TempFolderTest
    {
        [Fact]
        public void FindSourceFiles_TakesEveryCFileUnderThePath()
        {
            string motor = Write("src/motor.c", "");
            string door = Write("src/door/door.c", "");
            // A header sits beside door.c, so the expected list shows that only .c files are
            // collected.
            Write("src/door/door.h", "");
            var repo = new PathRepo(new DirectoryWrap()) { SourcePath = At("src") };

            repo.FindSourceFiles();

            // Both sides are sorted, so the check does not depend on the order the directory walk
            // returns.
            Assert.Equal(new[] { door, motor }, repo.SourceFileList.OrderBy(f => f));
        }

        [Fact]
        public void FindTestFiles_WithNone_Throws()
        {
            Write("tests/readme.txt", "");
            var repo = new PathRepo(new DirectoryWrap()) { TestFilePath = At("tests") };

            Assert.Throws<FileNotFoundException>(() => repo.FindTestFiles());
        }
    }
}
