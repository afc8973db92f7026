// Stand-in for the SystemWrapper package's SystemWrapper.Diagnostics.ProcessWrap (no registry
// serves the package here). Each Start runs a new System.Diagnostics.Process from StartInfo, so
// one wrapper can run again; a program that cannot be started gives false.
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using SystemInterface.Diagnostics;

namespace SystemWrapper.Diagnostics
{
    public class ProcessWrap : IProcess
    {
        private Process _process;

        public ProcessStartInfo StartInfo { get; private set; }

        public ProcessWrap()
        {
            StartInfo = new ProcessStartInfo();
        }

        public bool Start()
        {
            _process = new Process { StartInfo = StartInfo };
            try { return _process.Start(); }
            catch (Win32Exception) { return false; }
        }

        public bool HasExited { get { return _process.HasExited; } }
        public void Kill() { _process.Kill(); }
        public StreamReader StandardOutput { get { return _process.StandardOutput; } }
        public StreamReader StandardError { get { return _process.StandardError; } }
    }
}
