/*
 * Contract that validates a string, exposes a regex pattern and extracts from text.
 */
namespace ScriptingBaseLib
{
    public interface IIdentifierDetector
    {
        bool IsValidIdentifer(string str);
        string GetRegexPattern();
        string GetFirstValidIdentifier(string str);
    }
}
