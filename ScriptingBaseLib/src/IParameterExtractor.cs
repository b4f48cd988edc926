/*
 * Contract that turns a function-call string into a sequence of parameter strings.
 */
using System.Collections.Generic;

namespace ScriptingBaseLib
{
   public interface IParameterExtractor
    {
     IEnumerable<string>   Extract( string FuncCallStr) ;
    }
}
