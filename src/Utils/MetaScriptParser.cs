using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Utils
{
    public class MetaScriptParser : IMetaScriptParser
    {
        /// <summary>
        /// Identifies all script blocks present in the provided content.
        /// </summary>
        /// <param name="content">Content that is to be analyzed.</param>
        /// <param name="startToken">Start token for a script. For example, <code>!=-></code></param>
        /// <param name="endToken">End token for the script. For example <code><-=!</code></param>
        /// <returns>List of all scripts contents.</returns>
        public string[] FindScriptBlocks(string content, string startToken, string endToken)
        {
            // This is the full start-token length, and content begins right after the token.
            int length_of_token_excluding_the_last_char = startToken.Length;

            var scriptsFound = new List<string>();

            int idx_prev_block_start = 0;
            string found_content;
            int idx_prev_block_end;
            while ((idx_prev_block_start = content.IndexOf(startToken, idx_prev_block_start)) > -1)
            {
                found_content = string.Empty;

                idx_prev_block_end = content.IndexOf(endToken, idx_prev_block_start);
                if (idx_prev_block_end < 0)
                    break;

                if (idx_prev_block_start > -1)
                    found_content = content.Substring(idx_prev_block_start + length_of_token_excluding_the_last_char,
                        idx_prev_block_end - idx_prev_block_start - length_of_token_excluding_the_last_char);

                scriptsFound.Add(found_content);
                // The next search starts at the end token, which the start token does not match,
                // so the loop always advances.
                idx_prev_block_start = idx_prev_block_end;
            }

            return scriptsFound.ToArray();
        }
    }
}
