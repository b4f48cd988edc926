/*
 * Evaluates a formula that may hold function calls and parentheses by rewriting the string step by
 * step until only a plain expression is left. Function calls go first: each is found, its
 * arguments are reduced (nested calls recursively, plain expressions through the simple
 * evaluator), the call is run through the function caller and its text is replaced by the result.
 * Next, each top-level parenthesised group is evaluated recursively and substituted, and the
 * rewritten string is evaluated again. A string with neither goes to the simple evaluator. Results
 * are written back in the invariant culture, so later parsing sees '.' as the decimal point.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using FormulaBaseLib;
using ScriptingBaseLib;


namespace FormulaLib
{
    class FormulaEvaluator_ : IFormulaEvaluator, IValueEvaluator
    {
        ISimpleExpressionDetector expressionDetector;
        ISimpleFormulaEvaluator evalutor;
        IParenthesesExtractor extractor;
        IFormulaValidator validator;
        IFunctionCaller functionCalller;
        IFunctionDetector FunctionDetector;
        IParameterExtractor parameterExtractor;
        public FormulaEvaluator_(
            ISimpleFormulaEvaluator evaluator,
            IFormulaValidator validator, 
            IParenthesesExtractor extractor,
            IFunctionCaller FunctionCaller,
            IFunctionDetector functionDetector,
            IParameterExtractor parameterExtractor,
            ISimpleExpressionDetector expressionDetector)
        {
            evalutor = evaluator;
            this.validator = validator;
            this.extractor = extractor;
            functionCalller = FunctionCaller;
            FunctionDetector = functionDetector;
            this.parameterExtractor = parameterExtractor;
            this.expressionDetector = expressionDetector;
        }
       
        public double Evaluate(string s)
        {
            // Holds the argument text of the current call and is rewritten as its arguments are
            // reduced.
            var funString = "";
            var isFunctionArgFormula = false;

            // Each pass replaces one call's text in s, so the loop stops once the detector finds
            // no call left.
            while (FunctionDetector.HasFunction(s))
            {
                var func = FunctionDetector.ExtractFirst(s);
                // Greedy match from the first '(' to the last ')': for "f(g(1),2)" this gives
                // "g(1),2".
                funString = Regex.Match(func, @"(?<=\().*(?=\))").Value;
                var paras = parameterExtractor.Extract(func);
                foreach (var para in paras)
                {
                    if (FunctionDetector.HasFunction(para))
                    {
                        // A nested call in an argument is evaluated recursively and its text is
                        // replaced in func, funString and s so the later Replace on s still finds func.
                        var ret = Evaluate(para);
                        func = func.Replace(para, ret.ToString(CultureInfo.InvariantCulture));
                        funString = funString.Replace(para, ret.ToString(CultureInfo.InvariantCulture));
                        s = s.Replace(para, ret.ToString(CultureInfo.InvariantCulture));
                    }
                    if (expressionDetector.IsExpression(para))
                    {
                        var value = evalutor.Evaluate(para);
                        // Only the whole argument is replaced, so "2*3" inside "12*3" stays as it is.
                        funString = Regex.Replace(funString, "(?<=^|,)" + Regex.Escape(para) + "(?=,|$)", Convert.ToString(value, CultureInfo.InvariantCulture));
                        // The flag is never reset between passes; later calls are then rebuilt from
                        // their own funString, which holds their current arguments.
                        isFunctionArgFormula = true;
                    }
                }
                var uncalcFun = "";
                var funcArgs = Regex.Match(func, @"(?<=\().*(?=\))").Value;
                // The argument list of func is swapped for funString with spaces dropped only when
                // some argument was reduced; otherwise func is called as extracted.
                uncalcFun = isFunctionArgFormula ? func.Replace(funcArgs, funString).Replace(" ", "") : func;
                var value2 = functionCalller.Call(uncalcFun);
                // string.Replace swaps every occurrence, so identical calls elsewhere in s take
                // the same result.
                s = s.Replace(func, Convert.ToString(value2, CultureInfo.InvariantCulture)).Replace(" ", ""); 
            }
            // True only for balanced parentheses with at least one '('; any other string goes
            // straight to the simple evaluator below.
            var isExtractable = extractor.IsExtractable(s);

            if (isExtractable)
            {
                var innerExps = extractor.Extract(s);
                // Example: "(1+2)*(3+(4))" yields "1+2" and "3+(4)", evaluated recursively to 3
                // and 7, giving "3*7".
                foreach (var innerExp in innerExps)
                    s = s.Replace($"({innerExp})", Evaluate(innerExp).ToString(CultureInfo.InvariantCulture)).Replace(" ","");
                // The rewritten string runs through the whole method again rather than straight to
                // the simple evaluator.
                return Evaluate(s);
            }

            return (double)evalutor.Evaluate(s);
        }

        object IValueEvaluator.Evaluate(string str)
        {
            return this.Evaluate(str);
        }
    }
}
