/*
 * End of the operator chain: accepts any text and parses it as a number through
 * SimpleExpressionEvaluatorHelper, never calling NextOperator.
 */
namespace FormulaBaseLib
{
    public class DefaultOperator : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return true;
        }

        public double Operate(string expression)
        {
            var evaluator = new SimpleExpressionEvaluatorHelper();
        	return evaluator.Evaluate(expression);
        }
    }
}
