/*
 * Declares a search of content for blocks set off by a start token and an end token.
 */
namespace BelreNor.Utils
{
    public interface IMetaScriptParser
    {
        string[] FindScriptBlocks(string content, string startToken, string endToken);
    }
}
