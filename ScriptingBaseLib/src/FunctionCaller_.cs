/*
 * Evaluates a call string such as "Max(3,4)" by finding a public static method among Types, which
 * starts with Math, and invoking it. Call takes the name from the word before the first '(',
 * isolates the first call, splits and converts its arguments, builds a signature from their types,
 * asks the method finder for matches across all of Types and invokes the first after converting
 * arguments to its parameter types. A plain number string returns as a double, other text as null.
 * The parameters field is rewritten on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RegexModeling;

namespace ScriptingBaseLib
{
    class FunctionCaller_ : IFunctionCaller
    {
        Type targetType;
        /// <summary>
        /// Setting TargetType also adds the type to Types, so earlier types still take part in method
        /// lookup.
        /// </summary>
        public Type TargetType {
                       get { return targetType; }
                      set {
                            Types.Add(value);
                            targetType = value; } }

        IMethodSignatureBuilder signatureBuilder;
        IMethodSignatureMatcher methodSignatureMatcher;
        IMethodFinder methodFinder;
        IDataTypeService dataTypeService;

        public ICollection<Type> Types { get; set; }

        private IFunctionDetector FunctionDetector { get; set; }
        private IParameterExtractor parameterExtractor { get; set; }
        private IValueEvaluator valueEvaluator { get; set; }
        /// <summary>
        /// The lookahead matches the word characters just before '(' without consuming it, so in
        /// "2+Max(3,4)" the name is "Max".
        /// </summary>
        private string pattern = @"\w+(?=\()";
       
        BindingFlags flag=  BindingFlags.Static | BindingFlags.Public;
       
            string valuePattern = RegexModel.Only(RegexModel.DecimapOrExpPattern());
        private object[] parameters = null;

        public FunctionCaller_(IFunctionDetector FunctionDetector,
                                IParameterExtractor parameterExtractor,
                                IMethodSignatureBuilder signatureBuilder,
                                IMethodSignatureMatcher methodSignatureMatcher,
                                IMethodFinder methodFinder,
                                IValueEvaluator valueEvaluator,
                                IDataTypeService dataTypeDetector)
        {
            this.valueEvaluator = valueEvaluator;
            this.FunctionDetector = FunctionDetector;
            this.parameterExtractor = parameterExtractor;
            this.signatureBuilder = signatureBuilder;
            this.methodSignatureMatcher = methodSignatureMatcher;
            this.methodFinder = methodFinder;
            targetType = typeof(Math);
            Types = new List<Type>();
            Types.Add(targetType); 
            dataTypeService = dataTypeDetector;
        }
        public object Call(string strCall)
        {
            if (Regex.IsMatch(strCall, pattern))
            {
                try
                {
                    var funcName = Regex.Match(strCall, pattern).Value;
                    var funcCallStr = FunctionDetector.HasFunction(strCall) ?
                                        FunctionDetector.ExtractFirst(strCall) : strCall;
                    var strParamaters = parameterExtractor.Extract(funcCallStr);
                    // Only when every argument matches the number pattern are arguments converted
                    // by detected type, so "3" becomes int; otherwise every argument goes through
                    // valueEvaluator, which with DefaultValueEvaluator throws on a nested call
                    // like "Sqrt(4)".
                    var allMatched = strParamaters.All(x => Regex.IsMatch(x, valuePattern));
                    if (allMatched)
                        parameters = strParamaters.Select(x => dataTypeService.ConvertToDetectedType(x)).ToArray();
                    else parameters = strParamaters.Select(x => valueEvaluator.Evaluate(x)).ToArray();
                    // Each converted value is turned back into invariant text and classified
                    // again, so int 3 becomes "3" and is typed Int in the signature.
                    var signature = signatureBuilder.Build(funcName, parameters.ToList().Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)));
                    // With no match, method is null and the next line throws; the catch then
                    // rethrows a plain Exception that keeps only the message.
                    var method = methodFinder.Find(signature,Types, flag).FirstOrDefault();
                    parameters = CastParameters(method,parameters);
                    // For a static method, Invoke ignores its target argument.
                    return method.Invoke(TargetType, parameters);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            else if (Regex.IsMatch(strCall, valuePattern))
                return Convert.ToDouble(strCall, CultureInfo.InvariantCulture);

            return null;
           }


        /// <summary>
        /// Converts each argument in place with Convert.ChangeType to the parameter type at the
        /// same position, so an int 3 bound to a double parameter becomes 3.0; the array passed in
        /// is modified and returned.
        /// </summary>
        private object[] CastParameters(MethodInfo mi, object[] paraValues)
        {
            for (int i = 0; i < mi.GetParameters().Count(); i++)
            {
                paraValues[i] = Convert.ChangeType(paraValues[i],
                                                    mi.GetParameters().Select(x => x.ParameterType).ToList()[i]);
            }
            return paraValues;
        }
    }
}
