/*
 * Builds a command line and runs a generator script through the injected script runner. Each
 * setting is passed as "-setting", followed by the quoted input and output file names and then any
 * quoted extra files. For example, the setting "opt" with "t.c" and "r.c" gives -opt "t.c" "r.c".
 * Any text on the script's standard output or standard error counts as failure and is raised as
 * ArtifactGenerationException, with standard output checked first.
 */
using System;
using BelreNor.RubyRunner;

namespace BelreNor
{
    public class UnityRunnerGenerator
    {
        IRubyScriptRunner _runner;

        public UnityRunnerGenerator(IRubyScriptRunner InjectedRunnerDependency)
        {
            _runner = InjectedRunnerDependency;
        }

        public void GenerateRunner(string FileName, string ToolPath, string GeneratedFileName,
                    string[] configurationSettings)
        {
            // The short overload passes no extra files.
            GenerateRunner(FileName, ToolPath, GeneratedFileName, configurationSettings, new string[]{});
        }

        public void GenerateRunner(string FileName, string ToolPath, string GeneratedFileName, 
            string[] configurationSettings, string[] included_files)
        {
            if (FileName == null)
                throw new ArgumentException("FileName passed null");
            if (ToolPath == null)
                throw new ArgumentException("ToolPath passed null");
            if (configurationSettings == null)
                throw new ArgumentException("configurationSettings passed null");

            string configurationParamList = String.Empty;

            foreach (var configuration in configurationSettings)
                configurationParamList += "-" + configuration + " ";

            configurationParamList = configurationParamList + "\"" + FileName + "\" \"" + GeneratedFileName + "\" ";
            // A null list of extra files is allowed and treated as none.
            if (included_files != null)
            {
                foreach (var file in included_files)
                    configurationParamList = configurationParamList + "\"" + file + "\" ";
            }

            // Trim removes the trailing space left by the last appended item.
            configurationParamList = configurationParamList.Trim();

            _runner.Run(ToolPath, configurationParamList, 3000);

            if (!string.IsNullOrEmpty(_runner.StandardOutContentsGatheredFromScript))
                throw new ArtifactGenerationException(_runner.StandardOutContentsGatheredFromScript);

            if (!string.IsNullOrEmpty(_runner.StandardErrorContentsGatheredFromScript))
                throw new ArtifactGenerationException(_runner.StandardErrorContentsGatheredFromScript);
        }
    }
}
