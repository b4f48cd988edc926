using System.Text.RegularExpressions;

namespace HMatch
{
	public class MatchingString : IMatchingString
	{
		IMatchingChar matchingChar = new MatchingChar ();
		string r1 = @"<(?<name>\w+)>";
		string r2 = @"</(?<name>\w+)>";

		/// <summary>
		/// A single character is treated as a bracket; otherwise "&lt;b&gt;" maps to "&lt;/b&gt;"
		/// and "&lt;/b&gt;" maps to "&lt;b&gt;", and anything else gives an empty string.
		/// </summary>
		public string GetMatchingTag (string tag)
		{
			if (tag.Length == 1)
				return matchingChar.GetMatchingChar (tag [0]).ToString ();
			
			Match m1 = Regex.Match (tag, r1);
			Match m2 = Regex.Match (tag, r2);

			if (m1.Success)
				return string.Format ("</{0}>", m1.Groups ["name"].Value);
			else if (m2.Success)
				return string.Format ("<{0}>", m2.Groups ["name"].Value);
			else
				return "";
		}

		public MatchingDirection GetMatchingDir (string tag)
		{
			if (tag.Length == 1)
				return matchingChar.GetMatchingDir (tag [0]);

			if (Regex.IsMatch (tag, r1))
				return MatchingDirection.forword;
			else if (Regex.IsMatch (tag, r2))
				return MatchingDirection.backword;

			else
				return MatchingDirection.none;
		}
		
		public bool IsMatchingTag (string tag)
		{
			if (tag.Length == 1 && matchingChar.IsMatchingChar (tag [0]))
				return true;
			
			// Unanchored, so any text containing a tag anywhere counts.
			return Regex.IsMatch (tag, @"(</?\w+>)");
		}

		/// <summary>
		/// A tag starting exactly at the index wins over a single bracket, so '&lt;' opening
		/// "&lt;b&gt;" yields the whole tag.
		/// </summary>
		public string ExtractTag (string str, int currentIndex)
		{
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
