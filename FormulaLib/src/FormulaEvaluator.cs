/*
 * Public entry point that resolves the registered IFormulaEvaluator from the library's Unity
 * container once, at construction, and hands every Evaluate call to it.
 */
using Unity;
using ScriptingBaseLib;

namespace FormulaLib
{
    public class FormulaEvaluator : IFormulaEvaluator,IValueEvaluator
    {
        IFormulaEvaluator evaluator;
        public FormulaEvaluator()
        {
            evaluator = InitAssembly.container.Resolve<IFormulaEvaluator>();
        }

        public double Evaluate(string s)
        {
            return evaluator.Evaluate(s);
        }
        /// <summary>
        /// Returns the same double as the typed overload, boxed as an object.
        /// </summary>
        object IValueEvaluator.Evaluate(string str)
        {
            return evaluator.Evaluate(str);
        }
    }
}
