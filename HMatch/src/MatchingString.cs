/*
 * Extends bracket matching to tags. A one-character string goes to a MatchingChar, "<name>" pairs
 * with "</name>" and searches forward, and the closing form searches backward. ExtractTag reads
 * whichever kind starts at an index, which is how TagMatching compares positions.
 */
using System.Text.RegularExpressions;

namespace HMatch
{
	public class MatchingString : IMatchingString
	{
		IMatchingChar matchingChar = new MatchingChar ();
		string openingTagPattern = @"<(?<name>\w+)>";
		string closingTagPattern = @"</(?<name>\w+)>";

		/// <summary>
		/// For example, "&lt;b&gt;" gives "&lt;/b&gt;", "&lt;/b&gt;" gives "&lt;b&gt;", and any
		/// other multi-character string gives "".
		/// </summary>
		public string GetMatchingTag (string tag)
		{
			if (tag.Length == 1)
				return matchingChar.GetMatchingChar (tag [0]).ToString ();
			
			Match openingMatch = Regex.Match (tag, openingTagPattern);
			Match closingMatch = Regex.Match (tag, closingTagPattern);

			if (openingMatch.Success)
				return string.Format ("</{0}>", openingMatch.Groups ["name"].Value);
			else if (closingMatch.Success)
				return string.Format ("<{0}>", closingMatch.Groups ["name"].Value);
			else
				return "";
		}

		public MatchingDirection GetMatchingDir (string tag)
		{
			if (tag.Length == 1)
				return matchingChar.GetMatchingDir (tag [0]);

			if (Regex.IsMatch (tag, openingTagPattern))
				return MatchingDirection.forword;
			else if (Regex.IsMatch (tag, closingTagPattern))
				return MatchingDirection.backword;

			else
				return MatchingDirection.none;
		}
		
		public bool IsMatchingTag (string tag)
		{
			if (tag.Length == 1 && matchingChar.IsMatchingChar (tag [0]))
				return true;
			
			// The pattern is unanchored, so any string that contains a tag anywhere passes.
			return Regex.IsMatch (tag, @"(</?\w+>)");
		}

		public string ExtractTag (string str, int currentIndex)
		{
			// Anchored at currentIndex, so only a tag that starts there counts. A tag is tried
			// before a lone bracket, so '<' at the start of "<b>" yields "<b>".
			string pattern = @"^(</?\w+>)";
			Match m = Regex.Match (str.Substring (currentIndex), pattern);

			if (m.Success)
				return m.Value;
			else if (matchingChar.IsMatchingChar (str [currentIndex]))
				return str [currentIndex].ToString ();
			else
				return "";
		}
	}
}
