/*
 * Holds the results of analysing one C header: raw declarations, plus the function list split into
 * getter/setter pairs and their functions, services and the remaining returning functions.
 */
using System;

namespace BelreNor.Parsers.Utils
{
    public class LogicalCHeader
    {
        public String[] IncludedHeaderFiles { get; set; }
        public MacroConstant[] DeclaredConstants { get; set; }
        public Typedef[] DeclaredTypes { get; set; }
        public Variable[] ExternedVariables { get; set; }
        public FunctionPrototype[] AllFunctions { get; set; }
        public FunctionPrototype[] Services { get; set; }
        public GetterSetterPair[] GetterSetterPairs { get; set; }
        public FunctionPrototype[] GetterSetterFunctions { get; set; }
        public FunctionPrototype[] ReturningFunctions { get; set; }

        /// <summary>
        /// Every array starts empty, not null, so a header in which nothing is found still gives
        /// callers arrays they can iterate.
        /// </summary>
        public LogicalCHeader()
        {
            AllFunctions = new FunctionPrototype[] { };
            Services = new FunctionPrototype[] { };
            GetterSetterPairs = new GetterSetterPair[] { };
            GetterSetterFunctions = new FunctionPrototype[] { };
            ReturningFunctions = new FunctionPrototype[] { };
            ExternedVariables = new Variable[] { };
            DeclaredConstants = new MacroConstant[] { };
            IncludedHeaderFiles = new string[] { };
            DeclaredTypes = new Typedef[] { };
        }
    }
}
