/*
 * Builds one shared Unity container in the static constructor, on first use of the class, and maps
 * each service interface to its implementation. The public wrappers FunctionCaller,
 * FunctionDetector and ParameterExtractor resolve from it, and Unity fills constructor parameters
 * such as those of FunctionCaller_ from these same mappings. No lifetime is given, so each resolve
 * creates new instances.
 */
using Unity;

namespace ScriptingBaseLib
{
    public class InitScriptingLib
    {

        public static IUnityContainer container { get; set; }

        static InitScriptingLib()
        {
            container = new UnityContainer();
            container.RegisterType<IValueEvaluator, DefaultValueEvaluator>();
            container.RegisterType<IComaReplacerInsideBracket, ComaReplacerInsideBracket>();
            container.RegisterType<HMatch.IMatchingChar, HMatch.MatchingChar>();
            container.RegisterType<HMatch.IBracketMatching, HMatch.BracketMatching>();
            container.RegisterType<IFunctionDetector, FunctionDetector_>();
            container.RegisterType<IIdentifierDetector, IdentifierDetector>();
            container.RegisterType<IParameterExtractor, ParameterExtractor_>();
            container.RegisterType<IDataTypeService, DataTypeService>();
            container.RegisterType<IMethodSignatureBuilder, MethodSignatureBuilder_>();
            container.RegisterType<IMethodSignatureMatcher, MethodSignatureMatcher_>();
            container.RegisterType<IMethodFinder, MethodFinder_>();
            container.RegisterType<IFunctionCaller, FunctionCaller_>();
            container.RegisterType<ScriptingBaseLib.Types.ITypeCastingChecker, ScriptingBaseLib.Types.TypeCastingChecker>();

        }
    }
}
