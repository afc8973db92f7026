// Stand-in for the SystemWrapper package's SystemWrapper.IO wrappers (no registry serves the
// package here): each member hands on to System.IO.
using System.IO;
using SystemInterface.IO;

namespace SystemWrapper.IO
{
    public class FileWrap : IFile
    {
        public bool Exists(string path) { return File.Exists(path); }
        public string[] ReadAllLines(string path) { return File.ReadAllLines(path); }
        public void WriteAllLines(string path, string[] contents) { File.WriteAllLines(path, contents); }
        public DateTimeWrap GetLastWriteTime(string path) { return new DateTimeWrap(File.GetLastWriteTime(path)); }
    }

    public class DirectoryWrap : IDirectory
    {
        public bool Exists(string path) { return Directory.Exists(path); }
        public string[] GetFiles(string path) { return Directory.GetFiles(path); }
        public string[] GetFiles(string path, string searchPattern) { return Directory.GetFiles(path, searchPattern); }
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) { return Directory.GetFiles(path, searchPattern, searchOption); }
        public string[] GetDirectories(string path) { return Directory.GetDirectories(path); }
        public string[] GetDirectories(string path, string searchPattern, SearchOption searchOption) { return Directory.GetDirectories(path, searchPattern, searchOption); }
    }

    public class PathWrap : IPath
    {
        public string GetFileName(string path) { return Path.GetFileName(path); }
        public string GetFileNameWithoutExtension(string path) { return Path.GetFileNameWithoutExtension(path); }
        public string GetExtension(string path) { return Path.GetExtension(path); }
    }
}
