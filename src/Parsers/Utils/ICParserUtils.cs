/*
 * Declares the steps that sort parsed prototypes: getter and setter pairing, service picking, and
 * filtering. Two members return nothing, so any result they have can only be left in the elements
 * of the array passed to them.
 */
using System.Collections.Generic;

namespace BelreNor.Parsers.Utils
{
    /// <summary>
    /// Sorts parsed functions for LogicalCFileParser.
    /// </summary>
    public interface ICParserUtils
    {
        List<GetterSetterPair> FindGetterSetterPairs(FunctionPrototype[] functions);
        FunctionPrototype[] FindServices(FunctionPrototype[] functions);
        FunctionPrototype[] FilterFunctions(FunctionPrototype[] functions, FunctionPrototype[] to_filter);
        void DetectInterrogators(FunctionPrototype[] raw_funcs);
        void DetectParameterTypes(FunctionPrototype[] raw_funcs);
        FunctionPrototype[] FilterIllegalFunctions(FunctionPrototype[] raw_funcs);
    }
}
