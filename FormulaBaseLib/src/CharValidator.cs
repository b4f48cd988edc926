/*
 * Boolean checks on which characters a string holds, measured against a set of characters.
 */
using System.Linq;

namespace FormulaBaseLib
{
    public class CharValidator:ICharValidator
    {
        public bool ContainsOnly(string s, string charSet)
        {
            // An empty s passes, since All over no items is true.
            return s.All(x => charSet.Contains(x));
        }

        public bool NotContains(string s, string charSet)
        {
            return s.All(x =>!charSet.Contains(x));
        }

        public bool ContainsOnceOnly(string s, string charSet)
        {
            // Every character of charSet must occur exactly once in s; "aab" fails for charSet "a"
            // because 'a' occurs twice.
            return (charSet.All(x =>s.Count(y=>x.Equals(y))==1));
        }

        public bool ContainOnceOrNot(string s,string charSet)
        {
            return charSet.All(x => s.Count(y => x.Equals(y)) == 1 || s.Count(y => x.Equals(y)) == 0);
        }

        public bool MustContains(string s, char c)
        {
            return s.Contains(c);
        }

        public bool MustContains(string s,string charSet)
        {
            return charSet.All(x => s.Contains(x));
        }
    }
}
