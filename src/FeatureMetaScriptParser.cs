using System;
using System.Collections.Generic;
using System.Linq;
using BelreNor.Utils;

namespace BelreNor
{
    /// <summary>
    /// Parses the meta scripts associated with features in the source code.
    /// 
    /// Scripts must look like:
    /// !=->
    ///     FEATURE_NAME
    ///     ACTIONS
    /// <-=!
    /// </summary>
    public class FeatureMetaScriptParser
    {
        IMetaScriptParser _parser;

        public const string StartToken = "!=->";

        public const string EndToken = "<-=!";

        public FeatureMetaScriptParser(IMetaScriptParser parser)
        {
            _parser = parser;
        }

        /// <summary>
        /// Identifies meta scripts in associating to features.
        /// </summary>
        /// <param name="source_code">.c file containing the scripts</param>
        /// <returns>List of all script associations found in the provided source code.</returns>
        public List<FeatureMetaScript> ParseMetaScripts(string source_code)
        {
            if (source_code == null)
                throw new ArgumentNullException("source_code");

            var raw_scripts = _parser.FindScriptBlocks(source_code, StartToken, EndToken);
            var found_scripts = new List<FeatureMetaScript>();
            foreach (var raw_script in raw_scripts)
            {
                var lines = raw_script.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length == 0)
                    continue;

                // Empty lines are dropped, so the first line left is the feature name and the
                // trimmed remaining lines are its content.
                var target_feature_name = lines[0].Trim();
                lines = lines.Skip(1).ToArray();

                for (int i = 0; i < lines.Length; i++)
                    lines[i] = lines[i].Trim();

                found_scripts.Add(new FeatureMetaScript(target_feature_name, lines));
            }

            return found_scripts;
        }

        /// <summary>
        /// Scans through the list to find meta scripts associated to same feature name and merges the scripts into one.
        /// Note that all meta scripts must appear in the same file to be merged. 
        /// </summary>
        /// <param name="found_scripts">List of script blocks parsed using <code>ParseMetaScripts</code> function.</param>
        /// <returns>Merged feature meta scripts/</returns>
        public List<FeatureMetaScript> MergeCommonTasks(List<FeatureMetaScript> found_scripts)
        {
            var merged_scripts = new List<FeatureMetaScript>();
            for (int i = 0; i < found_scripts.Count; i++)
            {
                var current_script = found_scripts[i];
                // The scripts merged so far are searched for an earlier one of the same name, and
                // the name comparison here ignores case.
                var matching_script = FindMatch(current_script.TargetName, merged_scripts, 0);
                if (matching_script != null)
                {
                    var list = new List<string>();
                    list.AddRange(matching_script.Content);
                    list.AddRange(current_script.Content);

                    // The combined script takes the earlier one's place, so its lines stay in
                    // source order.
                    merged_scripts[merged_scripts.IndexOf(matching_script)] = new FeatureMetaScript(matching_script.TargetName, list.ToArray());
                }
                else
                    merged_scripts.Add(current_script);
            }

            return merged_scripts;
        }


        private FeatureMetaScript FindMatch(string target_name, List<FeatureMetaScript> list, int offset)
        {
            target_name = target_name.ToLower();
            for (; offset < list.Count; offset++)
            {
                var script = list[offset];
                if (script.TargetName.ToLower() == target_name)
                    return script;
            }
            return null;
        }
    }
}
