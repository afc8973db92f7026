using System.Collections.Generic;
using System.Linq;


using SystemInterface.IO;

namespace BelreNor.Transformers
{
	/// <summary>
	/// Pulls file paths out of the first line of a dependency file written by xC8.
	/// </summary>
	public class xC8DependencyWalker : DependencyWalkerBase {

		#region ctors
		public xC8DependencyWalker(IFile file) : base(file) {
		}
		#endregion

		/// <summary>
		/// Transforms the file contents so that the file contents are easier to work with outside of this class.
		/// </summary>
		/// <param name="fileContents">File contents passed in from xC8</param>
		/// <returns>Transformed file contents</returns>
		protected override string[] TransformFileContents(string[] fileContents) 
		{
			List<string> files = new List<string>();
			
			// Only the first line is read. An empty array throws here.
			string line = fileContents[0];
			// If ".p1:" is missing, IndexOf returns -1 and adding 4 starts the substring at index
			// 3.
			int indexOfAfterColonForDirectoryIndentification = line.IndexOf(".p1:");
			indexOfAfterColonForDirectoryIndentification += 4;
			line = line.Substring(indexOfAfterColonForDirectoryIndentification).Trim();

			// Splitting on ':' breaks up drive-letter paths. Each segment ends with the drive
			// letter of the next path. For "a C:\x.h D:\y.h", the segments are "a C", "\x.h D" and
			// "\y.h".
			string [] lineSegments = line.Split(':');
			if(lineSegments.Length > 1) 
			{
				// Takes the drive letter for the first path from the end of the segment before it.
				char driveLetter = lineSegments[0].Last();
				for(int i = 1; i < lineSegments.Length; i++) {
					
					string fileName;
					// The last segment has no following drive letter, so it is used whole.
					if(i == lineSegments.Length-1) 
					{
						fileName = driveLetter.ToString() + ":" + lineSegments[i];
						fileName = fileName.Trim();
					}
					else 
					{
						// Drops the trailing drive letter, which belongs to the next path. Any
						// space before it is removed by the Trim.
						fileName = driveLetter.ToString() + ":" + lineSegments[i].Substring(0, lineSegments[i].Length-1);
						fileName = fileName.Trim();
					}
					
						files.Add(fileName);

					// Carries this segment's last character over as the drive letter of the next
					// path.
					driveLetter = lineSegments[i].Last();
				}
			}

			return files.ToArray();
		}
		
	}
}
