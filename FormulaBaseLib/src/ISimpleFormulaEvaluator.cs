/*
 * Evaluates a formula string, extending IValueEvaluator from ScriptingBaseLib.
 */
using ScriptingBaseLib;

namespace FormulaBaseLib
{
    public interface ISimpleFormulaEvaluator:IValueEvaluator
    {
        object Evaluate(string expression);
    }
}
