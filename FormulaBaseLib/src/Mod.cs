/*
 * Remainder link of the chain: splits on '%', evaluates each piece with NextOperator and takes the
 * remainder left to right, so "17%5%2" gives 0.
 */
using System.Linq;

namespace FormulaBaseLib
{
    class Mod : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return (Expression.Contains("%"));
        }

        public double Operate(string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return 0;
            }
            double result = 0;
            if (HasOperator(expression))
            {
                string[] splitValues = expression.Split('%');
                result = NextOperator.Operate(splitValues[0]);
                if(splitValues.Count()>1)
                {
                    // C# remainder on doubles keeps the dividend's sign and allows fractions:
                    // 7.5%2 is 1.5.
                    for (int i = 1; i < splitValues.Count(); i++)
                        result %= NextOperator.Operate(splitValues[i]);
                }
                return result;
            }
            // Text without '%' passes on unchanged.
            return NextOperator.Operate(expression);
        }
    }
}
