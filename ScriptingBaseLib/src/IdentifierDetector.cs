using System.Text.RegularExpressions;
namespace ScriptingBaseLib
{
    public class IdentifierDetector : IIdentifierDetector
    {
        /// <summary>
        /// pattern1 is unanchored and finds an identifier anywhere; pattern accepts only a whole
        /// string that is one identifier.
        /// </summary>
        string pattern1 = @"_*[a-zA-Z]\w*";
        string pattern = @"^_*[a-zA-Z]\w*$";
        public string GetFirstValidIdentifier(string str)
        {
         string p=   Regex.Match(str, pattern1).Value;
            return p;
        }

        public string GetRegexPattern()
        {
            return pattern1;
        }

        public bool IsValidIdentifer(string str)
        {
            return Regex.IsMatch(str, pattern); 
        }
    }
}
