/*
 * Contract for the string character checks that CharValidator implements; charSet is read as a set
 * of single characters.
 */
namespace FormulaBaseLib
{
    public interface ICharValidator
    {
        bool ContainsOnly(string s, string charSet);

        bool NotContains(string s, string charSet);

        bool ContainsOnceOnly(string s, string charSet);

        bool ContainOnceOrNot(string s, string charSet);

        bool MustContains(string s, char c);
        bool MustContains(string s, string charSet);
    }
}
