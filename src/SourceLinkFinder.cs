/*
 * Finds the C source files that pair with the headers a source file includes. The injected parser
 * supplies the include list and filters it down to headers. Each header is renamed to ".c" and
 * looked for in every search folder in order, and headers without a match are left out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelreNor.Parsers;
using SystemInterface.IO;

namespace BelreNor
{
    public class SourceLinkFinder
    {
        private IFile _file;
        private ICFileParser _cFileParser;

        public SourceLinkFinder(IFile file, ICFileParser parser)
        {
            _file = file;
            _cFileParser = parser;
        }

        public string[] FindLinks(string sourceCode, string[] sourcePaths)
        {
            // An empty array is allowed and yields no links.
            if (sourcePaths == null)
                throw new ArgumentException("SourcePath passed null.");

            var includedFiles = _cFileParser.GetIncludedFileList(sourceCode);
            var headerFiles = _cFileParser.FilterHeaderFiles(includedFiles);

            var sourceFilesFound = new List<string>();

            foreach (var headerFile in headerFiles)
            {
                var linkFound = SearchForCFileInEachPath(sourcePaths, headerFile);

                if (IsLinkFound(linkFound))
                    sourceFilesFound.Add(linkFound);
            }

            return sourceFilesFound.ToArray();
        }

        private static bool IsLinkFound(string linkFound)
        {
            return linkFound != null;
        }

        private string SearchForCFileInEachPath(string[] paths, string file)
        {
            foreach (string path in paths)
            {
                // For example, "util.h" under the folder "src" is checked as "util.c" inside
                // "src", and the first folder where that file exists wins.
                var cFilePath = Path.Combine(path, Path.ChangeExtension(file, ".c"));

                if (_file.Exists(cFilePath))
                    return cFilePath;
            }

            return null;
        }

        private static List<string> CreatePathList(string sourcePath, string[] deepPaths)
        {
            var allPaths = new List<string>(deepPaths);
            allPaths.Insert(0, sourcePath);
            return allPaths;
        }
    }
}
