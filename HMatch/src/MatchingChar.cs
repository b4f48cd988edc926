

/*
 * Maps each of the four bracket pairs ( ) { } [ ] < > to its partner and a search direction:
 * opening brackets search forward and closing ones backward.
 */
namespace HMatch
{
	public class MatchingChar:IMatchingChar
	{
		/// <summary>
		/// Characters outside the four pairs give '0', and GetMatchingDir gives none for them.
		/// </summary>
		public char GetMatchingChar (char ch)
		{
			
			if (ch == '(')
				return ')';
			if (ch == ')')
				return '(';
			
			if (ch == '{')
				return '}';
			if (ch == '}')
				return '{';
			
			if (ch == '[')
				return ']';
			if (ch == ']')
				return '[';
			
			if (ch == '<')
				return '>';
			if (ch == '>')
				return '<';
			
			else
				return '0';
				
		}
		public MatchingDirection GetMatchingDir (char ch)
		{
			
			if (ch == '(')
				return MatchingDirection.forword;
			if (ch == ')')
				return MatchingDirection.backword;
			
			if (ch == '{')
				return MatchingDirection.forword;
			if (ch == '}')
				return MatchingDirection.backword;
			
			if (ch == '[')
				return MatchingDirection.forword;
			if (ch == ']')
				return MatchingDirection.backword;
			
			if (ch == '<')
				return MatchingDirection.forword;
			if (ch == '>')
				return MatchingDirection.backword;
			
			else
				return MatchingDirection.none;
		}
		
		/// <summary>
		/// Tests whether the character is one of the eight bracket characters.
		/// </summary>
		public bool IsMatchingChar(char ch)
		{
			return ("(){}[]<>".Contains(ch.ToString()));
		}
			
	}
}
