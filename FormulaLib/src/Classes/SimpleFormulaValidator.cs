/*
 * Checks that a formula without parentheses is numbers joined by operators. The input is cut at
 * every /, *, ^ and %, and each piece must match either the single-number pattern or the
 * signed-chain pattern.
 */
using System.Text.RegularExpressions;
using System.Linq;
using RegexModeling;

namespace FormulaLib.Classes
{
    
    public class SimpleFormulaValidator : ISimpleFormulaValidator
    {
        string numberPattern = RegexModel.DecimalOrFractionOrExp();
        string singleNumberPattern = "";
        string signedChainPattern = "";
        public SimpleFormulaValidator()
        {
            singleNumberPattern = RegexModel.Only(numberPattern);
            // Needs at least one number-sign pair before the final number, so it matches "2+3" and
            // "4-1-6"; a lone number is left to singleNumberPattern.
            signedChainPattern = $"^({numberPattern}{"[+-]"})+{numberPattern}$";
           
        }
        public bool Validate(string exp)
        {
            // Example: "2+3*4-1" splits into "2+3" and "4-1", both signed chains, so it passes.
            var steps = exp.Split('/', '*', '^', '%');
            return steps.All(x =>
            Regex.IsMatch(x, RegexModel.Or(singleNumberPattern, signedChainPattern))) ;
        }
    }
}
