/*
 * Collapses runs of '+' and '-' signs into one sign before splitting.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace FormulaBaseLib
{
    class UnarrayOperator : IUnarrayOperator
    {
        public string Resolve(string s)
        {
            bool hasSignRun = Regex.IsMatch(s,@"[+-]{2,20}");
            if(hasSignRun)
            {
            do
                {
                    string pattern = @"[+-]{2,20}";
                    Match m = Regex.Match(s, pattern);
                    string signRun = m.Value;
                    int CountNegativeNumber = signRun.ToArray().ToList().Count(x => x == '-');
                    // Parity of minuses picks the sign: "--" becomes "+", "+-" or "---" become
                    // "-".
                    string replace = CountNegativeNumber % 2 == 0 ? "+" : "-";
                    // Replace rewrites every copy of the run; the loop repeats until no run of two
                    // signs remains.
                    s = s.Replace(signRun, replace);
                }
                while(Regex.IsMatch(s,@"[+-]{2,20}"));
            }
            return s;
        }
    }
}
