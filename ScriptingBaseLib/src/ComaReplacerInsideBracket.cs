/*
 * Hides the commas inside each top-level bracketed group behind the marker held in replacer, so
 * that splitting on ',' keeps such groups whole, and later turns the marker back into commas.
 * Replace must run on the whole text before the split, and ReplaceBack on each piece after it.
 */
using HMatch;
using System.Linq;
using System.Text.RegularExpressions;

namespace ScriptingBaseLib
{
    class ComaReplacerInsideBracket : IComaReplacerInsideBracket
    {
        private IBracketMatching bracketMatching;
        string replacer = "#Coma#";
        public ComaReplacerInsideBracket(IBracketMatching bracketMatching)
        {
            this.bracketMatching = bracketMatching;
        }
        public string Replace(string str)
        {
            var allContents = bracketMatching.GetAllTopLevelContent(str);
            foreach (var item in allContents)
            {
                string strContnt = string .Format("({0})",item);
                  string replacedStr=  Regex.Replace(strContnt, ",", replacer);
                str = str.Replace(strContnt, replacedStr);
            }
            return str;
        }

        public string ReplaceBack(string str)
        {
            if (!str.Contains(replacer))
                return str;
            else{
                return Regex.Replace(str, replacer, ",");
            }
        }

    }

 
}
