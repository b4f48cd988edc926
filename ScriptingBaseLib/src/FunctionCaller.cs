/*
 * Public entry point that takes its IFunctionCaller implementation from the shared container and
 * forwards Call to it.
 */
using Unity;
namespace ScriptingBaseLib
{
    public class FunctionCaller : IFunctionCaller
    {
        IFunctionCaller functionCaller = null;
        public FunctionCaller(IValueEvaluator Evaluator)
        {
            // Supplies the given evaluator for the registered implementation's constructor
            // parameter named valueEvaluator.
            functionCaller = InitScriptingLib.container.Resolve<IFunctionCaller>(
                                                     new Unity.Resolution.
                                                     ParameterOverride("valueEvaluator", Evaluator));
        }

        public FunctionCaller()
        {
            functionCaller = InitScriptingLib.container.Resolve<IFunctionCaller>();
        }

        public object Call(string strCall)
        {
          return  functionCaller.Call(strCall);
        }
    }
}
