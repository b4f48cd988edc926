/*
 * Splits the argument text inside the first bracket pair of a call into separate argument strings.
 * When that text holds nested brackets, commas inside them are masked before the split on ',' and
 * restored in each piece, so a nested call such as Pow(2,3) stays one argument.
 */
using HMatch;
using System.Collections.Generic;
using System.Linq;

namespace ScriptingBaseLib
{
    class ParameterExtractor_:IParameterExtractor
    {
        private IBracketMatching bracketMatching { get; set; }
        private IComaReplacerInsideBracket comaReplacer { get; set; }
        public ParameterExtractor_(IBracketMatching bracketMatching, IComaReplacerInsideBracket comaReplacer)
        {
            this.bracketMatching = bracketMatching;
            this.comaReplacer = comaReplacer;
        }
        public IEnumerable<string> Extract(string FuncCallStr)
        {
            var funcCallArgs = bracketMatching
                           .GetContent(FuncCallStr,
                                        FuncCallStr.IndexOf('('));

             bool IsPresentBracketInsideBracket = funcCallArgs.Contains("(");
            var functionArgs = IsPresentBracketInsideBracket?
                                    comaReplacer.Replace(funcCallArgs): funcCallArgs;

            // Split keeps empty entries, so an empty argument text yields one empty string.
            var allArgs = functionArgs.Split(',');
            return  !IsPresentBracketInsideBracket? allArgs.ToList(): 
                allArgs.Select(x => comaReplacer.ReplaceBack(x));
        }
    }
}
