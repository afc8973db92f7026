/*
 * Turns one header's source text into a LogicalCHeader model.
 */
namespace BelreNor.Parsers.Utils
{
    public interface ILogicalCFileParser
    {
        LogicalCHeader ParseHeaderFileContents(string source_code);
    }
}
