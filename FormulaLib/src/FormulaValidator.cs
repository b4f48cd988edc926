/*
 * Checks a formula that may contain parentheses by validating innermost text first. Without '('
 * the simple validator decides. Otherwise the first top-level group is validated recursively,
 * replaced by "1", and the shortened string is validated again. Groups are thus removed one per
 * pass until none remain, and unbalanced parentheses fail at once.
 */
using System.Linq;
using FormulaLib.Classes;

namespace FormulaLib
{
    public class FormulaValidator : IFormulaValidator
    {
        ISimpleFormulaValidator SimpleFormulaValidator;
        IParenthesesExtractor extractor;
       public FormulaValidator(IParenthesesExtractor extractor, ISimpleFormulaValidator SimpleFormulaValidator)
        {
            this.SimpleFormulaValidator = SimpleFormulaValidator;
            this.extractor = extractor;
        }
       
        public bool Validate(string s)
        {
            if (!s.Contains("("))
                return SimpleFormulaValidator.Validate(s);
            var isExt = extractor.IsExtractable(s);
            if (isExt)
            {
                var innerExps = extractor.Extract(s);

                foreach (var innerExp in innerExps)
                {
                    var ret = Validate(innerExp);
                    if (ret)
                    {
                        // Example: "(2+3)*4" becomes "1*4", which then goes to the simple
                        // validator.
                        s = s.Replace($"({innerExp})", "1");
                        return Validate(s);
                    }
                    else return false;
                }
                return true;
            }
            return false;

        }

    }
}
