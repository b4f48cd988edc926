/*
 * Finds the ')' that closes the '(' at the given index by counting parentheses from there. It
 * returns -1 for an index outside the string or when no match is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FormulaLib.Types
{
    class MatchingIndexFinder : IMatchingIndexFinder
    {
        char openParenthesis = '(';
        char closeParenthesis = ')';
        public int GetMatchingIndex(string s, int index)
        {
            var stack = new Stack<char>();
            if (index < 0 || index > s.Length)
                return -1;
            for (int i = index; i < s.Length; i++)
            {
                if (s[i] == openParenthesis)
                    stack.Push(s[i]);
                if (s[i] == closeParenthesis && stack.Count() > 0)
                    stack.Pop();
                // Example: in "(a(b))" from index 0 the count goes 1, 2, 1, 0, so 5 is returned;
                // the index must point at '(', since only the start position is skipped.
                if (i != index && stack.Count() == 0)
                    return i;
            }

            return -1;
        }

    }
}
