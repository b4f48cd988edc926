/*
 * Contract for a yes-or-no check of a formula string.
 */
namespace FormulaLib.Classes
{
    public interface ISimpleFormulaValidator
    {
        bool Validate(string exp);
    }
}
