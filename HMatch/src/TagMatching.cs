/*
 * Finds the partner of the tag or bracket at an index, and the text between them, by using an
 * injected IMatchingString for reading tags, pairing and direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HMatch
{
	public class TagMatching : ITagMatching
	{
		IMatchingString matchingStr_;

		public TagMatching (IMatchingString matchingstring)
		{
			matchingStr_ = matchingstring;
		}

		public string GetMatchingContent (string str, int CurrentIndex)
		{
			string tag = matchingStr_.ExtractTag (str, CurrentIndex);
			string match = matchingStr_.GetMatchingTag (tag);
			int endIndex = GetMatchingIndex (str, CurrentIndex);
			if (endIndex == -1) return "";

			// In the backward case the result index is where the opening partner starts, so its
			// length is skipped: from 4 in "<b>x</b>" this gives Substring(3, 1) = "x".
			if (endIndex < CurrentIndex)
				return str.Substring (endIndex + match.Length, CurrentIndex - endIndex - match.Length);
			
			return str.Substring (CurrentIndex + tag.Length, endIndex - CurrentIndex - tag.Length);
		}
		
		public int GetMatchingIndex (string str, int currentIndex)
		{
			Stack<string> stack = new Stack<string> ();
			var tag = matchingStr_.ExtractTag (str, currentIndex);
		
			if (tag == "") return -1;
		
			var matchingTag = matchingStr_.GetMatchingTag (tag);
			var dir = matchingStr_.GetMatchingDir (tag);

			// Steps one character at a time and re-reads the tag at each index, pushing on the
			// start tag and popping on its partner. For example, "<b>x</b>" from 0 returns 4, the
			// start of "</b>".
			for (int i = currentIndex; i >= 0 && i < str.Length; ) {
				if (matchingStr_.ExtractTag (str, i) == tag)
					stack.Push (tag);
				if (matchingStr_.ExtractTag (str, i) == matchingTag)
					stack.Pop ();
				if (stack.Count () == 0)
					return i;
			
				if (dir == MatchingDirection.forword)
					i++;
				else
					i--;
			}
			return -1;
		}
	}
}
