/*
 * Models a named feature by two optional file paths, a meta file and a feature file, where an
 * empty string means the file is absent. The presence flags, CanBeBuilt and Directory are all
 * derived from those two strings. Equality, hashing and the text form use the name together with
 * both paths.
 */
using System;
using System.IO;

namespace BelreNor.Features
{
    /// <summary>
    /// Source code model for a Direct FeatureConstructor Feature file.
    /// </summary>
    public class Feature
    {
        public string Name { get; set; }
        public string MetaFile { get; set; }
        public string FeatureFile { get; set; }

        public Boolean IsFeatureFilePresent { get { return !string.IsNullOrEmpty(FeatureFile); } }
        public Boolean IsMetaFilePresent { get { return !string.IsNullOrEmpty(MetaFile); } }
        /// <summary>
        /// True when at least one path is non-empty, so a feature made with only a name cannot be
        /// built.
        /// </summary>
        public Boolean CanBeBuilt { get { return IsFeatureFilePresent || IsMetaFilePresent; } }

        public string Directory
        {
            get
            {
                // The feature file's folder wins when both paths are set, and a trailing separator
                // is appended. An empty string comes back when neither path is set.
                if (IsFeatureFilePresent)
                    return Path.GetDirectoryName(FeatureFile) + Path.DirectorySeparatorChar;
                else
                    if (IsMetaFilePresent)
                        return Path.GetDirectoryName(MetaFile) + Path.DirectorySeparatorChar;

                return string.Empty;
            }
        }

        public Feature(string name)
        {
            Name = name;
            // Both paths start as empty strings, not null, so the presence flags report false and
            // ToString prints empty quotes.
            MetaFile = FeatureFile = string.Empty;
        }

        public Feature(string name, string meta_file)
            : this(name)
        {
            this.MetaFile = meta_file;
        }

        public Feature(string name, string meta_file, string feature_file)
            : this(name, meta_file)
        {
            this.FeatureFile = feature_file;
        }

        public override bool Equals(object obj)
        {
            var other_feature = obj as Feature;
            if (other_feature == null)
                return false;

            var equals = Name == other_feature.Name && MetaFile == other_feature.MetaFile && FeatureFile == other_feature.FeatureFile;

            return equals;
        }

        /// <summary>
        /// Combines the same three fields that Equals compares, so equal features hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Name, MetaFile, FeatureFile);
        }

        public override string ToString()
        {
            return this.Name + " (m: '" + MetaFile + "', f: '" + FeatureFile + "')";
        }
    }
}
