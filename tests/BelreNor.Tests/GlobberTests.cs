/*
 * Builds a small folder tree and checks PathGlobber, which expands folder patterns, and
 * FileGlobber, which filters file paths by a pattern taken relative to the root.
 */
using System;
using System.IO;
using System.Linq;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class GlobberTests : TempFolderTest
    {
        /// <summary>
        /// src/a/deep and src/old receive no files, so they are created directly.
        /// </summary>
        public GlobberTests()
        {
            foreach (var dir in new[] { "src/a/deep", "src/old" })
                Directory.CreateDirectory(At(dir));
            foreach (var file in new[] { "src/a/motor.c", "src/a/motor.h", "src/b/door.c", "lib/door.c" })
                Write(file, "");
        }

        [Fact]
        public void ResolvePaths_TakesEitherSeparatorAndRemovesDashEntries()
        {
            var globber = new PathGlobber(new DirectoryWrap());
            var expected = new[] { At("src"), At("src/a"), At("src/b") };

            // Entries starting with '-' remove folders. The pattern 'src\*' is expected to give
            // src itself and its direct children, but not src/a/deep. Both separators are expected
            // to give the same result.
            Assert.Equal(expected, globber.ResolvePaths(new[] { "src\\*", "-src\\old" }, Root).OrderBy(p => p));
            Assert.Equal(expected, globber.ResolvePaths(new[] { "src/*", "-src/old" }, Root).OrderBy(p => p));
            // No sorting is applied here, so the order src/a then src/a/deep is part of what is
            // expected.
            Assert.Equal(new[] { At("src/a"), At("src/a/deep") }, globber.ResolvePaths(new[] { "src\\a\\*" }, Root));
            // This pattern of three '*' segments is expected to throw ArgumentException.
            Assert.Throws<ArgumentException>(() => globber.ResolvePaths(new[] { "src\\*\\*\\*" }, Root));
        }

        [Fact]
        public void ResolveFiles_MatchesTheRootRelativePathWithoutExtension()
        {
            var files = Directory.GetFiles(Root, "*", SearchOption.AllDirectories);
            var expected = new[] { At("src/a/motor.c"), At("src/a/motor.h") };

            // 'mo*' is expected to match both motor.c and motor.h, and both separators give the
            // same result.
            Assert.Equal(expected, new FileGlobber().ResolveFiles(files, "src\\a\\mo*", Root).OrderBy(f => f));
            Assert.Equal(expected, new FileGlobber().ResolveFiles(files, "src/a/mo*", Root).OrderBy(f => f));
            // 'src\*.c' is expected to reach .c files in both src/a and src/b, but not lib/door.c
            // or the .h file.
            Assert.Equal(expected.Append(At("src/b/door.c")), new FileGlobber().ResolveFiles(files, "src\\*.c", Root).OrderBy(f => f));
        }
    }
}
