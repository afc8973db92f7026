/*
 * Turns the text of a C header into a LogicalCHeader. Raw parsing is delegated to the injected
 * ICFileParser and classification to ICParserUtils. Functions are sorted in stages: getter/setter
 * pairs are found among all functions, and the functions in those pairs are removed.
 * Void-returning functions among the rest become Services, and whatever is left becomes
 * ReturningFunctions. Each stage takes the previous stage's output, so these steps must keep their
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelreNor.Parsers.Utils
{
    public class LogicalCFileParser : ILogicalCFileParser
    {
        private ICFileParser _parser;
        private ICParserUtils _utils;

        public LogicalCFileParser(ICFileParser parser, ICParserUtils utils)
        {
            _parser = parser;
            _utils = utils;
        }

        /// <summary>
        /// Null text is refused before any parsing. The include, typedef, extern and constant lists
        /// do not depend on each other, unlike the function stages that follow.
        /// </summary>
        public LogicalCHeader ParseHeaderFileContents(string source_code)
        {
            if (source_code == null)
                throw new ArgumentNullException("source_code");

            LogicalCHeader result = new LogicalCHeader();

            // For Default header files ONLY....
            result.IncludedHeaderFiles = obtain_header_file_list(source_code);

            // Typedefs.
            result.DeclaredTypes = _parser.ParseTypedefs(source_code);

            // Externs - Variables.
            result.ExternedVariables = parse_variables(source_code);

            // #defines - Marcos.
            result.DeclaredConstants = parse_constants(source_code);

            // Ordinary and Macro functions.
            var all_funcs = parse_all_functions(source_code);
            result.AllFunctions = all_funcs;

            // Getter and Setter Pairs....
            result.GetterSetterPairs = create_getter_setter_pairs(all_funcs);

            // Finalized Getter and Setter functions. Everything else should be removed.
            result.GetterSetterFunctions = prepare_all_getter_setter_function_array(result.GetterSetterPairs);

            // Removal uses FunctionPrototype equality through FilterFunctions, so any function
            // equal to a paired getter or setter is dropped too.
            var remained_funcs = filter_out_getter_setter_functions(all_funcs, result.GetterSetterFunctions);

            // Unfeatured(Returning) Services.
            result.Services = find_service_functions(remained_funcs);

            // Returning remaining methods.
            result.ReturningFunctions = filter_out_service_functions(remained_funcs, result.Services);

            return result;
        }

        string[] obtain_header_file_list(string source_code)
        {
            return _parser.GetIncludedFileList(source_code);
        }

        FunctionPrototype[] filter_out_service_functions(FunctionPrototype[] remaining_functions, FunctionPrototype[] services)
        {
            return _utils.FilterFunctions(remaining_functions, services);
        }

        FunctionPrototype[] find_service_functions(FunctionPrototype[] remaining_functions)
        {
            return _utils.FindServices(remaining_functions);
        }

        /// <summary>
        /// Remove known Getter/Setter functions from all functions. To find remaining Services and Unfeatured Functions.
        /// </summary>
        /// <param name="all_functions"></param>
        /// <param name="getter_setter_functions"></param>
        /// <returns></returns>
        FunctionPrototype[] filter_out_getter_setter_functions(FunctionPrototype[] all_functions, FunctionPrototype[] getter_setter_functions)
        {
            return _utils.FilterFunctions(all_functions, getter_setter_functions);
        }

        /// <summary>
        /// Pairing runs over every function, ordinary and macro alike.
        /// </summary>
        GetterSetterPair[] create_getter_setter_pairs(FunctionPrototype[] all_functions)
        {
            return _utils.FindGetterSetterPairs(all_functions).ToArray();
        }

        Variable[] parse_variables(string source_code)
        {
            return _parser.ParseExternedVariableDeclarations(source_code);
        }

        MacroConstant[] parse_constants(string source_code)
        {
            return _parser.ParseMacroConstants(source_code);
        }

        /// <summary>
        /// Lists each pair's getter function and then its setter function, in pair order.
        /// </summary>
        FunctionPrototype[] prepare_all_getter_setter_function_array(GetterSetterPair[] pairs)
        {
            List<FunctionPrototype> functions = new List<FunctionPrototype>();
            foreach (var pair in pairs)
            {
                functions.Add(pair.Getter.Function);
                functions.Add(pair.Setter.Function);
            }

            return functions.ToArray();
        }

        /// <summary>
        /// Ordinary prototypes are taken as parsed. Only macro prototypes are refined, and they are
        /// appended after the ordinary ones.
        /// </summary>
        FunctionPrototype[] parse_all_functions(string source_code)
        {
            List<FunctionPrototype> functions = new List<FunctionPrototype>();

            // Normal External Functions - Should not have a void type parameter!.
            functions.AddRange( _parser.ParseFunctionPrototypes(source_code));

            // Macro Functions - These methods may have void type parameters....
            var macro_methods = _parser.ParseMacroFunctionPrototypes(source_code, new string[] { }, false);

            // Detect bool functions.
            _utils.DetectInterrogators(macro_methods);
            // Both detections must run before FilterIllegalFunctions, which drops macros still
            // holding a void parameter. Interrogators get their bool return here, before services
            // are split off, so a void macro named like "isReady" is kept out of Services.
            _utils.DetectParameterTypes(macro_methods);

            macro_methods = _utils.FilterIllegalFunctions(macro_methods);

            functions.AddRange(macro_methods);

            return functions.ToArray();
        }
    }
}
