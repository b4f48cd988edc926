/*
 * Contract for finding simple expressions in text and testing a whole string.
 */
using System.Collections.Generic;

namespace FormulaLib
{
    public interface ISimpleExpressionDetector
    {
        IEnumerable<string> Detect(string doc);
        bool IsExpression(string str);
    }
}
