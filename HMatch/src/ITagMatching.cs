/*
 * Contract for finding a tag's partner and the text between them.
 */
namespace HMatch
{
	public interface ITagMatching
		
	{
		int GetMatchingIndex (string str, int currentIndex);
		string GetMatchingContent(string str, int currentIndex);
	}
}
