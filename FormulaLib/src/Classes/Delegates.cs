/*
 * Declares Operation: takes an expression and a next Operation, returns a double.
 */
namespace FormulaLib.Classes
{
    public delegate double Operation(string Expression, Operation NextOperation);
}
