/*
 * Contract that evaluates a string and returns the result as an object.
 */
namespace ScriptingBaseLib
{
    public interface IValueEvaluator
    {
      object Evaluate ( string str);
    }
}
