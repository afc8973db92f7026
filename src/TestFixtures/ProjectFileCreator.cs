namespace BelreNor.TestFixtures
{
	using System.Collections.Generic;
	using System;
	using SystemInterface.IO;

	/// <summary>
	/// Writes a ProjectInfo as XML-like lines to a file through the injected IFile.
	/// </summary>
	public class ProjectFileCreator
	{
		#region vars
		IFile _file = null;
		#endregion

		#region public methods
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectFileCreator"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		public ProjectFileCreator(IFile file)
		{
			_file = file;
		}
		
		/// <summary>
		/// Creates a project file.
		/// </summary>
		/// <param name="filename">Filename.</param>
		/// <param name="projectInfo">Project info.</param>
		public void CreateProjectFile(string fileName, ProjectInfo projectInfo)
		{
			// A null or empty file name throws an ArgumentException, not an ArgumentNullException.
			if(string.IsNullOrEmpty(fileName)) throw new ArgumentException("fileName passed null.");
			if(projectInfo == null) throw new ArgumentException("projectInfo passed null.");

			//list to hold the project file
			List<string> projectFileContents = new List<string>();

			//add header to the list
			CreateHeader(projectFileContents);

			//declare the project properties
			AppendProjectProperties(projectInfo, projectFileContents);

			//declare the variants in the project
			AppendVariants(projectInfo, projectFileContents);

			//add the footer to the list
			CreateFooter(projectFileContents);

			//write the list out to disk
			_file.WriteAllLines(fileName, projectFileContents.ToArray());
		}		
		#endregion

		#region private methods

		/// <summary>
		/// Closes the root element that CreateHeader opened. The two must stay paired.
		/// </summary>
		static void CreateFooter(List<string> fileContents)
		{
			fileContents.Add("</ProjectInfo>");
		}
		
		/// <summary>
		/// Opens the root element. It must be written before any properties or variants.
		/// </summary>
		static void CreateHeader(List<string> fileContents)
		{
			fileContents.Add("<ProjectInfo>");
		}
		
		/// <summary>
		/// Values are joined into the markup as they are, with no escaping. A name containing
		/// '&lt;' or '&amp;' produces malformed XML.
		/// </summary>
		static void AppendProjectProperties(ProjectInfo projectInfo, List<string> fileContents) 
		{
			//project name
			fileContents.Add("  <Name>" + projectInfo.Name + "</Name>");
			
			//project paths
			if(projectInfo.PossibleToolPaths != null)
			{
				// The whole PossibleToolPaths element is left out when the array is null. An empty
				// array writes an empty element.
				fileContents.Add("  <PossibleToolPaths>");
				foreach(string path in projectInfo.PossibleToolPaths)
					fileContents.Add("    <string>" + path + "</string>");
				fileContents.Add("  </PossibleToolPaths>");
			}

			//project platforms
			if(projectInfo.Platforms != null)
			{
				// Platforms follow the same rule: omitted when null, written empty when empty.
				fileContents.Add("  <Platforms>");
				foreach(string platform in projectInfo.Platforms)
					fileContents.Add("    <string>" + platform + "</string>");
				fileContents.Add("  </Platforms>");
			}
		}
		
		/// <summary>
		/// Each variant is checked before it is written. A failure throws partway through the list,
		/// but nothing reaches disk because the write happens last.
		/// </summary>
		static void AppendVariants(ProjectInfo projectInfo, List<string> fileContents)
		{
			if(projectInfo.Variants != null)
			{
				//variants header
				fileContents.Add("  <Variants>");

				//iterate through all the variants informing them of their properties
				foreach(VariantInfo variant in projectInfo.Variants)
				{
					// The IsNullOrEmpty check is covered by IsNullOrWhiteSpace. Together they
					// reject null, empty and blank paths.
					if(string.IsNullOrEmpty(variant.TestsRootPath) || string.IsNullOrWhiteSpace(variant.TestsRootPath)) throw new ArgumentException("TestsRootPath for '" + variant.Name + "' not provided.");
					// CPUMake is only required when a CPU is given.
					if(!string.IsNullOrEmpty(variant.CPU)) if(string.IsNullOrEmpty(variant.CPUMake) || string.IsNullOrWhiteSpace(variant.CPUMake)) throw new ArgumentException("CPUMake for '" + variant.Name + "' not provided.");

					AppendVariantProperties(fileContents, variant);
				}

				//variant footer
				fileContents.Add("  </Variants>");
			}
		}
		/// <summary>
		/// Writes one VariantInfo element. The order of its child elements is fixed here.
		/// </summary>
		static void AppendVariantProperties(List<string> fileContents, VariantInfo variant)
		{
			//header for variant
			fileContents.Add("    <VariantInfo>");

			//variant name
			fileContents.Add("      <Name>" + variant.Name + "</Name>");
			// TestsRootPath is prefixed with the $(ProjectFileRoot) placeholder, so the stored
			// path should be relative to it.
			fileContents.Add("      <TestsRootPath>$(ProjectFileRoot)" + variant.TestsRootPath + "</TestsRootPath>");

			//variant binary
			fileContents.Add("      <CPU>" + variant.CPU + "</CPU>");
			// CPU and CPUMake are always written, even when empty.
			fileContents.Add("      <CPUMake>" + variant.CPUMake + "</CPUMake>");
			
			// A frequency of 0 means none was set, and the element is left out.
			if(variant.Frequency != 0)
				fileContents.Add("      <Frequency>" + variant.Frequency + "</Frequency>");
				
			// Both timeouts are always written, including 0.
			fileContents.Add("      <GhostTimeoutPeriod>" + variant.GhostTimeoutPeriod + "</GhostTimeoutPeriod>");
			fileContents.Add("      <SimulatorTimeoutPeriod>" + variant.SimulatorTimeoutPeriod + "</SimulatorTimeoutPeriod>");
			
			//footer for variant
			fileContents.Add("    </VariantInfo>");
		}
		#endregion
	}

	#region ProjectInfo, VariantInfo
	/// <summary>
	/// Description of a test project that ProjectFileCreator turns into a project file.
	/// </summary>
	public class ProjectInfo
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Paths that tools could possibly inhabit on the system
		/// </summary>
		/// <value>The possible tool paths.</value>
		public string[] PossibleToolPaths { get; set; }

		/// <summary>
		/// Platforms that the product under test has been ported to, and are present in the test project - e.g. [ x86.win32, ARM.evb ]
		/// </summary>
		/// <value>The platforms.</value>
		public string[] Platforms { get; set; }

		/// <summary>
		/// Gets or sets the variants.
		/// </summary>
		/// <value>The variants.</value>
		public VariantInfo[] Variants { get; set; }
	}
	
	/// <summary>
	/// Variant info.
	/// </summary>
	public class VariantInfo
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets the tests root path.
		/// </summary>
		/// <value>The tests root path.</value>
		public string TestsRootPath { get; set; }
		
		/// <summary>
		/// Gets or sets the CPU for use with the CPUMake Property.
		/// </summary>
		/// <value>The CPU.</value>
		public string CPU { get; set; }
		
		/// <summary>
		/// Gets or sets the CP umake.
		/// </summary>
		/// <value>The CP umake.</value>
		public string CPUMake { get; set; }

		/// <summary>
		/// Frequency of the target PIC in kHz.
		/// </summary>
		public int Frequency { get; set; }
		
		/// <summary>
		/// Gets or sets the ghost timeout period.
		/// </summary>
		/// <value>The ghost timeout period.</value>
		public int GhostTimeoutPeriod { get; set; }

		/// <summary>
		/// Gets or sets the timeout in seconds the variant test executable is permitted to use for execution in the simulator.
		/// </summary>
		/// <value>The simulator timeout period.</value> 
		public int SimulatorTimeoutPeriod { get; set; }
	}
	#endregion
}
