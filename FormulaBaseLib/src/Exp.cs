/*
 * Power link and last operator before DefaultOperator: splits on '^', evaluates the base through
 * NextOperator and raises it by each later piece in turn.
 */
using System.Linq;

namespace FormulaBaseLib
{
    class Exp : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return (Expression.Contains("^"));
        }

        public double Operate(string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                // Empty text counts as 0.
                return 0;
            }
            double result = 0;
            if (HasOperator(expression))
            {
                string[] splitValues = expression.Split('^');
                result = NextOperator.Operate(splitValues.First());
                if (splitValues.Count() > 1)
                {
                    for (int i = 1; i < splitValues.Count(); i++)
                    {
                        // Exponents are parsed directly with invariant culture, not through the
                        // chain, and applied left to right: "2^3^2" is (2^3)^2 = 64.
                        result = System.Math.Pow(result, System.Convert.ToDouble(splitValues[i], System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                return result;
            }
            return NextOperator.Operate(expression);
        }
    }
}
