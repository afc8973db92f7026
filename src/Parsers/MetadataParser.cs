/*
 * Finds, for one file name, the option text in a list of "#name --options" strings, matching
 * case-insensitively and returning the first hit or "".
 */
namespace BelreNor.Parsers
{
	#region MetadataParser Class

	public class MetadataParser
	{
		public static string ParseFromString( string fileName, string[] metaDataList )
		{
			if( fileName == null )
				throw new System.ArgumentException( "fileName passed null." );

			foreach( string md in metaDataList )
			{
				string found_md = getMetadataContentForFile( md, fileName.ToLower().Trim() );
				if( string.IsNullOrEmpty( found_md ) == false )
					return found_md;
			}

			return string.Empty;
		}

		/// <summary>
		/// "--" must sit at index 2 or later, else FormatException; "#a.h --x" yields name "a.h"
		/// and returns "--x".
		/// </summary>
		private static string getMetadataContentForFile( string metaData, string fileName )
		{
			int startIndex = metaData.IndexOf( "--" );

			if( startIndex < 2 )
				throw new System.FormatException( "Mock config MetaData does not adheres to expected format." );

			string file = metaData.Substring( 1, startIndex - 2 ).ToLower();
			string returnValue = string.Empty;

			if( file == fileName )
				returnValue = metaData.Substring( startIndex, metaData.Length - startIndex );

			return returnValue;
		}
	}
	#endregion MetadataParser Class
}
