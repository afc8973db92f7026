/*
 * Declares the C parsing calls as an interface. Most members take a whole source text and return
 * typed records such as Typedef, Variable, MacroConstant or function prototypes. The others return
 * a list of file names, or the source text with one kind of comment taken out.
 */
namespace BelreNor.Parsers
{
	/// <summary>
	/// The C text parsing that SourceLinkFinder, LogicalCFileParser and ExpectationsParser use.
	/// </summary>
	public interface ICFileParser
	{
		string[] GetIncludedFileList(string source_code);
		string[] FilterHeaderFiles(string[] fileList);
		Typedef[] ParseTypedefs(string source_code);
		Variable[] ParseExternedVariableDeclarations(string source_code);
		MacroConstant[] ParseMacroConstants(string source_code);
		FunctionPrototype[] ParseFunctionPrototypes(string source_code);
		FunctionPrototype[] ParseMacroFunctionPrototypes(string source_code, string[] functions_to_ignore, bool discard_null_parameter_type_funcs);
		FunctionDeclaration[] ParseFunctionDeclarations(string source_code);
		string RemoveAllMultilineComments(string source_code);
		string RemoveAllSingleLineComments(string source_code);
	}
}
