/*
 * Plain exception type with a parameterless constructor and one that takes a message.
 */
using System;

namespace BelreNor
{
    public class MetaDataException : Exception
    {
        public MetaDataException ()
        {
        }

        public MetaDataException (string message)
            : base(message)
        {

        }
    }
}
