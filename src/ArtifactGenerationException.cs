/*
 * Exception that carries only a message, raised when a generation step reports output on its
 * streams.
 */
using System;

namespace BelreNor
{
    public class ArtifactGenerationException : Exception
    {
        public ArtifactGenerationException(string message)
            : base(message)
        {
        }
    }
}
