/*
 * Contract for finding parenthesised groups and testing whether a string has any.
 */
using System.Collections.Generic;

namespace FormulaLib
{
    public interface IParenthesesExtractor
    {
        IEnumerable<string> Extract(string s);
        bool IsExtractable(string s);
    }
}
