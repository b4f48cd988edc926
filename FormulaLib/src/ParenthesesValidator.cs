/*
 * Reports whether parentheses are balanced: each ')' must close an earlier '(' and none may stay
 * open, so ")(" and "(()" fail while other characters and the empty string pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FormulaLib
{
    class ParenthesesValidator : IParenthesesValidator
    {
        public bool Validate(string s)
        {
            var stack = new Stack<char>();
            foreach (var c in s.ToCharArray().ToList())
            {
                if (c == '(') stack.Push('(');
                if (c == ')')
                    if (stack.Count() > 0) stack.Pop();
                    else return false;
            }
            return stack.Count() == 0;
        }

  

    }
}
