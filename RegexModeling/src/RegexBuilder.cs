/*
 * Builds a regular expression string step by step: each fluent call rewrites the single Pattern
 * field in place and returns the same builder, so the order of calls decides nesting, and the
 * Value methods read Pattern without changing it.
 */
namespace RegexModeling
{
    public class RegexBuilder
    {
        private string Pattern = "";

        public RegexBuilder()
        {
        }

        public RegexBuilder(string pattern)
        {
            Pattern = pattern;
        }

        public RegexBuilder SetNamedGrouping(string name)
        {
            // Wraps everything built so far, so new
            // RegexBuilder("a").Concat("b").SetNamedGrouping("x") yields (?<x>ab), while naming
            // before Concat would cover only a.
            Pattern = RegexModel.Create(name, Pattern);
            return this;
        }

        public RegexBuilder SetUnNamedGrouping()
        {
            Pattern = "(" + Pattern + ")";
            return this;
        }

        public RegexBuilder Concat(string pattern)
        {
            Pattern += pattern;
            return this;
        }

        public RegexBuilder Concat(string pattern , string name)
        {
            Pattern += RegexModel.Create(name,pattern);
            return this;
        }

        public RegexBuilder Or(string pattern)
        {
            Pattern = RegexModel.Or(Pattern,pattern);
            return this;
        }

        // This only is applied to deal with those expression only have significance pattern.
        // because those whose expressions are excat only significance pattern are deal with Or or combine.
        public RegexBuilder Combine(string pattern)
        {
            Pattern = RegexModel.Combine(Pattern,pattern);
            return this;
        }

        public string ValueWithLineBoundary()
        {
            return RegexModel.Only(Pattern);
        }

        public string ValueWithWordBoundary()
        {
            // Either a word boundary or the edge of the input is accepted on each side.
            return @"(\b|^)" + Pattern + @"(\b|$)";
        }


        public string Value()
        {
            return Pattern;
        }
    }
}
