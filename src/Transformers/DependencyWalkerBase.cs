using System;
using System.Collections.Generic;
using System.Linq;
using SystemWrapper;
using SystemWrapper.IO;
using SystemInterface.IO;

namespace BelreNor.Transformers
{
    public class DependencyWalkerBase
    {

        private IFile _file;
        
        public DependencyWalkerBase(IFile file)
        {
            _file = file;
        }

        /// <summary>
        /// Returns true only when the output and every file listed in the dependency file exist and
        /// none was written later than the output.
        /// </summary>
        public bool IsOutputFileUptoDate(string dependencyFile, string outputFile)
        {
            if (string.IsNullOrEmpty(dependencyFile))
                throw new ArgumentException("dependencyFile passed null.");

            if (string.IsNullOrEmpty(outputFile))
                throw new ArgumentException("outputFile passed null.");

            if (!_file.Exists(dependencyFile) || !_file.Exists(outputFile))
                return false;

            var dependencies = _file.ReadAllLines(dependencyFile);
            if (dependencies.Length == 0)
                return false;

            var dependedOnFiles = TransformFileContents(dependencies);

            var generatedOutputTime = (DateTimeWrap)_file.GetLastWriteTime(outputFile);

            for (int i = 0; i < dependedOnFiles.Length; i++)
            {
                var file = dependedOnFiles[i].Trim();
                // Undoes escaped spaces and strips any trailing line-continuation backslash.
                file = file.Replace("\\ ", " ");
                file = file.Replace("\\//", "\\");

                if (file.EndsWith("\\"))
                    file = file.Substring(0, file.Length - 1).Trim();

                if (string.IsNullOrEmpty(file) || string.IsNullOrWhiteSpace(file))
                    continue;

                // seems like there are files that gets defined into this list which is not part of a project but is referenced in a file which is in the project.
                // as of now, we're going to ignore these and return all source files and expect compilation to deal with it.
                if (!_file.Exists(file))
                    return false;

                var inputTime = (DateTimeWrap)_file.GetLastWriteTime(file);

                if (inputTime.DateTimeInstance > generatedOutputTime.DateTimeInstance)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Drops the first line by default. An empty input cannot reach here, because the caller
        /// returns first.
        /// </summary>
        protected virtual string[] TransformFileContents(string[] fileContents)
        {
            var depends = new List<string>();
            depends.AddRange(fileContents);

            depends.RemoveAt(0);
            return depends.ToArray();
        }

    }
}
