/*
 * Builds the library's single Unity container in a static constructor, which runs once before the
 * class is first used, and maps each interface to its implementation. Most entries are type
 * mappings, so Unity creates a new object on each resolve. The parameter extractor and function
 * caller are taken once from the scripting library's container and shared as instances.
 */
using Unity;
using FormulaLib.Types;
using ScriptingBaseLib;
using FormulaBaseLib;
using FormulaLib.Classes;

namespace FormulaLib
{
    class InitAssembly
    {
        static internal UnityContainer container;
        static InitAssembly()
        {
            container = new UnityContainer();

            // Registering the container itself lets resolved classes ask for IUnityContainer.
            container.RegisterInstance<IUnityContainer>(container);
            container.RegisterType<ICharValidator, CharValidator>();

            container.RegisterType<IParenthesesValidator, ParenthesesValidator>();
            // IValueEvaluator resolves to the simple evaluator here, while FormulaEvaluator_ is
            // reached through IFormulaEvaluator.
            container.RegisterType<IValueEvaluator, SimpleFormulaEvaluator>();
            container.RegisterType<ISimpleExpressionDetector, SimpleExpressionDetector>();
            container.RegisterType<IParenthesesExtractor, ParenthesesExtractor>();
            container.RegisterType<IUnarrayOperator, UnarrayOperator>();
            container.RegisterInstance<IParameterExtractor>(ScriptingBaseLib.InitScriptingLib.container.Resolve<IParameterExtractor>());
            container.RegisterInstance<IFunctionCaller>(ScriptingBaseLib.InitScriptingLib.container.Resolve<IFunctionCaller>());

            
            container.RegisterType<IMatchingIndexFinder, MatchingIndexFinder>();          
            container.RegisterType<ISimpleFormulaValidator, SimpleFormulaValidator>();
            container.RegisterType<ISimpleFormulaEvaluator, SimpleFormulaEvaluator>();        
            container.RegisterType<IFormulaValidator, FormulaValidator>();
            container.RegisterType<IFormulaEvaluator, FormulaEvaluator_>();
            container.RegisterType<IFunctionDetector, FunctionDetector>();
        }
    }
}
