using System;

namespace ScriptingBaseLib
{
    public class DefaultValueEvaluator : IValueEvaluator
    {
       public object Evaluate(string str)
        {
            return Convert.ToDouble( str);
        }
    }
}
