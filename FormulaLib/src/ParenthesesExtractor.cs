/*
 * Returns the contents of each top-level parenthesised group in order, using the matching-index
 * finder to jump from each '(' to its closing ')'; nested groups stay inside their parent's text.
 */
using System.Collections.Generic;
using FormulaLib.Types;

namespace FormulaLib
{
    internal class ParenthesesExtractor : IParenthesesExtractor
    {
        IParenthesesValidator validator;
        IMatchingIndexFinder matcingIndexFinder;
        public ParenthesesExtractor(IParenthesesValidator validator, IMatchingIndexFinder matcingIndexFinder)
        {
            this.validator = validator;
            this.matcingIndexFinder = matcingIndexFinder;
        }
        public IEnumerable<string> Extract(string s)
        {
            int startIndex = s.IndexOf('(');
            IList<string> exps = new List<string>();
            // Unbalanced input gives null rather than a list, and balanced input without '(' gives
            // an empty list.
            if (validator.Validate(s))
            {
                // Example: "(1+2)*(3+(4))" yields "1+2", then the scan resumes after index 4 and
                // yields "3+(4)".
                for (int i = startIndex; startIndex != -1 && i < s.Length; i++)
                {
                    int beginIndex = s.IndexOf('(', i);
                    int endIndex = matcingIndexFinder.GetMatchingIndex(s, beginIndex);
                    // When no further '(' exists, beginIndex is -1, for which the finder returns
                    // -1, ending the scan.
                    if (endIndex == -1)
                    {
                        break;
                    }
                    exps.Add(s.Substring(beginIndex + 1, endIndex - beginIndex - 1));
                    i = endIndex;
                }
                return exps;
            }
            return null;
        }
        public bool IsExtractable(string s)
        {
            return (validator.Validate(s) && s.Contains("(")) ? true : false;
        }
    }
}
