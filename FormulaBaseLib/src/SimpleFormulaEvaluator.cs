/*
 * Evaluates an arithmetic formula: strips whitespace, collapses sign runs, then passes the text
 * down a chain of operator links ending in number parsing.
 */
using System.Text.RegularExpressions;

namespace FormulaBaseLib
{
    public class SimpleFormulaEvaluator : ISimpleFormulaEvaluator
    {
        IOperator Add = new Add();
        IOperator Substract = new Substruct();
        IOperator Multiply = new Multiply();
        IOperator Divide = new Divide();
        IOperator Mod = new Mod();
        IOperator Exp = new Exp() { NextOperator = new DefaultOperator() };
        IUnarrayOperator unarrayOperator = new UnarrayOperator();
        public object Evaluate(string expression)
        {
            expression=Regex.Replace(expression, @"\s", "");
            expression=unarrayOperator.Resolve(expression);
            // Links are wired on each call; operators split earlier bind looser, so "2+3*4" splits
            // to 2 and 12, giving 14.
            Mod.NextOperator = Exp;
            Divide.NextOperator = Mod;
            Multiply.NextOperator = Divide;
            Substract.NextOperator = Multiply;
            Add.NextOperator = Substract;
            return Add.Operate(expression);
        }
    }
}
