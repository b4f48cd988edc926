/*
 * Static helpers return regular expression fragments as plain strings; nothing is compiled or
 * matched here. Small combinators wrap their arguments in groups, named groups, anchors or
 * lookaround assertions so the results nest safely inside one another. Number, date, time and
 * arithmetic patterns are assembled by feeding smaller patterns into those combinators, and each
 * public one has an overload that puts the same text in a named group. In the alternations the
 * order of alternatives matters, because .NET takes the first one that succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RegexModeling
{
    public class RegexModel
    {
        public static string Create(string name, string pattern)
        {
            return string.Format("(?<{0}>{1})", name, pattern);
        }

        /// <summary>
        /// Joins the alternatives with | and adds an inner group before naming, so Create("n",
        /// new[] {"a","b"}) gives (?&lt;n&gt;(a|b)); an empty sequence gives (?&lt;n&gt;()), which
        /// matches the empty string.
        /// </summary>
        public static string Create(string name, IEnumerable<string> Patterns)
        {
            string alternatives = string.Join("|", Patterns.ToArray<string>());
            return Create(name, "(" + alternatives + ")");
        }

        public static string Or(params string[] patterns)
        {
            // With no arguments the result is (), which matches empty input; the outer group keeps
            // the | from splitting whatever the result is later concatenated with.
            StringBuilder builder = new StringBuilder();

            builder.Append("(");
            builder.Append(string.Join("|", patterns));
            builder.Append(")");
            return builder.ToString();
        }

        //this always means There are two pattern(i.e p1,p2),first is the significant part ,second may not exist, but it may exit
        //please don't combine expressions which are only significant part like this
        public static string Combine(string p1, string p2)
        {

            // Combine("a","b") gives (ab|(a|b)): the joined form comes first so the longer match
            // is preferred, then either piece alone.
            return Or(p1 + p2, Or(p1, p2));
        }

        //this version is used to create named grouping
        public static string Combine(string name, string p1, string p2)
        {
            return Create(name, Or(p1 + p2, Or(p1, p2)));          
        }

        //don't more than three patterns
        public static string Combine(string name, string p1, string p2, string p3)
        {
            // Alternatives are single patterns, then joined pairs, with no three-piece concatenation;
            // the singles are tried first, so a pair is taken where a later constraint needs it.
            return Create(name, Or(p1, p2, p3,
                                   p1 + p2, p1 + p3, p2 + p3));
        }


        public static string Only(string Pattern)
        {
            return "^" + Pattern + "$";
        }

        public static string FromStartOfLine(string Pattern)
        {
            return "^" + Pattern;
        }

        public static string UpToEndOfLine(string Pattern)
        {
            return Pattern + "$";
        }

        public static string And(params string[] patterns)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("(");
            builder.Append(string.Join("", patterns));
            builder.Append(")");
            return builder.ToString();
        }


        //The Only  use it occurs ahead of Pattern . But donnot preceed any pattern.       
        public static string LookAhead(string Pattern, string PatterFollowed)
        {
            // PatterFollowed is checked but not consumed, so it stays out of the matched text.
            return string.Format("{0}(?={1})", Pattern, PatterFollowed);
        }


        public static string LookAhead(string Pattern, params string[] PatternsFollowed)
        {

            StringBuilder followedPattern = new StringBuilder();
            // Each follower becomes its own lookahead at the same position, so all must match:
            // LookAhead("x","a","b") gives x(?=a)(?=b).
            foreach (string follower in PatternsFollowed)
                followedPattern.AppendFormat("(?={0})", follower);
            return string.Format("{0}{1}", Pattern, followedPattern.ToString());
        }


        //Besides the pattern doesn't match,it is with no constraint following.
        public static string NagetiveLookAhead(string Pattern, string PatterFollowed)
        {
            return string.Format("{0}(?!{1})", Pattern, PatterFollowed);
        }

        //Besides the pattern doesn't match,it is with no constraint following.
        public static string NagetiveLookAhead(string Pattern, params string[] PatternsFollowed)
        {

            StringBuilder followedPattern = new StringBuilder();
            foreach (string follower in PatternsFollowed)
                followedPattern.AppendFormat("(?!{0})", follower);
            return string.Format("{0}{1}", Pattern, followedPattern.ToString());
        }



        public static string LookBehind(string Pattern, string PatternPreceed)
        {
            return string.Format("(?<={0}){1}", PatternPreceed, Pattern);
        }

        public static string LookBehind(string Pattern, params string[] PatternsPrecced)
        {
            StringBuilder PrecceedPattern = new StringBuilder();
            foreach (string preceding in PatternsPrecced)
                PrecceedPattern.AppendFormat("(?<={0})", preceding);
            // Format index 1 holds the lookbehinds, placed before Pattern so each tests the text
            // just preceding it; all of them must match.
            return string.Format("{1}{0}", Pattern, PrecceedPattern.ToString());
        }


        public static string NagetiveLookBehind(string Pattern, string PatternPreceed)
        {
            return string.Format("(?<!{0}){1}", PatternPreceed, Pattern);
        }


        public static string NagetiveLookBehind(string Pattern, params string[] PatternsPrecceded)
        {
            StringBuilder Preceeded = new StringBuilder();
            foreach (string preceding in PatternsPrecceded)
                Preceeded.AppendFormat("(?<!{0})", preceding);
            return string.Format("{1}{0}", Pattern, Preceeded.ToString());
        }


        public static string LookAround(string Pattern, string PatternPrecceeded, string PatternFollowed)
        {
            return string.Format("(?<={0}){1}(?={2})", PatternPrecceeded, Pattern, PatternFollowed);
        }

        public static string LookAround(string Pattern,IEnumerable<string> PatternsPrecceeded, IEnumerable<string> PatternsFollowed)
        {
            string PrecPattern = string.Join("", PatternsPrecceeded.Select(x =>
                string.Format("(?<={0})", x)));

            string FollowPattern = string.Join("", PatternsFollowed.Select(x =>
                string.Format("(?={0})", x)));
            return string.Format("(?<={0}){1}(?={2})", PrecPattern, Pattern, FollowPattern);          
        }


        public static string ExpPattern()
        {
            // A decimal, then e or E, an optional minus and one or two exponent digits, so 1.5e-10
            // matches.
            return DecimalPattern() + @"(e|E)-?\d{1,2}";
        }

        public static string ExpPattern(string name)
        {
            return Create(name, ExpPattern());
        }

        private static string UnsignedInt()
        {
            return @"\d+";
        }

        private static string SignOfNumber()
        {
            // A sign counts only at the start of the input, where several may repeat, or after a
            // character that is not a digit, dot or parenthesis; in 2-3 the minus follows 2 and is
            // left for the operator, while in 2*-3 it follows * and becomes part of -3.
            return @"(((?<=[^01234566789.()])[+-])|^[-+]+)"; 
        }

        public static string IniPattern()
        {           
            // The signed form is listed first so a sign allowed by SignOfNumber is taken into the
            // number rather than left behind.
            return Or(SignOfNumber() + UnsignedInt(), UnsignedInt());
        }

        public static string IniPattern(string name)
        {
            return Create(name, IniPattern());
        }


        public static string DecimalPattern()
        {
            // Combine allows integer plus fraction, integer alone or fraction alone: 3.14 takes
            // the first alternative, 42 the integer, and .5 only the fractional part.
            return Combine(IniPattern(), @"(\.\d+)");  
        }

        public static string DecimalPattern(string name)
        {
            return Create(name, DecimalPattern());
        }


        public static string DecimapOrExpPattern()
        {
            // Decimal is tried before exponent, so in 1.5e3 a plain match stops at 1.5 unless
            // later pattern text forces backtracking into the exponent form.
            return Or(DecimalPattern(), ExpPattern());
        }

        public static string DecimapOrExpPattern(string name)
        {
            return Create(name, DecimapOrExpPattern());
        }


        public static string Fraction()
        {   
            // The simple a/b form comes first, so 1-3/4 falls through to the mixed form, but on
            // 1/3/4 the first alternative already succeeds with 1/3.
            return Or(@"\d+/\d+", @"\d+(/|-)\d+/\d+");
        }

        public static string Fraction(string name)
        {
            return Create(name, Fraction());
        }


        public static string DecimalOrFraction()
        {
            // Fraction is tried first; with the decimal first, 3/4 would end after 3.
            return Or(Fraction(), DecimalPattern());
        }

        public static string DecimalOrFraction(string name)
        {
            return Create(name, DecimalOrFraction());
        }


        public static string DecimalOrFractionOrExp()
        {
            return Or(Fraction(), DecimalPattern(), ExpPattern());
        }

        public static string DecimalOrFractionOrExp(string name)
        {
            return Create(name, DecimalOrFractionOrExp());
        }


        public static string DatePattern()
        {
            // No field is range checked: one or two digits, one or two digits, then two to four
            // digits, separated by / or - in any mix, so 99-99/99 also matches.
            return @"\d{1,2}(/|-)\d{1,2}(/|-)\d{2,4}";
        }

        public static string DatePattern(string name)
        {
            return Create(name, DatePattern());
        }


        public static string TimeHMSPattern()
        {
            return @"\d{1,2}:\d{1,2}:\d{1,2}(\s*(AM|PM))?";
        }

        public static string TimeHMSPattern(string name)
        {
            return Create(name, TimeHMSPattern());
        }


        public static string TimeHMPattern()
        {
            return @"\d+:\d+(\s*(AM|PM))?";
        }

        public static string TimeHMPattern(string name)
        {
            return Create(name, TimeHMPattern());
        }


        public static string TimeHMSMSPattern()
        {
            return @"\d+:\d+:\d+:\d+(\s*(AM|PM))?";
           
        }

        public static string TimeHMSMSPattern(string name)
        {
            return Create(name, TimeHMSMSPattern());
        }


        public static string TimePattern()
        {
            // Longest form first: with the hour:minute form first, 10:20:30 would match only
            // 10:20.
            return Or(TimeHMSMSPattern(), TimeHMSPattern(), TimeHMPattern());
        }

        public static string TimePattern(string name)
        {
            return Create(name, TimePattern());
        }


        public static string DateTimePattern()
        {
            return DatePattern() + @"\s*" + TimePattern();
        }

        public static string DateTimePattern(string name)
        {
            return Create(name, DateTimePattern());
        }


        public static string MathematicalOperatorPattern()
        {
            return @"[+\-/*//\\\\/%/^]";
        }

        public static string MathematicalOperatorPattern(string name)
        {
            return Create(name, MathematicalOperatorPattern());
        }

 
        public static string NonMathematicalOperatorPattern()
        {
            return @"[^+\-/*//\\\\/%/^]";
        }

        public static string NonMathematicalOperatorPattern(string name)
        {
            return Create(name, NonMathematicalOperatorPattern());
        }


        public static string SimpleExpressionPattern()
        {
            // One or more number-operator pairs followed by a final number, so 2+3*4 matches as 2+
            // and 3* then 4; a lone number with no operator does not match.
            return string.Format(@"(({0}{1})+{2})", DecimapOrExpPattern(), MathematicalOperatorPattern(), DecimapOrExpPattern());
        }

        public static string SimpleExpressionPattern(string name)
        {
            return Create(name, SimpleExpressionPattern());
        }
    }
}
