/*
 * Checks FormulaLib by feeding formula strings to the evaluator, the validators and the
 * sign-reading operator, and comparing the results. xUnit builds a new instance for each test, so
 * the constructor sets the invariant culture before every test. Tests that need a comma-decimal
 * culture switch to it and restore the old one in finally. Reflection reaches the validator
 * container, through a static field of InitAssembly, and UnarrayOperator, through its type name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FormulaLib;
using FormulaLib.Classes;
using Unity;
using Xunit;

namespace Tests
{
    public class FormulaTests
    {
        public FormulaTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void EvaluatesArithmetic()
        {
            var evaluator = new FormulaEvaluator();
            Assert.Equal(14, evaluator.Evaluate("2+3*4"));
            Assert.Equal(9, evaluator.Evaluate("(1+2)*3"));
            // ^ binds before -, and % is the remainder: 2^3 = 8 and 7%4 = 3, so 8 - 3 = 5.
            Assert.Equal(5, evaluator.Evaluate("2^3-7%4"));
        }

        [Fact]
        public void EvaluatesMathCalls()
        {
            var evaluator = new FormulaEvaluator();
            Assert.Equal(4, evaluator.Evaluate("Max(2,3)+1"));
            Assert.Equal(5, evaluator.Evaluate("Sqrt(Pow(3,2)+Pow(4,2))"));
            // Round takes a digit count: 2.567 to 2 digits gives 2.57.
            Assert.Equal(2.57, evaluator.Evaluate("Round(2.567,2)"));
        }

        // Unary minus after an operator; a nested call as an argument; an argument inside another.
        [Theory]
        [InlineData("2*-3", -6)]
        [InlineData("2*-3-1", -7)]
        [InlineData("2/(0-4)", -0.5)]
        [InlineData("1e-5*2", 2e-5)]
        [InlineData("Max(Min(1,2),3)", 3)]
        [InlineData("Max(2*3,12*3)", 36)]
        public void EvaluatesSignsAndCallArguments(string formula, double expected)
        {
            // Example 2*-3-1: the minus after * is a sign, giving -6, and the last minus is a
            // subtraction, giving -7. The case 1e-5*2 checks that the exponent's minus is not
            // taken as a subtraction.
            Assert.Equal(expected, new FormulaEvaluator().Evaluate(formula));
        }

        [Fact]
        public void ValidatesFormulas()
        {
            // The container is read from InitAssembly's non-public static field "container". If
            // that field is renamed, GetField returns null and GetValue throws a
            // NullReferenceException.
            var container = (IUnityContainer)typeof(FormulaEvaluator).Assembly.GetType("FormulaLib.InitAssembly")
                .GetField("container", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var validator = container.Resolve<IFormulaValidator>();
            Assert.True(validator.Validate("(1+2)*(3-1)/4"));
            // Unbalanced parentheses are refused, and so is an operator placed directly before a
            // closing parenthesis.
            Assert.False(validator.Validate("(1+2*3"));
            Assert.False(validator.Validate("(1+)*3"));
            var simple = new SimpleFormulaValidator();
            Assert.True(simple.Validate("1+2*3/4-1.5"));
            // The simple validator refuses two operators in a row.
            Assert.False(simple.Validate("2**3"));
            // An expression without parentheses gives an empty extraction, not null.
            Assert.Empty(container.Resolve<IParenthesesExtractor>().Extract("1+2"));
        }

        // Under a comma-decimal culture the point still reads as the decimal point, also in values written back.
        [Fact]
        public void EvaluatesDecimalsUnderCommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var evaluator = new FormulaEvaluator();
                Assert.Equal(2.5, evaluator.Evaluate("1.5+1"));
                Assert.Equal(5, evaluator.Evaluate("(1.5+1)*2"));
                // 4^0.5 = 2 only if 0.5 is read as a half under de-DE. In Pow(2,-1)*4, the result
                // 0.5 must read back as 0.5, giving 2.
                Assert.Equal(2, evaluator.Evaluate("4^0.5"));
                Assert.Equal(2, evaluator.Evaluate("Pow(2,-1)*4"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // A sign after leading spaces is peeled once; a minus in an exponent belongs to the number.
        [Theory]
        [InlineData(" -5", -5)]
        [InlineData("1e-5", 1e-5)]
        [InlineData("-1e-5", -1e-5)]
        public void UnaryOperatorReadsSignedNumbers(string s, double expected)
        {
            // The operator type is created by name. The one-argument Evaluate parses the text
            // itself, while the three-argument overload takes the parser and the validator as
            // delegates, and both must give the same value. Single throws unless exactly one
            // public method has three parameters.
            var type = typeof(FormulaEvaluator).Assembly.GetType("FormulaLib.Types.UnarrayOperator");
            var op = Activator.CreateInstance(type);
            Assert.Equal(expected, type.GetMethod("Evaluate", new[] { typeof(string) }).Invoke(op, new object[] { s }));
            Func<string, double> evaluator = x => double.Parse(x, CultureInfo.InvariantCulture);
            Func<string, bool> validator = x => x.All(c => char.IsDigit(c) || c == 'e' || c == '-');
            Assert.Equal(expected, type.GetMethods().Single(m => m.GetParameters().Length == 3).Invoke(op, new object[] { s, evaluator, validator }));
        }
    }
}
