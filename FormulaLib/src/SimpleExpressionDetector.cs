/*
 * Finds arithmetic runs of the form number, operator, number and so on, using a pattern built from
 * RegexModel parts.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using RegexModeling;

namespace FormulaLib
{
    /// <summary>
    /// (5+3)
    /// </summary>
    public class SimpleExpressionDetector : ISimpleExpressionDetector
    {
        string pattern { get; set; }
        public SimpleExpressionDetector()
        {
            // The number-operator pair repeats zero or more times, so the pattern also matches a
            // lone number.
            this.pattern = string.Format(@"(({0}{1})*{2})" ,
                RegexModel.DecimapOrExpPattern(),RegexModel.MathematicalOperatorPattern(),RegexModel.DecimapOrExpPattern());
        }
        public IEnumerable<string> Detect(string doc)
        {
            // Matches are non-overlapping and kept in order of position.
            var matchs = Regex.Matches(doc, this.pattern);
            var exps = new List<string>();
            foreach(Match match in matchs)
            {
                exps.Add(match.Value);
            }
            return exps;
        }

        public bool IsExpression(string str)
        {
           
            // Tests the same pattern wrapped by RegexModel.Only instead of searching within the
            // string.
            return Regex.IsMatch(str, RegexModel.Only(this.pattern));
        }
    }
}
