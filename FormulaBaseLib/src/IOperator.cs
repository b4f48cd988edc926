/*
 * Link in an operator chain whose Operate turns expression text into a double.
 */
namespace FormulaBaseLib
{
    public interface IOperator
    {
        IOperator NextOperator { get; set; }
        bool HasOperator(string Expression);
        double Operate(string expression);
    }
}
