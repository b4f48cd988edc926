/*
 * Finds the first identifier directly followed by '(' and uses bracket matching to find that
 * bracket's partner. HasFunction reports whether such a call has a closing bracket after its
 * opening one, and ExtractFirst returns the call text from the name through its bracketed
 * arguments.
 */
using HMatch;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ScriptingBaseLib
{
    class FunctionDetector_ : IFunctionDetector
    {
        private IIdentifierDetector Identifierdetector { get; set; }
        private IBracketMatching bracketMatching { get; set; }
        string funcCallPattern = null; 
        public FunctionDetector_(IIdentifierDetector Identifierdetector, IBracketMatching bracketMatching)
        {
            this.Identifierdetector = Identifierdetector;
            this.bracketMatching = bracketMatching;
            funcCallPattern = Identifierdetector.GetRegexPattern()+ "\\(";
            
        }

        public string ExtractFirst(string str)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int startIndex = 0;
            int EndIndex = 0;
            var match = Regex.Match(str, funcCallPattern);
            if (match.Success)
            {

               builder. Append (match.Value);
                var matchingIndex = match.Index;
             var identifierLength = match.Value.Length;
                // startIndex is the position of the '(' that ends the match: in "x+Max(1,2)" the
                // match "Max(" starts at 2 with length 4, giving 5.
                startIndex = matchingIndex + identifierLength-1;
            }
            if( new MatchingChar().IsMatchingChar(str[startIndex]))
            EndIndex = bracketMatching.GetMatchingIndex(str, startIndex);
            // The substring starts just after the '(' and, being EndIndex - startIndex characters
            // long, ends at index EndIndex inclusive.
            var content = str.Substring(match.Index + match.Value.Length, EndIndex - startIndex);

                builder.Append(content);
            return builder.ToString();
        }

        public bool HasFunction(string str)
        {
            int startIndex = 0;
            int EndIndex = 0;
            var match = Regex.Match(str, funcCallPattern);
            if (match.Success)
            {

               

                var matchingIndex = match.Index;
                var identifierLength = match.Value.Length;
                startIndex = matchingIndex + identifierLength - 1;
            }else
                return false;
            if (new MatchingChar().IsMatchingChar(str[startIndex]))
                EndIndex = bracketMatching.GetMatchingIndex(str, startIndex);
           
             
            // EndIndex stays 0 when the character at startIndex is not accepted by MatchingChar,
            // which makes the result false.
            return EndIndex > startIndex;
        }
    }
}
