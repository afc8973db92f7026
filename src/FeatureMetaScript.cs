using System;
using BelreNor;

namespace BelreNor
{
    /// <summary>
    /// A feature name together with the script lines attached to it.
    /// </summary>
    public class FeatureMetaScript
    {
        /// <summary>
        /// Name of the feature identified in the script.
        /// </summary>
        public string TargetName { get; set; }
        /// <summary>
        /// Script content.
        /// </summary>
        public string[] Content { get; set; }

        /// <summary>
        /// Initializes a new instance of type <see cref="FeatureMetaScript"/>.
        /// </summary>
        /// <param name="name">Name of the feature to be associated with this script.</param>
        /// <param name="content">Content to be associated with this script.</param>
        public FeatureMetaScript(string name, string[] content)
        {
            TargetName = name;
            // A null content becomes an empty array, so Equals and ToString can always read
            // Content.
            Content = content ?? new string[0];
        }

        /// <summary>
        /// Determines whether this feature meta script instance is equal to the provided meta script instance.
        /// </summary>
        /// <param name="obj">Object to be compared with.</param>
        /// <returns>If both instances are equal then true. false otherwise.</returns>
        public override bool Equals(object obj)
        {
            var fMetaScript = obj as FeatureMetaScript;
            if (fMetaScript == null)
                return false;

            if (fMetaScript.TargetName != TargetName)
                return false;

            if (fMetaScript.Content.Length != Content.Length)
                return false;

            for (int i = 0; i < fMetaScript.Content.Length; i++)
                if (fMetaScript.Content[i] != Content[i])
                    return false;

            return true;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(TargetName);
        }

        public override string ToString()
        {
            string contents = string.Empty;
            foreach (var item in Content)
                contents += item + Environment.NewLine;

            return string.Format("{0}: {1}", TargetName, contents);
        }
    }

}
