/*
 * Pairs tags with their partners and reads the tag found at an index.
 */
namespace HMatch
{
	public interface IMatchingString
	{
		string GetMatchingTag(string tag);
		bool IsMatchingTag(string tag);
		MatchingDirection GetMatchingDir (string tag);
		string ExtractTag (string str,int currentIndex);
	}
}
