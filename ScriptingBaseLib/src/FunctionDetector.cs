/*
 * Public wrapper that takes the container's IFunctionDetector, FunctionDetector_ as registered, at
 * construction and forwards both calls to it.
 */
using Unity;

namespace ScriptingBaseLib
{
    public class FunctionDetector : IFunctionDetector
    {
       private  IFunctionDetector functionDetector = null;
        public FunctionDetector()
        {
            functionDetector = InitScriptingLib.container.Resolve<IFunctionDetector>();
        }
        public string ExtractFirst(string str)
        {
            return functionDetector.ExtractFirst(str);
        }

        public bool HasFunction(string str)
        {
            return functionDetector.HasFunction(str);
        }
    }
}
