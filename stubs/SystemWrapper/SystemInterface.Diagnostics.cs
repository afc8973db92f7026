// Stand-in for the SystemWrapper package's SystemInterface.Diagnostics.IProcess (no registry
// serves the package here): only the members this project calls.
using System.Diagnostics;
using System.IO;

namespace SystemInterface.Diagnostics
{
    public interface IProcess
    {
        ProcessStartInfo StartInfo { get; }
        bool Start();
        bool HasExited { get; }
        void Kill();
        StreamReader StandardOutput { get; }
        StreamReader StandardError { get; }
    }
}
