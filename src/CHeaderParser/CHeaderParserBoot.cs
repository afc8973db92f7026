/*
 * Command-line entry that turns one C header into a YAML summary file. Bootloader wraps the run so
 * that any failure prints its message and sets exit code 1. CHeaderParserBoot reads the switches
 * and checks that "file" and "output" are present. It resolves the input either as given or by
 * searching the ';'-separated "paths" list. It regenerates the output only when the output is
 * missing or older than the input.
 */
using System;
using System.Collections.Generic;
using BelreNor;
using System.IO;
using BelreNor.Parsers;
using BelreNor.Parsers.Utils;

namespace CHeaderParser
{
    /// <summary>
    /// Running as CHeaderParser.exe
    /// </summary>
    public class Bootloader
    {
      public static void Main(string[]  args)
      {
            try
            {
                new CHeaderParserBoot().Run(args);
            }
            catch (Exception er)
            {
                // Only the message is printed, not the stack trace, and exit code 1 tells the
                // calling process the run failed.
                Console.WriteLine(er.Message);
                Environment.ExitCode = 1;
            }
      }
    }

    /// <summary>
    /// Main application class. Bootloader is required to call this main application class. 
    /// Don't put any console attributes to this class. It have to be kept clean and Reusable.
    /// </summary>
    public class CHeaderParserBoot
    {
        public void Run(string[] args)
        {
            // Switch keys are lowercased; the values are kept as typed, so "--file=Foo.H" is
            // looked up as "Foo.H".
            Dictionary<string, string> switches = new Switches().DiscoverSwitches(args, false);
            // This must run before the lookups below, which index "file" and "output" directly and
            // would otherwise throw KeyNotFoundException.
            sanity_check(switches);

            string paths = string.Empty;
            if (switches.ContainsKey("paths"))
                paths = switches["paths"];

            string file = switches["file"];
            string output = switches["output"];

            file = find_input_file_path(file, paths);

            if (is_output_outdated(file, output))
            {
                string contents = File.ReadAllText(file);

                var header = new LogicalCFileParser(new CFileParser(new OptionParser()), new CParserUtils()).ParseHeaderFileContents(contents);
                string[] yaml_file_contents = new Utils().HeaderToYAML(header);
                File.WriteAllLines(output, yaml_file_contents);
            }
        }

        private static bool is_output_outdated(string input_file, string output_file) 
        {
            if (!File.Exists(output_file))
                return true;

            // Equal timestamps count as up to date, so an unchanged header is not parsed again.
            return File.GetLastWriteTime(input_file) > File.GetLastWriteTime(output_file);
        }

        private static string find_input_file_path(string file, string paths)
        {
            if (!File.Exists(file))
                return search_file_in_paths(paths, file);

            return file;
        }
        private static string search_file_in_paths(string paths_combined, string filename)
        {
            // Empty segments are dropped, so "a;;b;" searches a and then b. The first folder
            // holding the file wins, in list order.
            string[] paths = paths_combined.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            string found_file_path = string.Empty;
            foreach (string path in paths)
            {
                string path_with_file = Path.Combine(path, filename);

                if (File.Exists(path_with_file))
                {
                    found_file_path = path_with_file;
                    break;
                }
            }

            // A list that is empty or holds only separators reaches this point with nothing found
            // and also throws.
            if (string.IsNullOrEmpty(found_file_path))
                throw new ArgumentException("Input file could not be found in provided paths.");

            return found_file_path;
        }

        private static void sanity_check(Dictionary<string, string> switches)
        {
            if (!switches.ContainsKey("file"))
                throw new ArgumentException("No input file provided.");

            if (!switches.ContainsKey("output"))
                throw new ArgumentException("No output file provided.");

            // The search-path requirement applies only when the file is not found as given, and an
            // empty "paths" value counts as missing.
            if(!File.Exists(switches["file"]) && (!switches.ContainsKey("paths") || switches["paths"] == string.Empty ))
                throw new ArgumentException("No search paths provided.");
        }
    }
}
