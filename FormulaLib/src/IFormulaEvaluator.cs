namespace FormulaLib
{
    /// <summary>
    /// Evaluates a whole formula, parentheses and function calls included, to its value.
    /// </summary>
    public interface IFormulaEvaluator
    {
        double Evaluate(string s);
    }
}
