/*
 * Declares a two-method string-to-string contract: Replace and ReplaceBack.
 */
namespace ScriptingBaseLib
{
    public interface IComaReplacerInsideBracket
    {
        string  Replace ( string str);
        string ReplaceBack(string str);
    }
}
