using System.Text.RegularExpressions;
namespace ScriptingBaseLib
{
    public class IdentifierDetector : IIdentifierDetector
    {
        /// <summary>
        /// identifierPattern is unanchored and finds an identifier anywhere; wholeIdentifierPattern accepts only a whole
        /// string that is one identifier.
        /// </summary>
        string identifierPattern = @"_*[a-zA-Z]\w*";
        string wholeIdentifierPattern = @"^_*[a-zA-Z]\w*$";
        public string GetFirstValidIdentifier(string str)
        {
            return Regex.Match(str, identifierPattern).Value;
        }

        public string GetRegexPattern()
        {
            return identifierPattern;
        }

        public bool IsValidIdentifer(string str)
        {
            return Regex.IsMatch(str, wholeIdentifierPattern); 
        }
    }
}
