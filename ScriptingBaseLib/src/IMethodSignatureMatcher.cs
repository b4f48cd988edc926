/*
 * Contract that compares a MethodSignature with a reflected MethodInfo and yields a
 * MatchingResult.
 */
using System.Reflection;

namespace ScriptingBaseLib
{
   public interface IMethodSignatureMatcher
    {
        MatchingResult Match ( MethodSignature signature , MethodInfo mi);
    }
}
