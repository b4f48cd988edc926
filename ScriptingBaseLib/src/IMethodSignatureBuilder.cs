/*
 * Contract that builds a MethodSignature from a method name and parameter strings.
 */
using System.Collections.Generic;

namespace ScriptingBaseLib
{
    public interface IMethodSignatureBuilder
    {
        MethodSignature Build ( string strMethodName, IEnumerable<string> parametres);
    }
}
