/*
 * Parses a single number for DefaultOperator, returning -1 when the text does not match the
 * pattern built by RegexModel.
 */
using RegexModeling;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace FormulaBaseLib
{
    class SimpleExpressionEvaluatorHelper
        : ISimpleExpressionEvaluatorHelper
    {
        public double Evaluate(string s)
        {
            string pattern = RegexModel.Only(RegexModel.DecimapOrExpPattern());
            if (Regex.IsMatch(s, pattern))
            {
                // Invariant culture makes '.' the decimal separator whatever the machine's locale.
                return Convert.ToDouble(s, CultureInfo.InvariantCulture);
            }
            return -1;
        }

        ICharValidator chrValidator = new CharValidator();

        public double Evaluate(string s, Func<string,double> Evaluator,Func<string,bool> Validator)
        {
            // Evaluator runs only after Validator accepts s; otherwise -1 is returned.
            if (Validator(s)) return Evaluator(s);
            return -1;
        }
    }
}
