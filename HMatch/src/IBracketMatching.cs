/*
 * Contract for finding a bracket's partner and the text it encloses.
 */
using System.Collections.Generic;

namespace HMatch
{
	public interface IBracketMatching
	{
		int GetMatchingIndex (string str, int CurrentIndex);
		string GetContent (string str, int CurrentIndex);
		IEnumerable<string> GetAllTopLevelContent (string str);
	}
}
