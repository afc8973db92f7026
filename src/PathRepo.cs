/*
 * Holds the folders a run works with and the C files found under them. Each folder setter rejects
 * null and any path that the injected directory service reports as missing, so a stored folder
 * passed that check when it was assigned. Getters return null until a value is set.
 * FindSourceFiles and FindTestFiles list every ".c" file below SourcePath or TestFilePath, so
 * those folders must be set first.
 */
using System;
using System.IO;
using SystemInterface.IO;

namespace BelreNor
{
    public class PathRepo
    {
        /// <summary>
        /// These backing fields stay null until the matching setter or finder assigns them.
        /// </summary>
        string _sourcePath;
        string _unityFrameworkPath;
        string _testFilePath;
        string _outPutPath;
        string[] _sourceFileList;
        string[] _testFileList;

        IDirectory _directory;

        public PathRepo(IDirectory directory)
        {
            _directory = directory;
        }

        public string SourcePath
        {
            get
            {
                return _sourcePath;
            }
            set
            {
                // Null throws ArgumentException rather than ArgumentNullException, as in the other
                // three folder setters.
                if (value == null)
                    throw new ArgumentException("No Path Provided");

                // A failed check keeps the previous value in place.
                if (_directory.Exists(value))
                    _sourcePath = value;
                else
                    throw new ArgumentException("Path not found");
            }
        }

        public string UnityFrameworkPath
        {
            get
            {
                return _unityFrameworkPath;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("No Path Provided");

                if (_directory.Exists(value))
                    _unityFrameworkPath = value;
                else
                    throw new ArgumentException("Path not found");
            }

        }

        public string TestFilePath
        {
            get
            {
                return _testFilePath;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("No Path Provided");

                if (_directory.Exists(value))
                    _testFilePath = value;
                else
                    throw new ArgumentException("Path not found");
            }

        }

        public string OutputPath
        {
            get
            {
                return _outPutPath;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException("No Path Provided");

                if (_directory.Exists(value))
                    _outPutPath = value;
                else
                    throw new ArgumentException("Path not found");
            }

        }

        public void FindSourceFiles()
        {
            // Searches all subfolders. The result is stored before the empty check, so after the
            // exception the list is an empty array.
            SourceFileList = _directory.GetFiles(SourcePath, "*.c", SearchOption.AllDirectories);
            if (SourceFileList.Length == 0)
                throw new FileNotFoundException("No Source Files present");
        }

        /// <summary>
        /// There is no validation here, so a list can also be assigned directly without calling
        /// FindSourceFiles.
        /// </summary>
        public string[] SourceFileList
        {
            get { return _sourceFileList; }
            set { _sourceFileList = value; }
        }

        public void FindTestFiles()
        {
            // Same rules as FindSourceFiles, applied to TestFilePath.
            TestFileList = _directory.GetFiles(TestFilePath, "*.c", SearchOption.AllDirectories);
            if (TestFileList.Length == 0)
            {
                throw new FileNotFoundException("No Test Files present");
            }
        }

        public string[] TestFileList
        {
            get
            {
                return _testFileList;
            }
            set
            {
                _testFileList = value;
            }
        }
    }
}
