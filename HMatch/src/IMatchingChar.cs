/*
 * Pairs a bracket character with its partner and a search direction.
 */
namespace HMatch
{
	public enum MatchingDirection {forword=0,backword=1,none}
	
	public interface IMatchingChar
	{
		bool IsMatchingChar(char ch);
		char GetMatchingChar (char ch);
		MatchingDirection GetMatchingDir (char ch);
	}
}
