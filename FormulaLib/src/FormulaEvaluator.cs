using Unity;
using ScriptingBaseLib;
using FormulaBaseLib;

namespace FormulaLib
{
    /// <summary>
    /// Public entry point that forwards to whatever IFormulaEvaluator the container resolves, which
    /// InitAssembly maps to FormulaEvaluator_.
    /// </summary>
    public class FormulaEvaluator : IFormulaEvaluator,IValueEvaluator
    {
        IFormulaEvaluator evaluator;
        public FormulaEvaluator()
        {
            // Reading InitAssembly.container runs the static registration once before the first
            // resolve.
            evaluator = InitAssembly.container.Resolve<IFormulaEvaluator>();
        }

        public double Evaluate(string s)
        {
            // The explicit double cast is needed because the IValueEvaluator view of the resolved
            // evaluator returns object.
            return (double)evaluator.Evaluate(s);
        }
        object IValueEvaluator.Evaluate(string str)
        {
            return evaluator.Evaluate(str);
        }
    }
}
