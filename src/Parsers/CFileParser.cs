/*
 * Parses C source and header text with string scans and regular expressions. Most parse methods
 * first pass the text through the comment strippers, which turn comment characters into spaces one
 * for one, so line breaks and offsets still match the input; BlankAllPreProcessorStatements does
 * the same for directives. The cleaned text is then split on ';' or line breaks, or matched with
 * regexes, to build prototypes, variables, macro constants, typedefs, function bodies and include
 * entries. Prototype parameters are read again by the extern variable parser, and comments on
 * #include lines are kept as metadata for the injected option parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using BelreNor.Parsers;

namespace BelreNor.Parsers
{
	#region CFileParser Class

	public class CFileParser : ICFileParser
	{
        /// <summary>
        /// Used only by GetIncludedFileListWithMetadata; what it returns for each include's comment
        /// text is stored as that IncludedFile's options.
        /// </summary>
        private IOptionParser options_parser { get; set; }         
        public CFileParser(IOptionParser option_parser)
        {
            options_parser = option_parser; 
        }

		/// <summary>
		/// Keeps the input order and returns the names in their trimmed form.
		/// </summary>
		public string[] FilterHeaderFiles( string[] fileList )
		{
            if (fileList == null) throw new ArgumentException("fileList is Null");

            List<string> result = new List<string>();

            foreach (string file in fileList)
            {
                string clean_file = RemoveTrailingWhiteSpaces( file );
                if (IsThisAHeaderFile(clean_file)) result.Add(clean_file);
            }
			
			return result.ToArray();
		}

        /// <summary>
        /// Only the space character is trimmed, so a name ending in a tab or line break then fails
        /// IsThisAHeaderFile.
        /// </summary>
        static string RemoveTrailingWhiteSpaces(string file)
        {                                    
            return file.TrimEnd(' ');            
        }

		/// <summary>
		/// Case-insensitive: true only when the first ".h" is the last two characters, so "Foo.H"
		/// gives index 3 = 5 - 2 and passes, while "foo.hpp" gives 3, not 5, and fails.
		/// </summary>
		public bool IsThisAHeaderFile( string file )
		{
			file = file.ToLower( );

			if( file.Contains( ".h" ) )
			{
				int index = file.IndexOf( ".h" );
				if( file.Length - 2 == index )
					return true;
			}

			return false;
		}

		public string[] GetCommentedBlocks( string sourceCode )
		{ 
			List<string> result = new List<string>();
			int startIndex;
			int searchIndex = 0;

			if( sourceCode == null )
				throw new ArgumentException( "sourceCode passed null" );

			// Clean all Single Line Comments
			sourceCode = RemoveAllSingleLineComments( sourceCode );
			
			while( ( startIndex = sourceCode.IndexOf( "/*", searchIndex ) ) > -1 )
			{
				// EOF case
				int endIndex = sourceCode.IndexOf( "*/", startIndex + 2 );
                if (endIndex < 0) endIndex = sourceCode.Length;

				string thisBlock = sourceCode.Substring( startIndex + 2, endIndex - startIndex - 2 );
				result.Add( thisBlock );

				searchIndex = endIndex + 2;
				if( searchIndex >= sourceCode.Length )
					searchIndex = sourceCode.Length;
			}

			return result.ToArray( );
		}

        public string RemoveAllSingleLineComments(string source_code)
        {            
            return RemoveAllSingleLineComments(source_code, false);
        }

        /// <summary>
        /// Single pass with two flags: a '/' is held back until the next character shows whether it
        /// opens a comment. For "//", both slashes and every later character up to the line break
        /// become spaces (tabs kept); otherwise the held '/' is written before that character. Each
        /// input character gives one output character, so "x // y" plus a line break becomes "x"
        /// and five spaces plus the break, keeping offsets that ParseFunctionDeclarations depends
        /// on.
        /// </summary>
        public string RemoveAllSingleLineComments(string source_code, bool preserve_file_metadata)
		{
			if( source_code == null )
				throw new ArgumentException( "source_code passed null" );

			StringBuilder sb = new StringBuilder( source_code.Length + 2 );
			bool possibleComment = false;
			bool isComment = false;

			for( int i = 0; i < source_code.Length; i++ )
			{
				char c = source_code[ i ];

                // If parsing metadata in pre-processed includes 
                // then do not strip off comments that go inside.
                // NOTE: There can only be a single line comment inside the include.
                if (isComment == false && preserve_file_metadata && '#' == c)
                {
                    // The post-increment leaves index one past the first non-blank character after
                    // '#', hence index - 1 below: for "#  include" the loop stops at 4 and
                    // Substring(3, 7) is "include". The comparison is case-sensitive.
                    int index = i+1;
                    while (index < source_code.Length && char.IsWhiteSpace(source_code[index++])) ;
                    string include_literal = "include";                    
                    if ( index < source_code.Length - include_literal.Length && source_code.Substring(index - 1, include_literal.Length ) == include_literal)
                    {
                        // Find next line                        
                        int start_ml_comment = source_code.IndexOf("//", i);
                        // end_of_line includes the line break, or is the text length on the last
                        // line; a // before it means the rest of the line, comment included, is
                        // copied unchanged as include metadata.
                        int end_of_line = source_code.IndexOf(Environment.NewLine, i);
                        if (end_of_line < 0) end_of_line = source_code.Length;
                        else end_of_line += Environment.NewLine.Length;

                        if (start_ml_comment > 0 && start_ml_comment < end_of_line)
                        {
                            // Just copy all of the stuff inside.
                            while (i < end_of_line) sb.Append(source_code[i++]);
                            // Steps back one so the loop's increment lands on the first character
                            // after the copied line.
                            i--;
                            continue;
                        }
                    }
                }

				if( c == '/' & isComment == false )
				{
					// Possible Comment
					if( possibleComment == true )
					{
						// Single Line Comment
						// Remove // and comment contents
						isComment = true;						
						// Remove the first //
						sb.Append( ' ' );
					}
					else
					{
						// Wait for another /
						possibleComment = true;
						// The held '/' is written later, either as the first blank of a comment,
						// before the next character, or after the loop.
						continue;
					}
				}
				else
				{
					// Check if it was a possible comment to make sure 
					// that comments that empty themselves out 
					// are not left out in the parsing.
					if (possibleComment == true && isComment == false)
					{
						possibleComment = false;
						sb.Append('/');
					}
				}

				if( isComment == true )
				{
					// A line break ends the comment and is written unchanged, so the output keeps
					// the input's lines.
					if( c == '\r' || c == '\n' )
					{
						isComment = false;
						possibleComment = false;
					}
				}

				// Blank out comment contents, keeping tabs
				if( isComment == true && c != '\t' )
					c = ' ';

				sb.Append( c );
			}

            // NOTE:  This code makes sure that 
            // if something at the end is commented but 
            // does not contain a newline that is 
            // turned into an accidental comment that gets 
            // yr doodoo wrapped.
			if( possibleComment == true && isComment == false )
				sb.Append( '/' );

			return sb.ToString( );
		}

		public IncludedFile[] GetIncludedFileListWithMetadata( string source_code )
		{
            if (source_code == null) throw new ArgumentException("source_code passed null");

            source_code = RemoveAllMultilineComments(RemoveAllSingleLineComments(source_code, true),
                false, true) + Environment.NewLine;

            List<IncludedFile> result = new List<IncludedFile>();
            string include_pattern = @"(#)\s*(include)\s*(?:[<\""])\s*(.*?)\s*(?:[>\""])[ \t]*((/\*((?>(?:(?>[^*]+)|\*(?!/))*))\*/)|(//((.*?))\r?\n)){0,1}";
            Regex include_expr = new Regex(include_pattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);

            int index = 0;
            // A failed match ends the loop; otherwise the search resumes after each match, so
            // includes come out in source order, each consumed with its comment.
            while (index < source_code.Length)
            {
                Match include = include_expr.Match(source_code, index);
                index = include.Index + include.Length;

                if (include.Success)
                {
                    string raw_include = include.Groups[0].ToString();
                    int raw_index = include.Index;                    
                    string file_name = include.Groups[3].ToString();                    
                    string md1 = include.Groups[6].ToString().Trim();
                    string md2 = include.Groups[8].ToString().Trim();
                    
                    string metadata = string.IsNullOrEmpty(md1) ? md2 : md1;
                    // A block comment spanning lines reaches the option parser as one line.
                    metadata = metadata.Replace(Environment.NewLine, " ");

                    result.Add(new IncludedFile(file_name, raw_include, metadata, options_parser.ParseOptions(metadata)));
                }
                else
                {
                    break;
                }
            }

            return result.ToArray();
		}

		/// <summary>
		/// Same parse as GetIncludedFileListWithMetadata, keeping only the file names in order.
		/// </summary>
		public string[] GetIncludedFileList( string source_code )
		{
            IncludedFile[] includes = GetIncludedFileListWithMetadata(source_code);
            List<string> result = new List<string>();
            foreach (IncludedFile include in includes) result.Add(include.FileName);           
            return result.ToArray();
		}

        public string RemoveAllMultilineComments(string source_code)
        {
            return RemoveAllMultilineComments(source_code, false);
        }
        public string RemoveAllMultilineComments(string source_code, bool ignore_comments_that_end_in_single_line)
        {
            return RemoveAllMultilineComments(source_code, ignore_comments_that_end_in_single_line, false);
        }

		public string RemoveAllMultilineComments( string source_code, bool ignore_comments_that_end_in_single_line, bool preserve_file_metadata )
		{
            if (source_code == null) throw new ArgumentNullException("source_code");

			StringBuilder sb = new StringBuilder( source_code.Length + 2 );
			bool possibleComment = false;
			bool isComment = false;
			bool isMultiLine = false;
			int stopIndex = -1;

            for (int index = 0; index < source_code.Length; index++)
            {
                char c = source_code[index];

                // possibleComment stays true for the whole comment, so isMultiLine is only cleared
                // outside one; this keeps a '*' inside a comment from starting a new one.
                if (!possibleComment)
                    isMultiLine = false;

                // If parsing metadata in pre-processed includes 
                // then do not strip off comments that go inside.
                // NOTE: There can only be a single line comment
                // inside the include.
                if (isComment == false && preserve_file_metadata && '#' == c)
                {
                    // As in the // pass, the scan stops one past the first non-blank character,
                    // hence literal_start_index - 1.
                    int literal_start_index = index + 1;
                    while (literal_start_index < source_code.Length &&
                        char.IsWhiteSpace(source_code[literal_start_index++])) ;

                    string include_literal = "include";
                    if (literal_start_index < source_code.Length - include_literal.Length &&
                        source_code.Substring(literal_start_index - 1, include_literal.Length) == include_literal)
                    {
                        // Find next line                        
                        int start_ml_comment = source_code.IndexOf("/*", index);
                        int end_ml_comment = source_code.IndexOf("*/", index);
                        int end_of_line = source_code.IndexOf(Environment.NewLine, index);
                        
                        // An unclosed comment runs to the end of the text: the copy below stops
                        // two characters after end_ml_comment.
                        if (end_ml_comment < 0)
                            end_ml_comment = source_code.Length - 2;

                        if (end_of_line < 0)
                            end_of_line = end_ml_comment + 1;

                        if ( start_ml_comment > 0 &&
                            start_ml_comment < end_ml_comment &&
                            start_ml_comment < end_of_line)
                        {
                            // Just copy all of the stuff inside.
                            while (index < end_ml_comment + 2)
                                sb.Append(source_code[index++]);

                            // Make sure there is no index-based problems
                            index--;
                            continue;
                        }
                    }
                }

                // Reached at the '*' of the closing marker: two spaces stand for both marker
                // characters and the increment steps over the closing '/', keeping the length.
                if (index == stopIndex)
                {
                    // Multiline comment end
                    isMultiLine = possibleComment = isComment = false;
                    sb.Append(' ');
                    sb.Append(' ');

                    // Skip the extra *
                    index++;

                    // Clear the commented
                    stopIndex = -1;
                    continue;
                }

                if (c == '/' & possibleComment == false)
                {
                    // Possible Comment
                    // Wait for another *
                    possibleComment = true;
                    continue;
                }
                else if (c == '*' & possibleComment == true && isMultiLine == false)
                {
                    // Multiline comment start
                    stopIndex = source_code.IndexOf("*/", index);
                    isComment = true;
                    isMultiLine = true;

                    if (ignore_comments_that_end_in_single_line)
                    {
                        int end_of_line_index = source_code.IndexOf(Environment.NewLine, index);
                        if (end_of_line_index <= index || end_of_line_index >= stopIndex)
                        {
                            // Ignoring this comment altogether.                            
                            sb.Append('/');
                            sb.Append('*');

                            possibleComment = isComment = false;
                            stopIndex = -1;
                            continue;
                        }
                        else
                            sb.Append(' ');
                    }
                    else
                        sb.Append(' ');
                }                
                else
                {
                    if (possibleComment == true && isComment == false)
                    {
                        possibleComment = false;
                        sb.Append('/');
                    }
                }

                // Unlike the // pass, tabs inside a block comment are blanked too.
                if (isComment == true)
                {
                    // Still inside the multiline comment
                    if (!(c == '\r' || c == '\n'))
                        c = ' ';
                }

                sb.Append(c);
            }

            if (possibleComment == true && isComment == false)
                sb.Append('/');

            return sb.ToString();
		}

        /// <summary>
        /// Turns each printable character of a directive into a space, from its '#' to the first
        /// '\n' whose last preceding printable non-space character is not a backslash, so a
        /// continued #define is blanked over all its lines. Control characters such as tabs and
        /// line breaks stay, keeping length and lines.
        /// </summary>
        public string BlankAllPreProcessorStatements(string source_code)
        {
            // Blank out all other pre-processor directives 
            // (e.g. #define, #pragma pack etc.)

            if (source_code == null) throw new ArgumentNullException("source_code");
                        
            StringBuilder result = new StringBuilder(source_code.Length + 10);
            bool in_preprocessor = false;
            bool in_single_comment = false;
            bool in_multi_comment = false;
            char last_char = '\0';

            for (int index = 0; index < source_code.Length; index++)
            {
                char c = source_code[index];
                char next_c = (index < source_code.Length - 1 ? source_code[index + 1] : '\0');

                // Only Mutli/single line comment logic is tracked in this routine.
                if (c == '/' && next_c == '/')
                    in_single_comment = true;
                else if (in_single_comment && c == '\n')
                    in_single_comment = false;

                if (c == '/' && next_c == '*')
                    in_multi_comment = true;
                else if (in_multi_comment && c == '*' && next_c == '/')
                    in_multi_comment = false;

                if (in_single_comment || in_multi_comment)
                {
                    // Ignore the logic below if inside a comment.
                }
                else
                {
                    if (c == '#')
                        in_preprocessor = true;

                    // last_char is still the previous printable non-space character here, so a
                    // backslash followed by trailing spaces continues the directive.
                    if (in_preprocessor && c == '\n' && last_char != '\\')
                        in_preprocessor = false;

                    // Keep track of data character ignoring 
                    // whitespace and control characters
                    if (!Char.IsControl(c) && c != ' ')
                        last_char = c;

                    if (in_preprocessor && !Char.IsControl(c))
                        c = ' ';
                }

                result.Append(c);
            }

            return result.ToString();
        }

        /// <summary>
        /// Each ';'-separated chunk of the cleaned text is tried as one prototype; chunks that
        /// parse_function_prototype rejects are skipped.
        /// </summary>
        public FunctionPrototype[] ParseFunctionPrototypes(string source_code)
        {            
            if (source_code == null) throw new ArgumentNullException("source_code");

            // Normalize the source_code layout first.
            // Remove all dox.
            // Blank out pre-processor statements.                      
            source_code = RemoveAllSingleLineComments(source_code);
            source_code = RemoveAllMultilineComments(source_code);
            source_code = BlankAllPreProcessorStatements( source_code );

            // Split the normalized source around semicolons.
            string[] lines = source_code.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<FunctionPrototype> returnvalue = new System.Collections.Generic.List<FunctionPrototype>();
                        
            foreach (string line in lines)
            {
                // The purpose of this loop is to parse functions, function pointer 
                // prototypes and variable declarations at the same time.
                string trimmed_line = Helpers.TrimAllWhitespaceCharacters(line);
                FunctionPrototype prototype = parse_function_prototype(trimmed_line);

                // Function prototype regex failed.
                if (prototype == null) continue;                
                              
                returnvalue.Add(prototype);
            }

            return returnvalue.ToArray();
        }

        /// <summary>
        /// The pattern takes a lazy return type ending in any '*' (group 1), an identifier (group
        /// 2) and the text inside the final parentheses (group 3), which must close the line. For
        /// "char *foo(int a, char b)" it gives "char *", "foo" and "int a, char b". The return
        /// type, trailing '*' removed, must hold none of invalid_chars nor '*', '[' or ']'.
        /// </summary>
        public FunctionPrototype parse_function_prototype(string line)
        {
            // Test for a typical function
            string basic_regex = @"(.*?[*]*)\s*((?:[a-z_][a-z0-9_]*))\s*\(\s*(.*?)\s*\){1}$";
            Regex RE_function = new Regex(basic_regex, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Match matches = RE_function.Match(line);
            line = line.Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
            
            if (matches.Success)
            {
                string return_type = matches.Groups[1].ToString();
                string name = matches.Groups[2].ToString();
                string parameters = matches.Groups[3].ToString();

                if (contains_invalid_chars( return_type.TrimEnd('*') , new char[] { '*', '[', ']' })) return null;
                                
                List<FunctionParameter> declared_parameters = new List<FunctionParameter>();

                // Each parameter is wrapped as "extern <param>;" and read by the extern variable
                // parser, keeping its first Variable; an empty entry, one with parentheses or
                // other invalid characters, or one that yields no variable rejects the whole
                // prototype. An empty list or "void" gives no parameters.
                if (string.IsNullOrEmpty(parameters) == false && parameters != "void")
                {
                    string[] decl_params = parameters.Split(',');
                    foreach (string param in decl_params)
                    {
                        if (string.IsNullOrEmpty(param.Trim())) return null;
                        Variable[] decls = ParseExternedVariableDeclarations("extern " + param + ";");
                        if (decls == null || decls.Length == 0) return null;
                        declared_parameters.Add(new FunctionParameter(decls[0]));
                    }
                }

                // A return type starting with the word typedef declares a function type, not a
                // prototype.
                if (Helpers.GetFirstWord(return_type) == "typedef") return null;

                return new FunctionPrototype(return_type, name, declared_parameters.ToArray());                
            }
            else return null;
        }

        static char[] invalid_chars_for_functions = new char[]
				{ '!', '@', '#', '$', '%', '^', '&',  '-', '=', '~', '{',
				  '+', '.', '<', '>', '/', '?', ':', '\'', '"', '\\', '|', '`', '}' };

        private static bool contains_invalid_chars_for_functions(string expression)
        {
            foreach (char bad_char in invalid_chars_for_functions)
                if (expression.Contains(bad_char)) return true;
            return false;
        }

		/// <summary>
		/// Parameter text here comes from ExtractParameters as "type name" pairs; each
		/// comma-separated entry must split into exactly two words, so "int a, char b" gives two
		/// parameters while "unsigned int x" returns null. A lone "void", in any case, means no
		/// parameters.
		/// </summary>
		private static FunctionPrototype ParseEachParameter( string return_type, string name, string param_raw )
		{
			List<FunctionParameter> function_params = new List<FunctionParameter>();
			bool allValid = true;
			param_raw = param_raw.Trim();

			if( string.IsNullOrEmpty( param_raw ) == false )
			{
				string[] each_param = param_raw.Split( new char[] { ',' } );

				foreach( string param in each_param )
				{
					string[] words = param.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );

					if( words.Length == 1 && words[ 0 ].ToLower() == "void" && each_param.Length == 1 )
					{
						// This case is required to support VOID
						break;
					}
					else if( words.Length != 2 )
					{
						// Default parameter for unparsable case.
						allValid = false;
						break;
					}

					function_params.Add( new FunctionParameter( words[ 0 ], words[ 1 ] ) );
				}
			}

			if( allValid )
				return new FunctionPrototype( return_type, name, function_params.ToArray( ) );
			else
				return null; // null string array means un-processable macro function.
		}

		public FunctionPrototype[] ParseMacroFunctionPrototypes( string source_code, string[] functions_to_ignore, bool discard_null_parameter_type_funcs )
		{
			if( source_code == null )
				throw new ArgumentNullException( "source_code" );

			source_code = RemoveAllSingleLineComments( source_code );
			source_code = RemoveAllMultilineComments( source_code, true );

            string[] lines = source_code.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            List<FunctionPrototype> returnvalue = new List<FunctionPrototype>();
			
			for( int i = 0; i < lines.Length; i++ )
			{
				string line = lines[ i ].Trim( new char[] { ' ', '\t' } );

				if( line.StartsWith( "#define" ) == false )
                    continue;

				line = line.Substring( 7 ).Trim( );
				// A second #define on the same line makes the line unusable.
				if( line.Contains( "#define" ) ) continue;

				// Null only for a malformed leading type comment; no comment gives "void".
				string return_type = ExtractType( line, out line );
				if( return_type == null ) continue;
				
				// A name needs a following '(', so object-like macros such as #define SIZE 4 are
				// skipped; names in functions_to_ignore are dropped.
				string name = ExtractFunctionName( line, out line );
				if( name == null || is_function_filtered( name, functions_to_ignore ) ) continue;
				
				// When discard_null_parameter_type_funcs is set, one untyped parameter drops the
				// macro; otherwise it becomes "void <name>".
				string params_raw = ExtractParameters( line, discard_null_parameter_type_funcs );
				if( params_raw == null ) continue;
								
				string buildInSignature = return_type + " " + name + " (" + params_raw + ");";
				returnvalue.Add( ParseEachParameter( return_type, name, params_raw ) );
			}

            // Removes the entries ParseEachParameter could not split into pairs.
            returnvalue.RemoveAll(p => p == null);
            
            return returnvalue.ToArray();
		}

        public FunctionPrototype[] ParseMacroFunctionPrototypes(string source_code, string[] functions_to_ignore)
        {
            return ParseMacroFunctionPrototypes(source_code, functions_to_ignore, true);
        }

        public FunctionPrototype[] ParseMacroFunctionPrototypes(string source_code)
        {
            return ParseMacroFunctionPrototypes(source_code, new string[] { } );
        }

        /// <summary>
        /// Whole-name, case-insensitive comparison; a null list filters nothing.
        /// </summary>
        private static bool is_function_filtered(string function_name, string[] ignored_functions)
		{
            if (ignored_functions == null) return false;

            function_name = function_name.ToLower();
            foreach (string ignored_function in ignored_functions)
                if (ignored_function.ToLower() == function_name) return true;

            return false;
		}

		/// <summary>
		/// The trimmed text before the first '(' is the name and line_remaining starts at that '(';
		/// with no '(' the name is null.
		/// </summary>
		private static string ExtractFunctionName( string line, out string line_remaining )
		{
			line_remaining = line;
			int func_name_end_index = line.IndexOf( '(' );
			if( func_name_end_index < 0 ) return null;

			string name = line.Substring( 0, func_name_end_index ).Trim( );
			line_remaining = line.Substring( func_name_end_index ).Trim();
			return name;
		}

		private static string ExtractParameters( string line, bool discard_null_types )
		{
			string return_value = "void";
			int parentheses_start = line.IndexOf( '(' );

			if( parentheses_start > -1 )
			{
				int parentheses_end = line.IndexOf( ')' );
				if( parentheses_end < 0 )
					return null;

				if( parentheses_start >= parentheses_end || parentheses_end - parentheses_start + 2 < 1 )
					return null;

				string[] each_arg = line.Substring( parentheses_start+1, parentheses_end - parentheses_start - 1 ).Trim().Split( 
					new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );

				if( each_arg.Length == 0 ) return return_value;

				List<string> parsed_args = new List<string>( );
				for( int i = 0; i < each_arg.Length; i++ )
				{
					string arg_var = each_arg[ i ].Trim();
					string arg_type = ExtractType( arg_var, out arg_var ); // This essentially is a boolean check.
                    // A malformed type comment makes the whole list "void", so the macro is kept
                    // as taking no parameters.
                    if (arg_type == null) return return_value;
                    if (arg_type == "void" & discard_null_types) return null;

					arg_type = arg_type + " " + arg_var.Trim( new char[] { ' ', '_' } );
					parsed_args.Add( arg_type );
				}

				return_value = string.Empty;
				foreach( string argument in parsed_args ) return_value += argument + ", ";
				return_value = return_value.Trim( new char[] { ' ', ',' } );
			}

			return return_value;
		}

		private static string ExtractType( string line, out string line_remaining )
		{
			string return_value = "void";
			line_remaining = line;

			if( line.StartsWith( "/*" ) )
			{
				int extended_type_end = line.IndexOf( "*/" );
				if( extended_type_end < 1 )
					return null;

				if( line.Length < extended_type_end + 4 )
					return null;
				
				return_value = line.Substring( 2, extended_type_end - 2 ).Trim( );
				line_remaining = line.Substring( extended_type_end + 2 ).Trim( );
			}

			return return_value;
		}

		/// <summary>
		/// Trim set used by add_line: spaces, backslashes, carriage returns and line feeds.
		/// </summary>
		static char[] chars = { ' ', '\\', '\r', '\n' };

        public MacroConstant[] ParseMacroConstants(string source_code)
        {
            return ParseMacroConstants(source_code, true);
        }

        /// <summary>
        /// Comments are blanked first without moving offsets, so SourceCodeIndex and
        /// SourceCodeLength also locate each constant in the original text. The pattern takes '#',
        /// define and then backslash-continued lines closed by a line that ends in a line break;
        /// group 6 is everything after define, so a definition on a last line with no line break
        /// does not match.
        /// </summary>
        public MacroConstant[] ParseMacroConstants( string source_code, bool discard_gaurd_constants )
		{
			if( source_code == null )
				throw new ArgumentNullException( "source_code" );

			source_code = RemoveAllSingleLineComments( source_code );
            source_code = RemoveAllMultilineComments(source_code);
			
			string stressed_regex_pattern = 
				@"(#[ \t]*(([ \t]*\\[ \t]*\r?\n)*))([ \t]*define)([ \t]*\\[ \t]*\r?\n)*([ \t]*(((\\[ \t]*\r?\n))|(((.*)[ \t]*(\\[ \t]*\r?\n))*([ \t]*(.*)[ \t]*\r?\n))))";

			Regex macro_parser = new Regex( stressed_regex_pattern, RegexOptions.Multiline | RegexOptions.IgnoreCase );
			int search_index = 0;
            List<MacroConstant> found_constants = new List<MacroConstant>();
			
			while( search_index < source_code.Length  )
			{
				Match m = macro_parser.Match( source_code, search_index );
				search_index = m.Index + m.Length;

				if( m.Success )
				{
					string raw = m.Groups[ 6 ].ToString();
					// The split pattern is captured, so continuation separators appear as entries;
					// add_line trims a backslash, spaces and a line break to nothing and drops
					// them.
					string[] raw_lines = Regex.Split( raw, @"(\\[ \t]*\r?\n)" );
					if( raw_lines.Length == 0 ) continue;

					string frist_line = Helpers.ReplaceAllWhitespaceWithSingleSpace( raw_lines[ 0 ] );
					// The first word is the macro name; a name holding any of invalid_chars, such
					// as a parenthesis, skips the definition.
					string main_word = Helpers.GetFirstWord( frist_line );
					if( contains_invalid_chars( main_word ) )
						continue;

					// Holds the value split at continuations: the first-line text after the name,
					// then each later non-empty piece; for #define FOO_H it ends up empty.
					string first_line_line_remainder = raw_lines[ 0 ].Substring( raw_lines[ 0 ].IndexOf( main_word ) + main_word.Length ).Trim();
					List<string> cleaned_lines = new List<string>( ) { first_line_line_remainder };
					for( int j = 1; j < raw_lines.Length; j++ ) add_line( cleaned_lines, raw_lines[ j ] );
					if( cleaned_lines.Count == 1 && string.IsNullOrEmpty( cleaned_lines[ 0 ] ) ) cleaned_lines.RemoveAt( 0 );

					// The value is the raw text minus the name, so continuation backslashes stay
					// in it; #define SIZE 4 gives "4".
					string value = raw.Remove( raw.IndexOf( main_word ), main_word.Length ).Trim();
					MacroConstant constant = new MacroConstant( main_word, value, cleaned_lines.ToArray(), m.Groups[0].ToString() );
                    constant.SourceCodeIndex = m.Index;
                    constant.SourceCodeLength = m.Length;
                    found_constants.Add( constant );
				}
				else
				{
					break;
				}
			}

            if (discard_gaurd_constants ) filter_gaurd_block(source_code, found_constants);

            return found_constants.ToArray();
		} 

        /// <summary>
        /// Drops the first constant when it looks like an include guard: IsFlag is true, the name
        /// ends in underscores and H (FOO_H, __FOO_H__), an #ifndef of that name comes before it,
        /// and the first #endif after it follows the next constant's start or no next constant
        /// exists. For #ifndef FOO_H, #define FOO_H, #define SIZE 4, #endif, FOO_H is dropped and
        /// SIZE kept.
        /// </summary>
        private static void filter_gaurd_block(string source_code, List<MacroConstant> found_constants)
        {
            // If the first constant is a flag then take note of consistency in constant names 
            // and match it to source code.
            if (found_constants.Count == 0) return;                            
            
            if (found_constants[0].IsFlag == false) return;

            MacroConstant first_flag = found_constants[0];
            string flag_name = first_flag.Name;

            // Ignore H as the compiler protection flag
            Match flag_name_match = Regex.Match( flag_name, "(_+)(H)(_*)$" );
            if (flag_name_match.Success == false) return; 
                        
            flag_name_match = Regex.Match(source_code, "(#)[ \\t]*(ifndef)[ \\t]*(" + flag_name + ")(\r?\n)", RegexOptions.Multiline);
            if (false == flag_name_match.Success) return;
            
            // No point if the file name has nothing before it.
            if (flag_name_match.Index >= first_flag.SourceCodeIndex) return;
            
            Regex macro_gaurd_finder = new Regex("(#)[ \\t]*(endif)\\s*\\r?\\n", RegexOptions.Multiline);            

            // lines found previously are invalid.
            flag_name_match = macro_gaurd_finder.Match(source_code, first_flag.SourceCodeIndex);
            if (false == flag_name_match.Success) return;

            // now lets test it.
            // NOTE: If this is the only constant then its plain a constant and 
            // if there is another flag after this then the issue is clear.
            if (found_constants.Count == 1 || flag_name_match.Index > found_constants[1].SourceCodeIndex )
            {
                // its a gaurd block so get rid of it.
                found_constants.RemoveAt(0);                
            }           
        }

		/// <summary>
		/// Pieces that trim to nothing, such as bare separators, are not added.
		/// </summary>
		private static void add_line( List<string> lines, string line )
		{
			line = line.Trim( chars );
            if (string.IsNullOrEmpty(line)) return;
            lines.Add(line);
		}

        /// <summary>
        /// The cleaned text is split on ';' and each statement is tried as an extern declaration.
        /// Only in the first statement is text before "extern" dropped; statements holding any of
        /// invalid_chars, such as a prototype's parentheses, are skipped.
        /// </summary>
        public Variable[] ParseExternedVariableDeclarations(string source_code)
        {
            if (source_code == null) throw new ArgumentNullException("source_code");

            source_code = RemoveAllSingleLineComments(source_code);
            source_code = RemoveAllMultilineComments(source_code);
            source_code = BlankAllPreProcessorStatements(source_code);
            
            string[] lines = source_code.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            List<Variable> return_value = new List<Variable>();
            bool first_line = true;

            foreach (string line in lines)
            {
                string trimmed_line = Helpers.TrimAllWhitespaceCharacters( line );
                if (first_line && trimmed_line.Contains("extern")) trimmed_line = trimmed_line.Substring(trimmed_line.IndexOf("extern"));
                first_line = false;
                
                if (contains_invalid_chars(trimmed_line)) continue;

                Variable[] parsed_vars = try_parse_variable_declarations(trimmed_line);
                if (parsed_vars == null) continue;

                return_value.AddRange(parsed_vars);
            }            

            return return_value.ToArray();
        }

        /// <summary>
        /// Each comma-separated declarator is matched: group 2 holds the words between extern and
        /// the declarator, group 5 the declarator with any '*' and brackets, group 7 its name,
        /// group 9 the bracket contents. After the first success, "extern &lt;type words&gt; " is
        /// put before later declarators, so "extern int a, *b" yields a and *b, both of type int.
        /// </summary>
        static Variable[] try_parse_variable_declarations(string line)
        {           
            string[] lines = line.Replace(",", " , ").Split(',');
            List<Variable> ret = new List<Variable>();
            
            // Extern is required.
            string parsing_pattern = @"^(extern)(((\s+)(?:[a-z_][a-z0-9_]*))+)(\s*([*]*)\s*((?:[a-z_][a-z0-9_]*))\s*(\[(.*?)\])?)$";
            Regex re_parser = new Regex(parsing_pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            string extern_prefix = string.Empty;

            foreach (string element in lines)
            {
                string new_line = extern_prefix + element.Trim();
                Match match = re_parser.Match(new_line);

                if (match.Success)
                {
                    string var_pps_key_wrd = match.Groups[2].Value.Trim();
                    string var_type = match.Groups[7].Value.Trim();
                    string var_typeq = match.Groups[5].Value.Trim();
                    string var_conflict = match.Groups[8].Value.Trim();
                    string var_array_args = match.Groups[9].Value.Trim();
                    bool conflict_non_null = (string.IsNullOrEmpty(var_conflict) == false);
                    bool array_arg_null = string.IsNullOrEmpty(var_array_args);
                    int array_size = 0;
                    bool size_int_exp = (false == Int32.TryParse(var_array_args, out array_size));

                    if (string.IsNullOrEmpty(var_pps_key_wrd) || string.IsNullOrEmpty(var_type))
                        return null;

                    // Bracket contents that start with a digit but do not parse as an Int32, such
                    // as [4*2], return null for the whole statement; [10] and [N] pass.
                    if (conflict_non_null && array_arg_null == false && size_int_exp && Char.IsNumber(var_array_args[0]))
                        return null;

                    // The greedy word list can split one identifier: for "extern int count" group
                    // 2 is " int coun" and the name just "t". When the character after group 2 is
                    // a letter, digit or underscore, the last word moves back, giving type words
                    // "int" and name "count".
                    int keyword_start = match.Groups[2].Index;
                    int keyword_len = match.Groups[2].Value.Length;
                    string match_full_string = match.Groups[0].Value;
                    int first_letter_index = keyword_start + keyword_len;

                    if (first_letter_index < match_full_string.Length)
                    {
                        char first_letter = match_full_string[first_letter_index];
                        if (first_letter != '*' && (Char.IsLetterOrDigit(first_letter) || first_letter == '_'))
                        {
                            List<string> words = Helpers.GetWords(var_pps_key_wrd);
                            var_pps_key_wrd = string.Empty;
                            for (int wi = 0; wi < words.Count - 1; wi++) var_pps_key_wrd += words[wi] + " ";
                            var_pps_key_wrd = var_pps_key_wrd.Trim();
                            var_type = words[words.Count-1] + var_type;
                            var_typeq = var_type + var_conflict;
                        }
                    }

                    // Kept only with non-empty type words holding no second extern, and a
                    // non-empty name that Variable.IsQualifierKnown rejects. "extern int" leaves
                    // no type words and returns null, which is how an unnamed parameter rejects
                    // its prototype.
                    if (false == (Helpers.GetWords(var_pps_key_wrd).Contains("extern") == false
                        && Variable.IsQualifierKnown(var_type) == false
                        && false == string.IsNullOrEmpty(var_type))
                        || string.IsNullOrEmpty(var_pps_key_wrd)) return null;
                                        
                    ret.Add(new Variable(var_pps_key_wrd, var_typeq));
                    if (string.IsNullOrEmpty(extern_prefix)) extern_prefix = "extern " + var_pps_key_wrd + " ";
                }
            }

            return ret.ToArray();
        }

		static char[] invalid_chars = new char[]
				{ '(', ')', '!', '@', '#', '$', '%', '^', '&',  '-', '=', '~', '{',
				  '+', '.', '<', '>', '/', '?', ':', '\'', '"', '\\', '|', '`', '}' };

		private static bool contains_invalid_chars( string expression )
		{
			return contains_invalid_chars( expression, new char[]{} );
			
		}

        /// <summary>
        /// True when expression holds any of invalid_chars or any extra character; a null extra
        /// list checks invalid_chars only.
        /// </summary>
        private static bool contains_invalid_chars(string expression, char[] even_more_chars_to_match_against)
        {
            foreach (char bad_char in invalid_chars)
                if (expression.Contains(bad_char)) return true;
            if (null != even_more_chars_to_match_against)
            {
                foreach (char bad_char in even_more_chars_to_match_against)
                    if (expression.Contains(bad_char)) return true;
            }
            return false;
        }

        /// <summary>
        /// Each "typedef" not preceded by a letter, digit or underscore starts a block running to
        /// the first ';' outside braces, ';' included. In typedef struct { int a; } S; the first
        /// ';' lies inside braces, so the block ends at "S;". A typedef with no such ';' stops the
        /// search.
        /// </summary>
        public Typedef[] ParseTypedefs(string source_code)
        {
            if (source_code == null) throw new ArgumentNullException("source_code");
            List<Typedef> founds = new List<Typedef>();
            
            source_code = RemoveAllMultilineComments(source_code);
	        source_code = RemoveAllSingleLineComments(source_code);

            int search_index = 0;
            int index;

            while ((index = source_code.IndexOf("typedef", search_index)) > -1)
            {
                search_index = index + 7;
                if (this_is_not_a_valid_keyword_index(source_code, index)) continue;

                // This going to be extremely painfull to get right...
                int end_index = find_termination_index(source_code, index);
                if (end_index < 0)	break;

                founds.Add(new Typedef(get_typedef_block(source_code, index, end_index)));
            }

            return founds.ToArray();
        }

        private bool this_is_not_a_valid_keyword_index(string source_code, int index)
        {	        
            if (index > 0)
            {
                char c = source_code[index - 1];
                return (Char.IsLetterOrDigit(c) || c == '_');
            }
            else return false;
        }

        private static string get_typedef_block(string source_code, int index, int end_index)
        {
            string str = source_code.Substring(index, (end_index + 1) - index).Trim();
            return str;
        }

        /// <summary>
        /// Scans from just past the keyword counting '{' and '}'; returns the first ';' at depth 0,
        /// or -1.
        /// </summary>
        private static int find_termination_index(string source_code, int index)
        {
            int search_index;
            int encl=0;
            int end_index = -1;

            for (search_index = (index + 7); search_index < source_code.Length; search_index++)
            {
                char c = source_code[search_index];

                // If not in enclosed block
                if (c == '{') encl++;
                else if (c == '}') encl--;
                else if (c == ';' && encl == 0)
                {
                    end_index = search_index;
                    break;
                }
            }

            return end_index;
        }

        public IncludedFile[] FindFilesFromIncludedFileList(IncludedFile[] fileList, string pattern)
        {
            IncludedFile[] dummy;
            return FindFilesFromIncludedFileList(fileList, pattern, out dummy);
        }
        
        /// <summary>
        /// Keeps header names whose file-name part starts with pattern, case-insensitively,
        /// returning copies with the prefix removed and the directory kept: pattern x_ turns
        /// sub/x_foo.h into foo.h under sub. raw_file_list gets the matching originals in the same
        /// order, so both arrays line up.
        /// </summary>
        public IncludedFile[] FindFilesFromIncludedFileList(IncludedFile[] fileList, string pattern, out IncludedFile[] raw_file_list)
		{
			if( fileList == null )                
				throw new ArgumentNullException( "fileList" );

            if (pattern == null)
                throw new ArgumentNullException("pattern");

            List<IncludedFile> ret = new List<IncludedFile>();
            List<IncludedFile> raw_fileinfo = new List<IncludedFile>();

            foreach (IncludedFile include in fileList)
            {
                string file = include.FileName;
                if (IsThisAHeaderFile(file))
                {
                    string just_the_name = Path.GetFileName(file);
                    if (just_the_name.ToLower().StartsWith(pattern.ToLower()))
                    {
                        string directory_name = Path.GetDirectoryName(file);
                        IncludedFile newFile = new IncludedFile(Path.Combine(directory_name, just_the_name.Substring(pattern.Length)), include.RawLine, include.Metadata, include.Options);
                        ret.Add(newFile);
                        raw_fileinfo.Add(include);
                    }
                }
            }
            raw_file_list = raw_fileinfo.ToArray();
            return ret.ToArray();
		}

		/// <summary>
		/// Returns one string per entry, in order, empty when no options are found. An entry
		/// lacking metadata or options is re-parsed from its raw #include line, and the first
		/// include found there replaces it. Option texts are joined with spaces behind '#' and the
		/// file name, e.g. "#a.h k1 k2".
		/// </summary>
		public string[] GetEmbeddedConfigMetadata( IncludedFile[] fileList )
		{
			if( fileList == null )                
				throw new ArgumentNullException( "fileList" );
            
            List<string> ret = new List<string>();

			foreach( IncludedFile file in fileList )
			{
				string metadata = string.Empty;
                IncludedFile mocked_file = file;
                if (file.Metadata == string.Empty || file.Options.Length == 0)
                {
                    IncludedFile[] recursive_includes = GetIncludedFileListWithMetadata(file.RawLine);
                    if (recursive_includes.Length != 0)
                        mocked_file = recursive_includes[0];
                }
                
                if (mocked_file.Options.Length != 0)
                {
                    foreach (Option opt in mocked_file.Options)
                        metadata += (opt.KeyValuePair + " ");
                    metadata = metadata.Trim();
				}

                if (string.IsNullOrEmpty(metadata) == false)
                    metadata = "#" + mocked_file.FileName + " " + metadata;

                ret.Add(metadata);
			}

            return ret.ToArray();
		}

        /// <summary>
        /// Comments are blanked without moving offsets, then lines split on Environment.NewLine;
        /// text with other line endings is one line here. A line that alone parses as a prototype,
        /// other than the last, gets a body search from the offset where that line ends.
        /// </summary>
        public FunctionDeclaration[] ParseFunctionDeclarations(string source_code)
        {
            if (source_code == null) throw new ArgumentNullException("source_code");

            string removed_comments = RemoveAllSingleLineComments(source_code);
            removed_comments = RemoveAllMultilineComments(removed_comments);
            string[] normalized_lines = removed_comments.Split(new string[] { Environment.NewLine }, 
                StringSplitOptions.None);
            List<FunctionDeclaration> return_value = new List<FunctionDeclaration>();

            int char_counter = 0;
            int nl_len = Environment.NewLine.Length;

            for (int l = 0; l < normalized_lines.Length; l++)
			{
                string line = normalized_lines[l];
				// char_counter now points where this line's break begins; the break length is
				// added at the end of the iteration.
				char_counter += line.Length;

				FunctionPrototype proto = parse_function_prototype( line.Trim() );
				if( proto != null && l < normalized_lines.Length - 1)
				{					
					FunctionDeclaration decl = parse_function_body( proto, source_code, char_counter );
					if( decl != null ) return_value.Add( decl );
				}

				char_counter += nl_len;
			}

            return return_value.ToArray();
        }

		/// <summary>
		/// Reads the unstripped source from offset, trimmed, so the body may start on a later line
		/// but must begin with '{'. The body is everything between that brace and its matching '}'.
		/// </summary>
		static FunctionDeclaration parse_function_body( FunctionPrototype signature, string source_code, int offset )
		{
			FunctionDeclaration ret = null;
			int nl_len = Environment.NewLine.Length;
			string raw_function_body = source_code.Substring( offset ).Trim();

			if( raw_function_body.StartsWith("{") )
			{
				int end_index = find_end_of_body( raw_function_body );

				if( end_index != 0 )
				{
                    string body = raw_function_body.Substring(1, end_index - 1);
					ret = new FunctionDeclaration( signature, body );
				}
			}
            
			return ret;
		}

		/// <summary>
		/// Starts after the '{' at index 0, raising the depth at each '{' and lowering it at each
		/// '}' that does not close; returns the '}' met at depth 0, or 0 when none. In "{a{b}c}"
		/// the result is 6.
		/// </summary>
		static int find_end_of_body( string raw )
		{
			int encapsulation_lvl = 0;

			for( int c = 1; c < raw.Length; c++ )
			{
				char ch = raw[ c ];

				if( ch == '{' ) encapsulation_lvl++;
				else if( ch == '}' )
				{
					if( encapsulation_lvl == 0 )
						return c;
					else encapsulation_lvl--;
				}
			}

			return 0;
		}
	}

	#endregion CFileParser Class
}
