/*
 * Contract for deciding whether a formula string is well formed.
 */
namespace FormulaLib
{
    public interface IFormulaValidator
    {
        bool Validate(string s);
    }
}
