/*
 * Outcome of matching a signature against one method: IsMatched plus one message per passed or
 * failed check, with both lists starting empty.
 */
using System.Collections.Generic;

namespace ScriptingBaseLib
{
   public class MatchingResult
    {
       public MatchingResult()
        {
  
            Errors = new List<string>();
            Success = new List<string>();
        }
        public  bool IsMatched { get; set; }

       
         public  ICollection<string> Errors { get; set; }
     
        public  ICollection<string> Success { get; set; }
    }
}
