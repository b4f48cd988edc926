/*
 * Division link of the chain: splits on '/', evaluates each piece with NextOperator and divides
 * left to right, so "8/2/2" gives 2.
 */
using System.Linq;

namespace FormulaBaseLib
{
    class Divide : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return (Expression.Contains("/"));
        }

        public double Operate(string expression)
        {
            // Empty text, as the piece after a trailing '*' split off by Multiply, counts as 0.
            if (string.IsNullOrEmpty(expression))
            {
                return 0;
            }
            double result = 0;
            if (HasOperator(expression))
            {
                string[] splitValues = expression.Split('/');
                result = NextOperator.Operate(splitValues[0]);
                if (splitValues.Count() > 1)
                {
                    for (int i = 1; i < splitValues.Count(); i++)
                        result /= NextOperator.Operate(splitValues[i]);
                }
                return result;
            }
            // Without a '/', the text goes unchanged to the next link.
            return NextOperator.Operate(expression);
        }
    }
}
