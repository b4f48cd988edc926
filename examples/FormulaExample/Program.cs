using System;
using System.Globalization;
using FormulaLib;

namespace FormulaExample
{
    /// <summary>
    /// Prints the value of the formula given on the command line, e.g. "2*(3+4)" prints 14.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: FormulaExample \"<formula>\"");
                return 1;
            }
            // The library reads '.' as the decimal point; the result is printed the same way.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.WriteLine(new FormulaEvaluator().Evaluate(string.Join("", args)));
            return 0;
        }
    }
}
