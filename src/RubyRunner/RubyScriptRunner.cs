/*
 * Runs a ruby script as a child process through an injected IProcess. It polls until the process
 * exits or a millisecond timeout passes. Captured standard output and error are stored in the two
 * public properties. On timeout the process is killed, the output gathered so far is stored, and a
 * RubyScriptRunnerException is thrown.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using SystemInterface.Diagnostics;

namespace BelreNor.RubyRunner
{
	/// <summary>
	/// Ruby script runner.
	/// </summary>
	public class RubyScriptRunner : IRubyScriptRunner
	{
		#region IRubyScripRunner Interface implementation
		public string StandardOutContentsGatheredFromScript { get; private set;}
		
		public string StandardErrorContentsGatheredFromScript { get; private set;}
		#endregion
		
		#region members and accessors
		IProcess _process = null;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RubyScriptRunner"/> class.
		/// </summary>
		/// <param name="processInjected">Process  injected.</param>
		public RubyScriptRunner(IProcess processInjected)
		{
			_process = processInjected;
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// Runs the ruby script.
		/// </summary>
		/// <param name="ScriptName">Script name.</param>
		/// <param name="ScriptArguments">Script arguments.</param>
		public void Run(string ScriptName, string ScriptArguments, int Timeout)
		{
			if(ScriptName == null)
				throw new ArgumentException("ScriptName is null");
			if(Timeout == 0)
					throw new ArgumentException("Timeout is zero");
			if(Timeout < 0)
					throw new ArgumentException("Timeout is less than zero");
						
			SetupRubyProcess(ScriptName, ScriptArguments);
			
			// The helper returns true when Start reports failure, so a true result here means the
			// process did not start.
			if(StartProcessAndCheckIfStarted())
				throw new RubyScriptRunnerException("Ruby Failed To Start");
				
			var StartTimeForProcess = System.DateTime.Now;
			var StartTicksForProcess = StartTimeForProcess.Ticks;
			// Timeout is taken as milliseconds and compared in ticks; for example, 5000 gives 5
			// seconds, which is 50,000,000 ticks of 100 ns.
			var TimeSpanForTimeout = new TimeSpan(0,0,0,0, Timeout);
			var TicksSpanForTimeout = TimeSpanForTimeout.Ticks;
			// Output is read while the script runs, so a script that prints more than the
			// redirected pipe holds does not block before it exits.
			var StandardOutTask = _process.StandardOutput.ReadToEndAsync();
			var StandardErrorTask = _process.StandardError.ReadToEndAsync();
			// Each pass compares the elapsed ticks with the limit; a timeout throws from inside
			// HandleScriptTimeout, which leaves the loop.
			while(!_process.HasExited)
			{
				if(HasProcessTimedOut(StartTicksForProcess, TicksSpanForTimeout))
					HandleScriptTimeout(StandardOutTask, StandardErrorTask);
			}
			
			// Result waits for each read to reach the end of its stream, which happens once the
			// process has exited.
			StandardOutContentsGatheredFromScript = StandardOutTask.Result;
			StandardErrorContentsGatheredFromScript = StandardErrorTask.Result;
		}
		#endregion
		
		#region private methods		
		bool StartProcessAndCheckIfStarted()
		{
			return _process.Start() == false;
		}
		
		static bool HasProcessTimedOut(long startTime, long timeOutTicks)
		{
			return (System.DateTime.Now.Ticks - startTime) > timeOutTicks;
		}
		
		void HandleScriptTimeout(Task<string> StandardOutTask, Task<string> StandardErrorTask)
		{
			_process.Kill();
			
			// After Kill, the reads finish, so output printed before the timeout is still
			// available to the caller after the exception.
			StandardOutContentsGatheredFromScript = StandardOutTask.Result;
			StandardErrorContentsGatheredFromScript = StandardErrorTask.Result;
			
			throw new RubyScriptRunnerException("Script Timed Out");
		}
		
		void SetupRubyProcess(string ScriptName, string ScriptArguments)
		{
			_process.StartInfo.FileName = "ruby";
			// The script path is quoted so that a path containing spaces stays one argument; the
			// arguments are appended unchanged.
			_process.StartInfo.Arguments = "\"" + ScriptName + "\" " + ScriptArguments;
			_process.StartInfo.RedirectStandardOutput = true;
			_process.StartInfo.RedirectStandardError = true;
			_process.StartInfo.CreateNoWindow = true;
			// Redirecting the output streams requires UseShellExecute to be false; without the
			// redirection, StandardOutput and StandardError could not be read.
			_process.StartInfo.UseShellExecute = false;
		}
		#endregion
	}
}
