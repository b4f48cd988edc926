/*
 * Finds the bracket that balances the one at a given index and returns the text between them.
 * GetMatchingIndex walks in the direction the injected IMatchingChar gives, GetContent cuts out
 * the span, and GetAllTopLevelContent repeats this over the first '(' until none is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HMatch
{
    public class BracketMatching : IBracketMatching
    {
        IMatchingChar matchingChar;

        public BracketMatching(IMatchingChar matchingChar)
        {
            this.matchingChar = matchingChar;
        }

        public IEnumerable<string> GetAllTopLevelContent(string str)
        {
            ICollection<string> contents = new List<string>();
            
            // Each pass takes the content of the first '(' and removes every copy of "(content)".
            // For example, "a(b)c(d(e))" yields "b", then "d(e)", and leaves "ac". An unmatched
            // '(' gives "" and no change, which ends the loop.
            while(str.Contains("("))
            {
               string content = GetFirstContent(str);
               contents.Add(content);
               string next = str.Replace("(" + content + ")", "");
               if (next == str) break;
               str = next;
            }
            
            return contents;
        }

        public string GetFirstContent(string str)
        {
            if (!str.Contains("(")) return "";

            int startIndex = str.IndexOf("(");
            return GetContent(str, startIndex);
        }

        public string GetContent(string str, int CurrentIndex)
        {
            int endIndex = GetMatchingIndex(str, CurrentIndex);
            if (endIndex == -1) return "";
            // Min and Abs let a closing start index work as well: in "(ab)", starting from 3
            // matches 0 and gives "ab".
            return str.Substring(Math.Min(endIndex, CurrentIndex) + 1, Math.Abs(endIndex - CurrentIndex) - 1);
        }

        public int GetMatchingIndex(string str, int CurentIndex)
        {
            Stack<char> stack = new Stack<char>();
            
            var ch = str[CurentIndex];
            var matchingchar = matchingChar.GetMatchingChar(ch);
            if (!matchingChar.IsMatchingChar(ch)) return -1;
            
            var dir = matchingChar.GetMatchingDir(ch);

            // The start bracket itself is pushed first, so the count reaches zero only at its
            // partner. For example, "(a(b))" from 0 returns 5, and -1 comes back if the string
            // ends first.
            for (int i = CurentIndex; i >= 0 && i < str.Length; )
            {
                if (str[i] == ch) stack.Push(ch);
                if (str[i] == matchingchar) stack.Pop();
                if (stack.Count() == 0) return i;
                
                if (dir == MatchingDirection.forword) i++;
                else i--;
            }
            return -1;
        }
    }
}
