/*
 * First link of the operator chain: splits on every '+', passes each piece to NextOperator and
 * sums the results.
 */
using System.Linq;

namespace FormulaBaseLib
{
    public class Add : IOperator
    {
        public IOperator NextOperator { get; set; }

        public bool HasOperator(string Expression)
        {
            return (Expression.Contains("+"));
        }

        public double Operate(string expression)
        {
            if (HasOperator(expression))
            {
                string[] splitValues = expression.Split('+');
                // Empty pieces are dropped, so a leading '+' as in "+5" gives 5.
                var values = splitValues.Where(x => (!(string.IsNullOrEmpty(x)))).ToList();
                return values.Sum(x => NextOperator.Operate(x));
            }
            return NextOperator.Operate(expression);
        }
    }
}
