using FormulaLib;
using Xunit;

namespace Tests
{
    public class FormulaTests
    {
        [Fact]
        public void EvaluatesArithmetic()
        {
            var evaluator = new FormulaEvaluator();
            Assert.Equal(14, evaluator.Evaluate("2+3*4"));
            Assert.Equal(9, evaluator.Evaluate("(1+2)*3"));
        }
    }
}
