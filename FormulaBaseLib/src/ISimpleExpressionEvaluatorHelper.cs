/*
 * Turns number text into a double, optionally through caller-supplied validation and evaluation.
 */
using System;

namespace FormulaBaseLib
{
    internal interface ISimpleExpressionEvaluatorHelper
    {
        double Evaluate(string s);
        double Evaluate(string s, Func<string, double> Evaluator,Func<string,bool> Validator);
    }
}
