/*
 * Rewrites expression text before evaluation, returning the resolved string.
 */
namespace FormulaBaseLib
{
    internal interface IUnarrayOperator
    {
        string Resolve(string s);
    }
}
