/*
 * Exception the option parser throws for malformed input, such as an option with '=' but no value
 * after it.
 */
using System;

namespace BelreNor.Parsers
{
    /// <summary>
    /// OptionParser exception.
    /// </summary>
    public class ParserException : Exception
    {
        public ParserException(string message)
            : base(message)
        { }
    }
}
