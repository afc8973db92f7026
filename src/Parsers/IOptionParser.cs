namespace BelreNor.Parsers
{
    /// <summary>
    /// Reads the "--key=value;" options of a line.
    /// </summary>
    public interface IOptionParser
    {
        Option[] ParseOptions(string line);
    }
}
