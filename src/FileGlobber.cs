/*
 * Filters a list of file paths by a simple wildcard pattern under a root folder. Matching ignores
 * case, because the root, the pattern and each path are lowered. Paths outside the root are
 * skipped, the root is cut out, and extensions are dropped from both pattern and path before they
 * are compared. The pattern is split on '*' into fragments. A single fragment is tested with
 * contains, ends-with or starts-with according to where the stars were. Several fragments must
 * occur in order, anchored at any end without a star. Matching entries are returned as originally
 * given, in input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BelreNor
{
    public class FileGlobber : IFileGlobber
    {

        public string[] ResolveFiles(string[] files, string glob, string root)
        {
            if (files == null)
                throw new ArgumentNullException("files");

            if (glob == null)
                throw new ArgumentNullException("glob");

            if (root == null)
                throw new ArgumentNullException("root");

            var return_list = new List<string>();

            root = root.ToLower().Trim();
            glob = glob.ToLower().Trim().Replace('\\', Path.DirectorySeparatorChar);
            string original_glob = glob;

            bool startGlob = false;
            bool endGlob = false;
            if (glob.StartsWith("*"))
            {
                glob = glob.Substring(1);
                startGlob = true;
            }

            if (glob.EndsWith("*"))
            {
                glob = glob.Substring(0, glob.Length - 1);
                endGlob = true;
            }

            // This is also true when neither end has a star, so a plain pattern such as "main"
            // matches any path that contains "main".
            bool bothGlobs = endGlob == startGlob;
            string extension_only = string.Empty;
            if (!string.IsNullOrEmpty(glob.Trim()))
            {
                // A pattern that is only an extension, such as "*.cpp", would be left empty, so
                // it matches the files of that extension instead.
                if (Path.GetFileNameWithoutExtension(glob) == string.Empty)
                    extension_only = Path.GetExtension(glob);
                // The extension is removed from the pattern so that it lines up with file paths,
                // which are stripped the same way below. For example "src\*.c" becomes "src\*". A
                // '\' in the pattern stands for this machine's folder separator.
                glob = Path.GetDirectoryName(glob) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(glob);
                glob = glob.Trim(new char[] { Path.DirectorySeparatorChar, ' ' });
            }

            string[] globs_in_glob = glob.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
            // Used both as the start anchor and as the whole fragment in the single-fragment case.
            // It is empty when the pattern had no text, and an empty fragment matches every path.
            string startsWithPattern = globs_in_glob.Length > 0 ? globs_in_glob[0] : string.Empty;

            foreach (string file in files)
            {
                bool match_found = true;

                string trim_files = file.Trim(new char[] { ' ', '\\' }).ToLower();
                if (!trim_files.StartsWith(root))
                    continue;

                if (extension_only != string.Empty && Path.GetExtension(trim_files) != extension_only)
                    continue;

                // The root is removed wherever it occurs in the path, and any doubled backslashes
                // left behind are collapsed.
                if (root != string.Empty)
                    trim_files = trim_files.Replace(root, "").Replace("\\\\", "\\");

                trim_files = Path.GetDirectoryName(trim_files) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(trim_files);
                trim_files = trim_files.Trim(new char[] { Path.DirectorySeparatorChar }).ToLower();

                // Several fragments must appear in order. Each search starts after the previous hit,
                // so for "a*b" the "b" must follow the "a".
                if (globs_in_glob.Length > 1)
                {
                    int lastidx = -1;
                    int idx = 0;
                    for (int x = 0; x < globs_in_glob.Length && match_found; x++)
                    {
                        // A fragment that is only a folder separator, as produced by "*\*", is not
                        // searched for.
                        if (globs_in_glob[x] == Path.DirectorySeparatorChar.ToString())
                            continue;

                        idx = trim_files.IndexOf(globs_in_glob[x], lastidx < 0 ? 0 : lastidx);
                        if (idx < lastidx ||
                            idx == -1)
                            match_found = false;

                        lastidx = idx + globs_in_glob[x].Length;
                    }
                    if (!match_found)
                        continue;

                    // Without a leading star the first fragment must begin the path, and without a
                    // trailing star the last fragment must end it. Both hold in the "src*util"
                    // example.
                    if (!original_glob.StartsWith("*") &&  
                        !trim_files.StartsWith(startsWithPattern))
                        continue;

                    if (!original_glob.EndsWith("*") && 
                        !trim_files.EndsWith(globs_in_glob[globs_in_glob.Length - 1]))
                        continue;

                    return_list.Add(file);
                }
                else
                {
                    if (bothGlobs && trim_files.Contains(startsWithPattern))
                        return_list.Add(file);
                    else if (startGlob && trim_files.EndsWith(startsWithPattern))
                        return_list.Add(file);
                    else if (endGlob && trim_files.StartsWith(startsWithPattern))
                        return_list.Add(file);
                }

            }

            return return_list.ToArray();

        }

    }
}
