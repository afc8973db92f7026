using System;
using System.IO;
using System.Linq;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class GlobberTests : IDisposable
    {
        private readonly string _root = Directory.CreateTempSubdirectory("Globber").FullName;

        public GlobberTests()
        {
            foreach (var dir in new[] { "src/a/deep", "src/b", "src/old", "lib" })
                Directory.CreateDirectory(Path.Combine(_root, dir));
            foreach (var file in new[] { "src/a/motor.c", "src/a/motor.h", "src/b/door.c", "lib/door.c" })
                File.WriteAllText(Path.Combine(_root, file), "");
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private string At(string path)
        {
            return Path.Combine(_root, path);
        }

        [Fact]
        public void ResolvePaths_TakesEitherSeparatorAndRemovesDashEntries()
        {
            var globber = new PathGlobber(new DirectoryWrap());
            var expected = new[] { At("src"), At("src/a"), At("src/b") };

            Assert.Equal(expected, globber.ResolvePaths(new[] { "src\\*", "-src\\old" }, _root).OrderBy(p => p));
            Assert.Equal(expected, globber.ResolvePaths(new[] { "src/*", "-src/old" }, _root).OrderBy(p => p));
            Assert.Equal(new[] { At("src/a"), At("src/a/deep") }, globber.ResolvePaths(new[] { "src\\a\\*" }, _root));
            Assert.Throws<ArgumentException>(() => globber.ResolvePaths(new[] { "src\\*\\*\\*" }, _root));
        }

        [Fact]
        public void ResolveFiles_MatchesTheRootRelativePathWithoutExtension()
        {
            var files = Directory.GetFiles(_root, "*", SearchOption.AllDirectories);
            var expected = new[] { At("src/a/motor.c"), At("src/a/motor.h") };

            Assert.Equal(expected, new FileGlobber().ResolveFiles(files, "src\\a\\mo*", _root).OrderBy(f => f));
            Assert.Equal(expected, new FileGlobber().ResolveFiles(files, "src/a/mo*", _root).OrderBy(f => f));
            Assert.Equal(expected.Append(At("src/b/door.c")), new FileGlobber().ResolveFiles(files, "src\\*.c", _root).OrderBy(f => f));
        }
    }
}
