/*
 * Contract for checking that a string's parentheses are balanced.
 */
namespace FormulaLib
{
    public interface IParenthesesValidator
    {
        bool Validate(string s);
    }
}
