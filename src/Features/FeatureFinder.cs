/*
 * Discovers features on disk by three conventions: files with a given extension in one directory,
 * meta files matching a glob across several directories, or one subfolder per feature under a
 * root. All path parsing, directory listing and glob matching go through the three collaborators
 * stored by the constructor, so the search methods share no other state and can be called in any
 * order. Null or empty arguments throw, while a missing directory simply contributes no features.
 * A static helper then looks a feature up by name in any returned list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SystemInterface.IO;

namespace BelreNor.Features
{
    /// <summary>
    /// Use FeatureFinder to find features based on a defined project structure
    /// </summary>
    /// <example>
    /// var featurefinder = new FeatureFinder(new IOAdapter.Path(), new IOAdapter.Directory(), new FileGlobber());
    /// var features = featurefinder.FindByExtensionConvention(TEST_FEATURES_BASEDIR, "cpp");
    /// </example>
    public class FeatureFinder
    {
        /// <summary>
        /// Held behind interfaces so the file system can be substituted; every search method reads
        /// these and none changes them.
        /// </summary>
        private IPath path;
        private IDirectory dir;
        private IFileGlobber globber;

        public FeatureFinder(IPath path, IDirectory dir, IFileGlobber globber)
        {
            this.path = path;
            this.dir = dir;
            this.globber = globber;
        }

        /// <summary>
        /// optimized for tests that cares about numerous feature meta data files
        /// TEST_FEATURES_BASEDIR\tests\SYSTEM_MODEL_TEST.cpp
        /// TEST_FEATURES_BASEDIR\feat1\feat1.c
        /// </summary>
        public List<Feature> FindByExtensionConvention(string path, string feature_file_extension)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
            if (string.IsNullOrEmpty(feature_file_extension)) throw new ArgumentNullException("feature_file_extension");

            var features = new List<Feature>();
            // Normalizes the extension so "cpp", ".cpp" and "..cpp" all become ".cpp", making the
            // search pattern below "*.cpp".
            feature_file_extension = "." + feature_file_extension.TrimStart(new[] { '.' });
            if (dir.Exists(path))
            {
                var feature_files = dir.GetFiles(path, "*" + feature_file_extension);
                foreach (var feature_file in feature_files)
                {
                    // The name is the file name without its extension, and the file goes into the
                    // third constructor slot with the second left empty.
                    var name = this.path.GetFileNameWithoutExtension(feature_file);
                    features.Add(new Feature(name, string.Empty, feature_file));
                }
            }

            return features;
        }

        /// <summary>
        /// finds files in one or more directories with a specified file naming convention (eg. *.feature.cpp)
        /// file naming: [feature_name].feature.[meta file type]
        /// </summary>
        /// <example>
        /// @(Feature->'%(RootDir)%(Directory)%(Filename).speedscale.%(FileName)%(Extension)')->Distinct())
        /// %(RootDir)%(Directory)   out\_features\CAeroBandAsmbly\src\
        /// %(FileName)              CAeroBandAsmbly
        /// %(Extension}             .cpp
        /// patten:                  out\_features\CAeroBandAsmbly\src\CAeroBandAsmbly.speedscale.cpp
        /// </example>
        public List<Feature> FindByNamingConvention(string[] paths, string naming_convention_hint)
        {
            if (paths == null) throw new ArgumentNullException("paths");
            if (string.IsNullOrEmpty(naming_convention_hint)) throw new ArgumentNullException("naming_convention_hint");

            var features = new List<Feature>();
            // Turns the glob into the text to strip from matches: "*.speedscale.cpp" trims to
            // ".speedscale.cpp", and dropping the extension leaves ".speedscale".
            var filename_pattern = path.GetFileNameWithoutExtension(naming_convention_hint.Trim(new[] { '*' }));
            
            foreach (var path_to_search in paths)
            {
                // Null, empty or missing entries are skipped silently, so one bad path does not
                // stop the rest.
                if (string.IsNullOrEmpty(path_to_search) || !dir.Exists(path_to_search)) continue;

                var meta_files = dir.GetFiles(path_to_search, naming_convention_hint, SearchOption.TopDirectoryOnly);
                
                foreach (var meta_file in meta_files)
                {
                    // For "CAeroBandAsmbly.speedscale.cpp", this gives
                    // "CAeroBandAsmbly.speedscale", then "CAeroBandAsmbly". Replace removes every
                    // occurrence, and a file whose name is only the pattern yields an empty name
                    // and is skipped.
                    var name = path.GetFileNameWithoutExtension(meta_file).Replace(filename_pattern, "").Trim();
                    if (!string.IsNullOrEmpty(name))
                        features.Add(new Feature(name, meta_file));
                }
            }

            return features;
        }

        /// <summary>
        /// features\[featurename]\[feature_name].c 
        /// features\[featurename]\[featurename].speedscale.cpp 
        /// </summary>
        public List<Feature> FindByFolderConvention(string root, string default_meta_file_name, string feature_file_extension)
        {
            if (string.IsNullOrEmpty(root)) throw new ArgumentNullException("root");
            if (string.IsNullOrEmpty(default_meta_file_name)) throw new ArgumentNullException("default_meta_file_name");
            if (string.IsNullOrEmpty(feature_file_extension)) throw new ArgumentNullException("feature_file_extension");

            var features = new List<Feature>();
            if (!dir.Exists(root))
                return features;

            // Same normalization as in the extension search.
            feature_file_extension = "." + feature_file_extension.TrimStart(new[] { '.' });
            var feature_dirs = dir.GetDirectories(root);
            foreach (var feature_dir in feature_dirs)
            {
                if (path.GetFileName(feature_dir).StartsWith("_")) // folders started with a _ are ignored as special cases
                {
                    continue;
                }
                var files = dir.GetFiles(feature_dir);
                // A folder named "feat.v2" gives the name "feat", because its last dot is treated
                // as an extension.
                var name = path.GetFileNameWithoutExtension(feature_dir);
                var meta_file = string.Empty;
                var feature_file = string.Empty;

                // With one file, only an exact, case-sensitive ".c" becomes the meta file, and
                // only the normalized extension becomes the feature file. Any other file leaves
                // both slots empty.
                if (files.Length == 1)
                {
                    var single_file = files[0];
                    var x = path.GetExtension(single_file);
                    if (x == ".c")
                        meta_file = single_file;
                    else if (x == feature_file_extension)
                        feature_file = single_file;
                }
                else if (files.Length > 1)
                {
                    // With several files, exactly one extension match wins. Zero or several
                    // matches fall back to the default meta file name, which also needs exactly
                    // one match.
                    var ext_matches = globber.ResolveFiles(files, "*" + feature_file_extension, feature_dir);
                    if (ext_matches.Length == 1)
                        feature_file = ext_matches[0];
                    else
                    {
                        var name_matches = globber.ResolveFiles(files, default_meta_file_name, feature_dir);
                        if (name_matches.Length == 1)
                            meta_file = name_matches[0];
                    }
                }
                // The feature is added even when both files are empty, including for an empty
                // folder.
                features.Add(new Feature(name, meta_file, feature_file));
            }

            return features;
        }

        /// <summary>
        /// Returns the first feature whose name matches exactly by case-sensitive comparison, or
        /// null for a null list, an empty name or no match.
        /// </summary>
        public static Feature FindFeature(List<Feature> features, string name)
        {
            if (features != null && !string.IsNullOrEmpty(name))
                return features.Find(f => f.Name == name);
            return null;
        }
    }
}
