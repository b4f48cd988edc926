/*
 * Multiplication link of the chain, reached after Substruct: splits on '*', evaluates each piece
 * with NextOperator and multiplies left to right.
 */
using System.Linq;

namespace FormulaBaseLib
{
    class Multiply : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return (Expression.Contains("*"));
        }

        public double Operate(string expression)
        {
            // Empty text counts as 0.
            if (string.IsNullOrEmpty(expression))
            {
                return 0;
            }
            double result = 0;
            if (HasOperator(expression))
            {
                // Splitting on '*' before Divide sees the text makes "8/2*2" become 8/2 times 2,
                // giving 8.
                string[] splitValues = expression.Split('*');
                result = NextOperator.Operate(splitValues[0]);
                if (splitValues.Count() > 1)
                {
                    for (int i = 1; i < splitValues.Count(); i++)
                        result *= NextOperator.Operate(splitValues[i]);
                }
                return result;
            }
            return NextOperator.Operate(expression);
        }
    }
}
