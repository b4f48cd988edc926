/*
 * Parses argument text as an invariant-culture double; non-numeric text throws FormatException.
 */
using System;
using System.Globalization;

namespace ScriptingBaseLib
{
    public class DefaultValueEvaluator : IValueEvaluator
    {
       public object Evaluate(string str)
        {
            return Convert.ToDouble( str, CultureInfo.InvariantCulture);
        }
    }
}
