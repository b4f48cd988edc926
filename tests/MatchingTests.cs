/*
 * Tests HMatch's bracket and tag matching and RegexModeling's pattern helpers against fixed
 * inputs, expecting given indices, substrings or matches. BracketMatching and TagMatching each
 * take a matcher, MatchingChar or MatchingString. The matcher gives the partner of a character or
 * tag and the direction to search in; the later matcher tests check that lookup on its own.
 */
using System.Text.RegularExpressions;
using HMatch;
using RegexModeling;
using Xunit;

namespace Tests
{
    public class MatchingTests
    {
        [Fact]
        public void MatchesBrackets()
        {
            var brackets = new BracketMatching(new MatchingChar());
            // Index 1 is the outer "(" of f(a(b)). Its partner is the last character, at index 6,
            // and searching from 6 goes backward to 1. GetContent returns only the text between
            // them, a(b).
            Assert.Equal(6, brackets.GetMatchingIndex("f(a(b))", 1));
            Assert.Equal(1, brackets.GetMatchingIndex("f(a(b))", 6));
            Assert.Equal("a(b)", brackets.GetContent("f(a(b))", 1));
            // Only top-level groups are returned, so the inner (3) stays inside 2*(3).
            Assert.Equal(new[] { "1", "2*(3)" }, brackets.GetAllTopLevelContent("(1)+(2*(3))"));
            // Mixed bracket kinds nest: from the { at 0 the search skips the inner [] and ends at
            // 3.
            Assert.Equal(3, brackets.GetMatchingIndex("{[]}", 0));
            Assert.Equal(-1, brackets.GetMatchingIndex("(a", 0));
        }

        [Fact]
        public void MatchesTagsAndCharacters()
        {
            var tags = new TagMatching(new MatchingString());
            // Index 12 is where the outer </b> starts. Searching backward from it skips the inner
            // pair and gives the same content as starting from the opening tag at 0.
            Assert.Equal("x<b>y</b>", tags.GetMatchingContent("<b>x<b>y</b></b>", 0));
            Assert.Equal("x<b>y</b>", tags.GetMatchingContent("<b>x<b>y</b></b>", 12));
            var chars = new MatchingChar();
            Assert.Equal(']', chars.GetMatchingChar('['));
            // backword is the enum's own spelling. Closing characters and closing tags search
            // backward.
            Assert.Equal(MatchingDirection.backword, chars.GetMatchingDir(')'));
            Assert.False(chars.IsMatchingChar('a'));
            var strings = new MatchingString();
            Assert.Equal("</b>", strings.GetMatchingTag("<b>"));
            Assert.Equal(MatchingDirection.backword, strings.GetMatchingDir("</b>"));
        }

        [Fact]
        public void BuildsRegularExpressions()
        {
            Assert.Matches(RegexModel.Only(RegexModel.DecimapOrExpPattern()), "-12.5");
            // Only must make the pattern cover the whole input; otherwise an integer pattern would
            // match the 1 in 1.5.
            Assert.DoesNotMatch(RegexModel.Only(RegexModel.IniPattern()), "1.5");
            Assert.Equal("12", Regex.Match("ab 12", RegexModel.Create("n", @"\d+")).Groups["n"].Value);
            // The builder grows one pattern step by step: \d+ becomes group num, and [a-z]+ is
            // appended as group unit. 12cm therefore splits into 12 and cm.
            var pattern = new RegexBuilder(@"\d+").SetNamedGrouping("num").Concat("[a-z]+", "unit").ValueWithLineBoundary();
            var m = Regex.Match("12cm", pattern);
            Assert.Equal("12", m.Groups["num"].Value);
            Assert.Equal("cm", m.Groups["unit"].Value);
            // Or puts both alternatives in one group.
            Assert.Equal("(a|b)", new RegexBuilder("a").Or("b").Value());
        }

        [Fact]
        public void OperatorPatternsLeaveOutDecimalPointAndComma()
        {
            // Neither the point nor the comma counts as a mathematical operator, so 1.5,2 has no
            // operator match.
            Assert.DoesNotMatch(RegexModel.MathematicalOperatorPattern(), "1.5,2");
            Assert.Matches(RegexModel.Only(RegexModel.NonMathematicalOperatorPattern()), ".");
            // A simple expression allows the decimal point but not the comma.
            Assert.DoesNotMatch(RegexModel.Only(RegexModel.SimpleExpressionPattern()), "1,5");
            Assert.Matches(RegexModel.Only(RegexModel.SimpleExpressionPattern()), "1.5*2-3");
        }

        [Fact]
        public void CombineOfThreeJoinsAdjacentPairs()
        {
            Assert.Matches(RegexModel.Only(RegexModel.Combine("n", "a", "b", "c")), "bc");
        }

        [Fact]
        public void ContentWithoutPartnerIsEmpty()
        {
            var tags = new TagMatching(new MatchingString());
            // Without a partner the content is empty rather than null, both for an unclosed tag
            // and for text with no tag at all.
            Assert.Equal("", tags.GetMatchingContent("x<b>y", 1));
            Assert.Equal("", tags.GetMatchingContent("ab", 0));
            Assert.Equal("", new BracketMatching(new MatchingChar()).GetContent("f(a", 1));
        }
    }
}
