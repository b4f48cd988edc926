/*
 * Defines checks that map an input number through a formula and compare one digit of the formatted
 * result with an expected digit. Callers set number with setInputNumber before decrypt. Each
 * subclass keeps its formula constants and a significant-digit count for
 * CodeUtil.FormattedLastDigit.
 */
using System;

namespace ImageAdapt
{
    public abstract class RecognizePat
    {
        public abstract bool decrypt(int expected);

        public int number = 0;

        public void setInputNumber(int value)
        {
            number = value;
        }
    }

    public class PowerPattern : RecognizePat
    {
        public double Base;

        public int Decimals;

        public PowerPattern(double baseValue, int decimals)
        {
            Base = baseValue;
            Decimals = decimals;
        }

        public override bool decrypt(int expected)
        {
            // Inputs above 10 are replaced, in number itself, by the ones digit of their square,
            // so 12 becomes 4 (from 144).
            if (number > 10)
            {
                number = ImageAdapt.CodeUtil.OnesDigit(number * number);
            }
            // e plus Base is raised to the input.
            double result = Math.Pow(2.718281828459045 + Base, number);

            int digit = ImageAdapt.CodeUtil.FormattedLastDigit(result, Decimals);

            if (digit == expected) return true; else return false;
        }
    }

    public class SqrtPattern : RecognizePat
    {
        public double Value;

        public int Decimals;

        public SqrtPattern(double value, int decimals)
        {
            Value = value;
            Decimals = decimals;
        }

        public override bool decrypt(int expected)
        {
            double result = Math.Sqrt(Value / number);

            int digit = ImageAdapt.CodeUtil.FormattedLastDigit(result, Decimals);

            if (digit == expected) return true; else return false;
        }
    }

    public class LogCosPattern : RecognizePat
    {
        public double Scale;
        public double Offset;

        public int Decimals;

        public override bool decrypt(int expected)
        {
            double cosine = Math.Abs(Math.Cos(Scale * number + Offset));

            // The absolute cosine is at most 1, so this logarithm is zero or negative; the wider
            // branch runs only when it is exactly zero.
            double logarithm = Math.Log(cosine, 2.1);

            int digit = 0;
            if (logarithm < 0)
                digit = ImageAdapt.CodeUtil.FormattedLastDigit(logarithm, Decimals);
            else
                digit = ImageAdapt.CodeUtil.FormattedLastDigit(logarithm, Decimals + 1);

            if (digit == expected) return true; else return false;
        }

        public LogCosPattern(double scale, double offset, int decimals)
        {
            this.Scale = scale;
            this.Offset = offset;
            this.Decimals = decimals;
        }
    }

    public class HarmonicPattern : RecognizePat
    {
        public override bool decrypt(int expected)
        {
            double sum = 0;

            // The loop sums 1 to number, which is number(number+1)/2: 4 gives 10, so the result is
            // log10(pi/10), about -0.503.
            for (int i = 1; i <= number; ++i)
            {
                sum = sum + i;
            }
            sum = Math.PI / sum;
            sum = Math.Log10(sum);

            // The logarithm is formatted to seven significant digits and the last one is taken.
            int digit = ImageAdapt.CodeUtil.FormattedLastDigit(sum, 7);
            if (digit == expected) return true; else return false;
        }
    }
}
