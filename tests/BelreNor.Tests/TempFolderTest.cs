/*
 * Base for file-system tests: each instance makes a uniquely named temporary folder when built,
 * and deletes it with all its contents when xUnit disposes the test class.
 */
using System;
using System.IO;

namespace BelreNor.Tests
{
    /// <summary>
    /// Gives each test a new temporary folder, deleted after it.
    /// </summary>
    public abstract class TempFolderTest : IDisposable
    {
        protected readonly string Root = Directory.CreateTempSubdirectory("BelreNor").FullName;

        protected string At(string path)
        {
            return Path.Combine(Root, path);
        }

        protected string Write(string path, string contents)
        {
            // The parent folders are created first, so nested paths such as src/door/door.c can be
            // written in one call.
            Directory.CreateDirectory(Path.GetDirectoryName(At(path)));
            File.WriteAllText(At(path), contents);
            return At(path);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
