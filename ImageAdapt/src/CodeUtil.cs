/*
 * Checks an eight-character code against a '|'-separated info string and a '-'-separated pattern.
 * SplitCodeParts turns the code into six numbers. ModularChecker checks the first and last
 * numbers, using a modulus and exponent taken from info fields 0 and 5. Each of the middle four
 * goes to a RecognizePat built by CreatePattern from info fields 1 to 4, and is compared with one
 * digit of the pattern's middle part.
 */
using System;

namespace ImageAdapt
{
    public static class CodeUtil
    {
        public static char ValueToUpperLetter(int value)
        {
            return (char)(value + 64);
        }
        /// <summary>
        /// Truncates, then strips the ones digit: 47.3 gives (47 - 7) / 10 = 4.
        /// </summary>
        public static int TensDigits(double value)
        {
            return (((int)value - OnesDigit(value)) / 10);
        }

        public static int OnesDigit(double value)
        {
            return ((int)(value % 10));
        }

        /// <summary>
        /// Formats with the given number of significant digits and maps the final character through
        /// LetterToValue: 3.14159 with 3 gives "3.14", so 4.
        /// </summary>
        public static int FormattedLastDigit(double value, int digits)
        {
            String text = value.ToString("G" + digits);

            char last = text[text.Length - 1];
            return ImageAdapt.CodeUtil.LetterToValue(last);
        }

        public static int LetterToValue(char letter)
        {

            int code = letter;

            // Digits map to 0 to 9, and letters to 1 to 26 in either case: '7' gives 7, and 'C'
            // and 'c' both give 3.
            if (code <= 57) code -= 48; else if (code <= 90) code -= 64; else code -= 96;

            return code;
        }

        public static bool ValidateCode(string info, string code, string pattern)
        {
            // Short input, a parse failure or a null from CreatePattern throws here and is caught,
            // so the result is false.
            try
            {


                string[] patternParts = pattern.Split('-');
                int[] values = CodeUtil.SplitCodeParts(code);
                ModularChecker checker = new ModularChecker();
                string[] infoParts = info.Split('|');
                // The last two characters of the field are the exponent and the rest is the
                // modulus.
                checker.Exponent = infoParts[0].Substring(infoParts[0].Length - 2, 2);
                checker.Modulus = infoParts[0].Remove(infoParts[0].Length - 2, 2);
                if (!checker.IsResidueMatch(values[0], int.Parse(patternParts[0]))) return false;
                checker.Exponent = infoParts[5].Substring(infoParts[5].Length - 2, 2);
                checker.Modulus = infoParts[5].Remove(infoParts[5].Length - 2, 2);
                if (!checker.IsResidueMatch(values[5], int.Parse((patternParts[2])))) return false;

                for (int index = 1; index <= 4; index++)
                {
                    int expected = int.Parse(patternParts[1][index - 1].ToString());
                    ImageAdapt.RecognizePat recognizer = CodeUtil.CreatePattern(infoParts[index]);
                    recognizer.setInputNumber(values[index]);
                    if (!recognizer.decrypt(expected)) return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static int[] SplitCodeParts(string code)
        {
            int[] values = new int[6];
            int first = LetterToValue(code[0]);
            int second = LetterToValue(code[1]);

            // The two mapped values are joined as text, so "AB" gives "12", which is 12, and "ZA"
            // gives "261", which is 261.
            values[0] = int.Parse(first.ToString() + second);
            values[1] = LetterToValue(code[2]);
            values[2] = LetterToValue(code[3]);
            values[3] = LetterToValue(code[4]);
            values[4] = LetterToValue(code[5]);
            first = LetterToValue(code[6]);
            second = LetterToValue(code[7]);
            values[5] = int.Parse(first.ToString() + second);
            return values;
        }
        public static char ValueToLowerLetter(int value)
        {
            return (char)(value + 96);
        }

        public static ImageAdapt.RecognizePat CreatePattern(string text)
        {
            ImageAdapt.RecognizePat rp = null;
            // The first character selects the formula and the next characters are single-digit
            // parameters; any other selector returns null.
            if (text[0] == '1')
            {
                rp = new PowerPattern(double.Parse(text[1].ToString()), int.Parse(text[2].ToString()));
            }
            else if (text[0] == '2')
            {
                rp = new SqrtPattern(double.Parse(text[1].ToString()), int.Parse(text[2].ToString()));
            }
            else if (text[0] == '3')
            {
                rp = new LogCosPattern(double.Parse(text[1].ToString()), double.Parse(text[2].ToString()), int.Parse(text[2].ToString()));
            }
            else if (text[0] == '4')
            {
                rp = new HarmonicPattern();
            }
            return rp;
        }
    }

}
