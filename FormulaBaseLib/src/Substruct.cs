using System.Linq;
using System.Text.RegularExpressions;

namespace FormulaBaseLib
{
    /// <summary>
    /// Subtracts every later piece from the first, left to right: "10-2-3" gives 5.
    /// </summary>
    public class Substruct : IOperator
    {
        public IOperator NextOperator { get; set; }
        public bool HasOperator(string Expression)
        {
            // Requires a character other than a minus, * / % ^ or an exponent's e before a minus, so
            // a sign as in "-5", "2*-3" or "1e-5" is not treated as subtraction.
            return (Regex.IsMatch(Expression, @"\s*[^-*/%^eE]+-"));
        }

        public double Operate(string expression)
        {
            string e = expression.Trim();
            if (string.IsNullOrEmpty(e))
            {
                return 0;
            }
           
            // A leading minus is cut off before splitting and restored onto the first piece, so
            // "-5-2" splits into "-5" and "2".
            bool leadingMinus = e[0] == '-';
            if(HasOperator(e))
            {
                double result = 0;
                string[] splitValues =!leadingMinus? Regex.Split(e, @"(?<=[^-*/%^eE])-"):Regex.Split(e.Substring(1,e.Length-1), @"(?<=[^-*/%^eE])-");
                if (leadingMinus) splitValues[0] = "-" + splitValues[0];
                result = NextOperator.Operate(splitValues[0]);
                for (int i = 1; i < splitValues.Count(); i++)
                    result -= NextOperator.Operate(splitValues[i]);
                return result;
            }
            return NextOperator.Operate(expression);
        }
    }
}
