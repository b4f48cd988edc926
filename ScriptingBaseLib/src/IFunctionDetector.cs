/*
 * Contract with a boolean test on a string and a string-to-string extraction.
 */
namespace ScriptingBaseLib
{
    public interface IFunctionDetector
    {
        bool HasFunction(string str);
        string ExtractFirst(string str);
    }
}
