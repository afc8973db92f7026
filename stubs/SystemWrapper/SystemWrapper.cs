// Stand-in for the SystemWrapper package's DateTimeWrap (no registry serves the package here).
using System;

namespace SystemWrapper
{
    public class DateTimeWrap
    {
        public DateTime DateTimeInstance { get; private set; }

        public DateTimeWrap(DateTime dateTime)
        {
            DateTimeInstance = dateTime;
        }
    }
}
