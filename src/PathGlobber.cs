/*
 * Expands a list of folder entries, relative to a root, into folder paths. Entries are handled in
 * order. Plain entries are combined with the root. Entries with '*' are split into a fixed prefix
 * and a wildcard tail, and the tail is resolved through the injected directory listing. Entries
 * starting with '-' remove the paths they resolve to from those collected so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SystemInterface.IO;

namespace BelreNor
{
    public class PathGlobber
    {
        IDirectory _dir;

        public PathGlobber(IDirectory directory)
        {
            _dir = directory;
        }

        public string[] ResolvePaths(string[] paths, string root)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");

            if (root == null)
                throw new ArgumentNullException("root");

            var return_list = new List<string>();
            for (int i = 0; i < paths.Length; i++)
            {
                var currentPaths = new List<string>();
                string command = paths[i].Trim();
                bool toBeRemoved = command.StartsWith("-");

                // Every leading and trailing '-' is stripped, so "--x" and "-x" both become "x". A
                // '\' or '/' stands for this machine's folder separator.
                string path = command = command.Trim(new char[] { '-' }).Replace('\\', Path.DirectorySeparatorChar);

                if (path.Contains("*"))
                {
                    var parts = path.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                    path = string.Empty;
                    string str_has_glob = string.Empty;
                    bool dirHasGlob = false;
                    int globLevel = 0;
                    for (int x = 0; x < parts.Length; x++)
                    {
                        string test = parts[x].Trim();
                        // Once one part holds a star, that part and every later part go to the
                        // wildcard tail. For example, "src\a*\b" has prefix "src" and tail "a*\b"
                        // with level 2.
                        if (test.Contains("*") | dirHasGlob)
                        {
                            str_has_glob += test + "\\";
                            dirHasGlob = true;
                            globLevel++;
                        }
                        else
                            path += test + Path.DirectorySeparatorChar;
                    }

                    path = Path.Combine(root, path).Trim(new char[] { '\\' }).TrimEnd(Path.DirectorySeparatorChar);

                    // The prefix folder itself is always included alongside the matches.
                    currentPaths.Add(path);
                    if (globLevel > 0)
                    {
                        // The level counts wildcard parts, so "a\*\*\*", which has three, is
                        // rejected.
                        if (globLevel > 2)
                            throw new ArgumentException("Only two levels of globbing is supported.");

                        str_has_glob = str_has_glob.Trim(new char[] { '\\' });
                        // A tail of "*" lists the immediate subfolders and "*\*" lists every
                        // nested folder. Other tails filter a listing that is one level deep for
                        // one wildcard part and covers all depths otherwise.
                        if (str_has_glob == "*")
                            currentPaths.AddRange(_dir.GetDirectories(path, "*", SearchOption.TopDirectoryOnly));
                        else if (str_has_glob == "*\\*")
                            currentPaths.AddRange(_dir.GetDirectories(path, "*", SearchOption.AllDirectories));
                        else
                        {
                            var branch = globLevel == 1 ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories;
                            var dirs = _dir.GetDirectories(path, "*", branch);
                            bool startsWith = str_has_glob.StartsWith("*");
                            bool endsWith = str_has_glob.EndsWith("*");
                            bool bothSides = endsWith & startsWith;
                            var trim = str_has_glob.Trim(new char[] { '*', '\\' });
                            // Stars on both sides test the folder name for containment, a trailing
                            // star alone tests the start of the name, and a leading star alone
                            // tests the end of the full path. For example, "a*" keeps the
                            // subfolders whose names begin with "a", ignoring case.
                            foreach (var dir in dirs)
                                if (bothSides && Path.GetFileName(dir).ToLower().Contains(trim.ToLower()))
                                    currentPaths.Add(dir);
                                else if (startsWith && dir.ToLower().EndsWith(trim.ToLower()))
                                    currentPaths.Add(dir);
                                else if (endsWith && Path.GetFileName(dir).ToLower().StartsWith(trim.ToLower()))
                                    currentPaths.Add(dir);
                        }
                    }
                }
                else
                    currentPaths.Add(Path.Combine(root, path));

                // Removal matches exact strings and only affects paths added by earlier entries. A
                // '-' entry must therefore come after the entry that added the same path.
                if (toBeRemoved)
                {
                    for (int x = 0; x < currentPaths.Count; x++)
                        return_list.Remove(currentPaths[x]);
                }
                else
                    return_list.AddRange(currentPaths);
            }

            return return_list.ToArray();
        }

        public bool ContainsGlob(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            path = path.Trim();

            return path.Contains("*") || path.StartsWith("-");
        }

    }
}
