// Stand-in for the SystemWrapper package's SystemInterface.IO interfaces (no registry serves the
// package here): only the members this project calls.
using System;
using System.IO;
using SystemWrapper;

namespace SystemInterface.IO
{
    public interface IFile
    {
        bool Exists(string path);
        string[] ReadAllLines(string path);
        void WriteAllLines(string path, string[] contents);
        DateTimeWrap GetLastWriteTime(string path);
    }

    public interface IDirectory
    {
        bool Exists(string path);
        string[] GetFiles(string path);
        string[] GetFiles(string path, string searchPattern);
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
        string[] GetDirectories(string path);
        string[] GetDirectories(string path, string searchPattern, SearchOption searchOption);
    }

    public interface IPath
    {
        string GetFileName(string path);
        string GetFileNameWithoutExtension(string path);
        string GetExtension(string path);
    }
}
