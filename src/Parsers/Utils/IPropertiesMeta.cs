namespace BelreNor.Parsers.Utils
{
    /// <summary>
    /// Marks getter and setter detection results.
    /// </summary>
    public interface IPropertiesMeta
    {
    }
}
