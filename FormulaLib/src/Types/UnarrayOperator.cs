/*
 * Handles leading minus signs and runs of signs in number strings. Evaluate peels one leading '-'
 * at a time and negates the rest, so "--5" gives 5; a string that is neither accepted nor led by a
 * minus gives -1. Resolve folds a run of signs into one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using FormulaBaseLib;

namespace FormulaLib.Types
{
    interface IUnarrayOperator
    {
        double Evaluate(string s);
        string Resolve(string s);
        double Evaluate(string s, Func<string, double> Evaluator, Func<string, bool> Validator);
    }




    class UnarrayOperator : IUnarrayOperator
    {
        ICharValidator chrValidator = new CharValidator();

        /// <summary>
        /// The caller supplies the parse and the acceptance test; an accepted string with no
        /// leading '-' is parsed directly.
        /// </summary>
        public double Evaluate(string s, Func<string, double> Evaluator, Func<string, bool> Validator)
        {
            if (s[0] != '-' && Validator(s))
                return Evaluator(s);
            if (s.TrimStart().FirstOrDefault() == '-')
            {
                return this.Evaluate(s.TrimStart().Substring(1), Evaluator, Validator) * -1;
            }
            return -1;


        }

        public double Evaluate(string s)
        {
            // A '-' passes the regex test only right after e or E, so "-2.5" fails it and is
            // stripped to "2.5", then negated.
            if (!Regex.IsMatch(s, "(?<![eE])-") && chrValidator.ContainsOnly(s, $"0123456789.eE-"))
                return Convert.ToDouble(s, CultureInfo.InvariantCulture);
            if (s.TrimStart().FirstOrDefault() == '-')
            {
                return this.Evaluate(s.TrimStart().Substring(1)) * -1;
            }
            return -1;
        }

        public string Resolve(string s)
        {
            var hasSignRun = Regex.IsMatch(s, "[+-]{2,20}");
            if (hasSignRun)
            {
                var value = Regex.Match(s, "[+-]{2,20}").Value;
                // Example: "3+-2" holds the run "+-" with one minus, so it becomes "3-2", and
                // "5--2" becomes "5+2". Only the first run found is folded, but every copy of that
                // exact run is replaced.
                var minusCount = value.ToArray().ToList().Count(x => x == '-');
                var sign = minusCount % 2 == 0 ? "+" : "-";
                return s.Replace(value, sign);
            }
            return s;

        }

    }
}
