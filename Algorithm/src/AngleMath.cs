/*
 * Converts angles between radians, decimal degrees and degree-minute-second triples, wraps angles
 * into one turn, and formats numbers and angles as strings, with small array and geometry helpers
 * alongside. The static fields Decimal, RoundingType and Tolerance are shared mutable state read
 * on every call, so changing one changes the digit count, midpoint rounding or equality test for
 * every caller at once. A display path runs radians through RadiansToDegrees, then DegreesToDms or
 * DegreesToDmsWithSeconds to split the angle and carry overflowing parts, and then a Format method
 * joins the parts with separators produced by StringDecoder. D/M/S input goes the other way
 * through DmsToDecimal, which reads the sign from the first nonzero part, the same rule the
 * splitting methods use to write it. Many methods come in pairs with identical bodies, so a change
 * to one behavior may need to be made in each of them.
 */
namespace Algorithm
{
    public static class AngleMath
    {
        /// <summary>
        /// Digit count used by every method that takes no digits argument, such as
        /// FormatRoundedValue, FormatRoundedDefault and RoundToDecimals; FormatRoundedValue also
        /// appends it to its format string.
        /// </summary>
        public static int Decimal = 2;
        /// <summary>
        /// Selects midpoint rounding throughout the class: 1 rounds halves away from zero, and any
        /// other value uses Math.Round's default of rounding halves to the nearest even digit. With
        /// the default of 2, a seconds value of 58.5 becomes 58 in DegreesToDms, while 1 would make
        /// it 59.
        /// </summary>
        public static int RoundingType = 2;
        /// <summary>
        /// Strict bound for IsNearZero, IsZero and both IsNearlyEqual methods: a difference must be
        /// below it, so a difference of exactly 1e-7 does not count as equal.
        /// </summary>
        public static double Tolerance = 1e-007;

        public static double DmsToRadians(double degrees, double minutes, double seconds)
        {
            // The sign is resolved by DmsToDecimal before conversion, so (-10, 30, 0) gives -10.5°
            // and then about -0.18326 radians.
            return DegreesToRadians(DmsToDecimal(degrees, minutes, seconds));
        }
        public static double NormalizeDegrees(double degree)
        {
            // Adds or subtracts whole turns one at a time until the result lies in [0, 360): -30
            // becomes 330, and 360 and 720 both become 0. The number of loop passes grows with the
            // size of the input, and NaN fails both tests and comes back unchanged.
            while (degree < 0d)
            {
                degree += 360d;
            }
            while (degree >= 360d)
            {
                degree -= 360d;
            }
            return degree;
        }
        public static double Sum(double[] values)
        {
            // An empty array returns 0; a null array throws when the foreach begins.
            double total = 0d;
            foreach (double value in values)
            {
                total += value;
            }
            return total;
        }
        public static string FormatRounded(double value, int digits, bool plain = false)
        {
            // With plain set, the value is rounded to digits and printed with the default
            // ToString, so trailing zeros are dropped and 2.50 prints as 2.5. Otherwise the
            // rounded value is printed with a format string made of a StringDecoder prefix
            // followed by the digit count, so digits controls the format as well as the rounding.
            if (plain)
                return FormatRoundedDigits(value, digits);
            else
            {
                return RoundToDigits(value, digits).ToString(StringDecoder.DecryptWithKey389("xA==") + digits.ToString());
            }
        }
        public static double Average(double[] values)
        {
            double total = 0d;
            for (int i = 0; i < values.Length; i++)
                total += values[i];
            // An empty array gives 0 divided by 0, which is NaN rather than an exception; a null
            // array throws on values.Length.
            return total / values.Length;
        }
        public static string FormatSignedValue(double value, bool plain = false)
        {
            // Only strictly positive values get the decoded prefix; zero gets none, and negatives
            // rely on the minus sign ToString already writes. The number itself goes through
            // FormatRoundedValue, so Decimal and RoundingType apply.
            if (value > 0d)
                return StringDecoder.DecryptWithKey334Alt("ew==") + FormatRoundedValue(value, plain);
            else
                return FormatRoundedValue(value, plain);
        }
        public static string FormatSignedRounded(double value, int digits, bool plain = false)
        {
            // Same sign rule as FormatSignedValue, but the number is rounded and printed to the
            // given digits through FormatRounded.
            if (value > 0d)
                return StringDecoder.DecryptWithKey234("Lw==") + FormatRounded(value, digits, plain);
            else
                return FormatRounded(value, digits, plain);
        }
        public static string FormatRadians(double degree, bool plain = false)
        {
            // The argument is in degrees and the printed number is in radians: 90 becomes about
            // 1.5708, which the plain branch prints as 1.57 with the default Decimal of 2.
            if (plain)
                return FormatRoundedDefault(DegreesToRadians(degree));
            else
                return FormatRoundedValue(DegreesToRadians(degree), false);
        }
        public static double Total(double[] values)
        {
            // Same accumulation as Sum, so an empty array returns 0.
            double total = 0d;
            foreach (double value in values)
            {
                total += value;
            }
            return total;
        }
        public static string FormatRoundedDigits(double value, int digits)
        {
            // Rounds and then prints with the default ToString, so trailing zeros vanish and the
            // decimal separator follows the current culture.
            if (RoundingType == 1)
                return System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero).ToString();
            else
                return System.Math.Round(value, digits).ToString();
        }
        public static double DegreesToRadians(double degree)
        {
            // 180 gives Math.PI and 90 gives half of it.
            return degree * System.Math.PI / 180d;
        }
        public static bool IsNearZero(double value)
        {
            // Strictly below Tolerance, so 5e-8 counts as zero and 1e-7 does not.
            return System.Math.Abs(value) < Tolerance;
        }
        public static double SignedDmsToRadians(double degrees, double minutes, double seconds)
        {
            // Same path as DmsToRadians: DmsToDecimal's sign rule is applied before the conversion
            // to radians.
            double decimalDegrees = DmsToDecimal(degrees, minutes, seconds);
            return DegreesToRadians(decimalDegrees);
        }
        public static int[] DegreesToDmsWithSeconds(double degree, out double seconds)
        {
            // Works on the absolute value and restores the sign at the end, so Floor yields
            // magnitudes; flooring -0.5 directly would give -1 instead of 0.
            bool negative = false;
            if (degree < 0d)
            {
                negative = true;
                degree = -degree;
            }
            int[] parts = new int[3];
            // Degrees and minutes are floored and seconds rounded to one decimal: 12.3456° gives
            // 12, then floor(20.736) = 20, then 0.736 × 60 = 44.16, rounded to 44.2.
            parts[0] = (int)System.Math.Floor(degree);
            parts[1] = (int)System.Math.Floor((degree - parts[0]) * 60d);
            if (RoundingType == 1)
                seconds = System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, 1, System.MidpointRounding.AwayFromZero);
            else
                seconds = System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, 1);
            // The cast truncates the rounded seconds, so 44.2 stores 44 in the array while the out
            // value keeps 44.2 for callers that show one decimal.
            parts[2] = (int)seconds;
            // Rounding can reach 60.0: 1.99999° gives 59 minutes and 59.964 seconds, which round
            // to 60.0. The seconds carry into the minutes, and the next test carries the resulting
            // 60 minutes into the degrees, giving 2° 0′ 0.
            if (parts[2] == 60)
            {
                parts[1]++;
                parts[2] = 0;
                seconds = 0d;
            }
            if (parts[1] == 60)
            {
                parts[0]++;
                parts[1] = 0;
            }
            // The sign goes on the first nonzero part only, and the seconds out value takes it with
            // the seconds. For example, -0.5° becomes {0, -30, 0}. DmsToDecimal reads the sign back
            // by the same rule, so the two functions must keep matching.
            if (negative)
            {
                if (parts[0] != 0)
                    parts[0] *= -1;
                else if (parts[1] != 0)
                    parts[1] *= -1;
                else
                {
                    parts[2] *= -1;
                    seconds = -seconds;
                }
            }
            return parts;
        }
        /// <summary>
        /// Same steps and result as DegreesToDmsWithSeconds, including one-decimal seconds, the
        /// carries at 60 and the sign placed on the first nonzero part.
        /// </summary>
        public static int[] DecimalToDms(double degree, out double seconds)
        {
            bool negative = false;
            if (degree < 0d)
            {
                negative = true;
                degree = -degree;
            }
            int[] parts = new int[3];
            parts[0] = (int)System.Math.Floor(degree);
            parts[1] = (int)System.Math.Floor((degree - parts[0]) * 60d);
            if (RoundingType == 1)
                seconds = System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, 1, System.MidpointRounding.AwayFromZero);
            else
                seconds = System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, 1);
            parts[2] = (int)seconds;
            if (parts[2] == 60)
            {
                parts[1]++;
                parts[2] = 0;
                seconds = 0d;
            }
            if (parts[1] == 60)
            {
                parts[0]++;
                parts[1] = 0;
            }
            if (negative)
            {
                if (parts[0] != 0)
                    parts[0] *= -1;
                else if (parts[1] != 0)
                    parts[1] *= -1;
                else
                {
                    parts[2] *= -1;
                    seconds = -seconds;
                }
            }
            return parts;
        }
        public static string FormatRoundedValue(double value, bool plain = false)
        {
            if (plain)
                return FormatRoundedDefault(value);
            else
            {
                // Same two branches as FormatRounded, with Decimal as the digit count and a format
                // prefix from another StringDecoder call; FormatRoundedSimple has the same body.
                return RoundToDigits(value, Decimal).ToString(StringDecoder.DecryptWithKey419("Hg==") + Decimal.ToString());
            }
        }
        public static string FormatWholeNumber(double value)
        {
            // The cast truncates toward zero, so 3.9 prints as 3 and -3.9 as -3, each after the
            // decoded prefix.
            int whole = (int)value;
            return StringDecoder.DecryptWithKey445("Vi8=") + whole.ToString();
        }
        public static string FormatAngle(double radians, bool withDecimalSeconds = false)
        {
            // Decimal-seconds form: seconds are printed with one decimal through FormatRounded,
            // and a decoded separator follows each of the three parts. Because the sign sits on
            // the first nonzero part, -0.5° shows its minus sign on the minutes only.
            if (withDecimalSeconds)
            {
                double degree = RadiansToDegrees(radians);
                double seconds;
                int[] parts = DegreesToDmsWithSeconds(degree, out seconds);
                return parts[0].ToString() + StringDecoder.DecryptWithKey448("fLA=") + parts[1].ToString() + StringDecoder.DecryptWithKey448("XICy") + FormatRounded(seconds, 1, false) + StringDecoder.DecryptWithKey448("XICz");
            }
            else
                return FormatDmsString(RadiansToDegrees(radians));
        }
        public static double ScaleDownByDigits(int type, double value)
        {
            // Type 2 divides by 10 and type 3 by 1000; any other type returns the value unchanged.
            // ScaleUpByPower and ScaleUpByDigits multiply by the same factors for the same types,
            // so they undo this up to floating-point rounding.
            if (type == 2)
                value /= 10d;
            else if (type == 3)
                value /= 1000d;
            return value;
        }
        /// <summary>
        /// Planar distance from the x and y of the Coordinate.Subtract result. No z component is used.
        /// </summary>
        public static double DeltaLength(Coordinate from, Coordinate to)
        {
            Coordinate delta = Coordinate.Subtract(from, to);
            return Hypotenuse(delta.x, delta.y);
        }
        public static double LegLength(double hypotenuse, double leg)
        {
            // Other leg of a right triangle: (5, 3) gives 4. If leg is larger in magnitude than
            // hypotenuse the radicand is negative and Math.Sqrt returns NaN.
            return System.Math.Sqrt((hypotenuse * hypotenuse) - (leg * leg));
        }
        public static string FormatDegrees(double radians, bool plain = false)
        {
            // Takes radians and prints degrees rounded to Decimal digits, so Math.PI prints as
            // 180.
            if (plain)
                return FormatRoundedDefault(RadiansToDegrees(radians));
            else
                return FormatRoundedValue(RadiansToDegrees(radians), false);
        }
        public static int[] DegreesToDms(double degree)
        {
            bool negative = false;
            if (degree < 0d)
            {
                negative = true;
                degree = -degree;
            }
            int[] parts = new int[3];
            // Whole-second variant of DegreesToDmsWithSeconds: 12.3456° gives {12, 20, 44}, and
            // seconds of 59.6 round to 60 and carry into the minutes.
            parts[0] = (int)System.Math.Floor(degree);
            parts[1] = (int)System.Math.Floor((degree - parts[0]) * 60d);
            if (RoundingType == 1)
                parts[2] = (int)System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, System.MidpointRounding.AwayFromZero);
            else
                parts[2] = (int)System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d);
            if (parts[2] == 60)
            {
                parts[1]++;
                parts[2] = 0;
            }
            if (parts[1] == 60)
            {
                parts[0]++;
                parts[1] = 0;
            }
            // Same sign rule as DegreesToDmsWithSeconds, without a fractional seconds value to
            // keep in step.
            if (negative)
            {
                if (parts[0] != 0)
                    parts[0] *= -1;
                else if (parts[1] != 0)
                    parts[1] *= -1;
                else
                    parts[2] *= -1;
            }
            return parts;
        }
        public static bool IsEven(int number)
        {
            // The C# remainder keeps the dividend's sign, so -3 % 2 is -1; comparing with 0 still
            // reports negative even numbers as even and odd ones as not.
            return (number % 2) == 0;
        }
        public static double DmsToDecimal(double degrees, double minutes, double seconds)
        {
            // The sign comes from the first nonzero part and signs on later parts are dropped:
            // (-10, 30, 0) and (-10, -30, 0) both give -10.5, (0, -30, 15) gives about -0.50417,
            // and (10, -30, 0) gives +10.5. This reads back a triple from the splitting methods as
            // its signed angle, up to their rounding of the seconds.
            bool negative = false;
            if (degrees < 0d)
            {
                degrees = -degrees;
                negative = true;
            }
            else if (degrees == 0d)
            {
                // Degrees are zero, so the minutes decide the sign; when the minutes are also
                // zero, the seconds decide it.
                if (minutes < 0d)
                {
                    negative = true;
                    minutes = -minutes;
                    seconds = System.Math.Abs(seconds);
                }
                else if (minutes == 0d)
                {
                    if (seconds < 0d)
                    {
                        negative = true;
                        seconds = -seconds;
                    }
                }
                else
                {
                    seconds = System.Math.Abs(seconds);
                }
            }
            else
            {
                // A positive nonzero degree part fixes the sign, so any sign on minutes or seconds
                // is ignored.
                minutes = System.Math.Abs(minutes);
                seconds = System.Math.Abs(seconds);
            }
            if (negative)
                return -(degrees + (minutes / 60d) + (seconds / 3600d));
            else
                return degrees + (minutes / 60d) + (seconds / 3600d);
        }
        public static double RadiansToDegrees(double radians)
        {
            // Math.PI gives 180.
            return (radians * 180d) / System.Math.PI;
        }
        public static string FormatRadiansValue(double degree, bool plain = false)
        {
            // Same body as FormatRadians: takes degrees and prints radians.
            if (plain)
                return FormatRoundedDefault(DegreesToRadians(degree));
            else
                return FormatRoundedValue(DegreesToRadians(degree), false);
        }
        public static bool IsNearlyEqual(double first, double second)
        {
            // Symmetric in its arguments because of the absolute value: 1.0 and 1.00000005 compare
            // equal, 1.0 and 1.0000002 do not.
            return System.Math.Abs((second - first)) < Tolerance;
        }
        public static string FormatSignedString(double value)
        {
            // Unlike FormatSignedValue, no rounding is applied; the default ToString prints the
            // value, with the decoded prefix only for positives.
            if (value > 0d)
                return StringDecoder.DecryptWithKey425("rA==") + value.ToString();
            else
                return value.ToString() ?? "";
        }
        public static string FormatDmsAsRadians(double degrees, double minutes, double seconds, bool plain = false)
        {
            // D/M/S to signed decimal degrees, then FormatRadians prints it in radians;
            // FormatDmsToRadians has the same body.
            double decimalDegrees = DmsToDecimal(degrees, minutes, seconds);
            return FormatRadians(decimalDegrees, plain);
        }
        public static double Hypotenuse(double first, double second)
        {
            // Squares without scaling, so (3, 4) gives 5 and squares beyond the double range
            // become infinity.
            return System.Math.Sqrt((first * first) + (second * second));
        }
        public static double NormalizeRadians(double radians)
        {
            // Wraps into [0, FullCircle) by whole turns: -1 becomes about 5.2832. FullCircle is
            // 6.283185307, slightly below Math.PI * 2, so an input of exactly Math.PI * 2 wraps to
            // about 1.8e-10 rather than 0.
            while (radians < 0d)
            {
                radians += FullCircle;
            }
            while (radians >= FullCircle)
            {
                radians -= FullCircle;
            }
            return radians;
        }
        public static string FormatWholeString(double value)
        {
            // Same body as FormatWholeNumber: truncates toward zero before adding the prefix.
            int whole = (int)value;
            return StringDecoder.DecryptWithKey445("Vi8=") + whole.ToString();
        }
        public static bool IsEvenNumber(int number)
        {
            // Same test as IsEven.
            return (number % 2) == 0;
        }
        public static double RoundToDecimalPlaces(double value)
        {
            // Rounds to Decimal digits; same result as RoundToDecimals.
            if (RoundingType == 1)
                return System.Math.Round(value, Decimal, System.MidpointRounding.AwayFromZero);
            else
                return System.Math.Round(value, Decimal);
        }

        /// <summary>
        /// 四捨五入
        /// 
        /// AngleMath.RoundingType = 1 為四捨五入
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double RoundToDigitsMode(double value, int digits)
        {
            // 0.125 lies exactly halfway at two digits: RoundingType 1 gives 0.13, any other value
            // gives 0.12.
            if (RoundingType == 1)
                return System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero);
            else
                return System.Math.Round(value, digits);
        }

        /// <summary>
        /// 四捨五入
        /// 
        /// AngleMath.Decimal = 小數後幾位
        /// AngleMath.RoundingType = 1 為四捨五入
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double RoundToDecimals(double value)
        {
            if (RoundingType == 1)
                return System.Math.Round(value, Decimal, System.MidpointRounding.AwayFromZero);
            else
                return System.Math.Round(value, Decimal);
        }
        public static string FormatRoundedDigitsMode(double value, int digits)
        {
            // Same body as FormatRoundedDigits.
            if (RoundingType == 1)
                return System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero).ToString();
            else
                return System.Math.Round(value, digits).ToString();
        }
        public static string FormatRoundedNumber(double value)
        {
            // Same as FormatRoundedDefault: rounds to Decimal digits and prints with the default
            // ToString.
            if (RoundingType == 1)
                return System.Math.Round(value, Decimal, System.MidpointRounding.AwayFromZero).ToString();
            else
                return System.Math.Round(value, Decimal).ToString();
        }

        public static double WrapDegrees(double degree)
        {
            // Same wrapping as NormalizeDegrees; the integer literals convert to double.
            while (degree < 0)
            {
                degree += 360;
            }
            while (degree >= 360)
            {
                degree -= 360;
            }
            return degree;
        }
        public static double MinimumOf(double[] values)
        {
            // Seeds with the first element, so an empty array throws IndexOutOfRangeException. A
            // NaN element never replaces the current minimum, since every comparison with NaN is
            // false, and a NaN in element 0 is returned as the result.
            double min = values[0];

            for (int i = 0; i < values.Length; i++)
            {
                if (min > values[i])
                {
                    min = values[i];
                }
            }
            return min;
        }
        public static double ScaleUpByPower(int type, double value)
        {
            // Type 2 multiplies by 10 and type 3 by 1000, others unchanged; ScaleDownByDigits and
            // ScaleDownByPower reverse it.
            if (type == 2)
                value *= 10;
            else if (type == 3)
                value *= 1000;

            return value;
        }
        public static double ScaleDownByUnit(int type, double value)
        {
            // This family uses different codes: type 1 divides by 1000 and type 2 by 100, so type
            // 2 scales by 100 here but by 10 in ScaleDownByDigits. Other types return the value
            // unchanged.
            if (type == 1)
                value /= 1000;
            else if (type == 2)
                value /= 100;
            return value;
        }
        public static double MaximumOf(double[] values)
        {
            // Same seeding, empty-array and NaN behavior as MinimumOf, with the comparison
            // reversed.
            double max = values[0];

            for (int i = 0; i < values.Length; i++)
            {
                if (max < values[i])
                {
                    max = values[i];
                }
            }
            return max;
        }
        public static string FormatDmsValue(double degrees, double minutes, double seconds, bool plain = false)
        {
            // Prints decimal degrees, not radians: (12, 30, 0) becomes 12.5 before rounding to
            // Decimal digits.
            if (plain)
                return FormatRoundedDefault(DmsToDecimal(degrees, minutes, seconds));
            else
                return FormatRoundedValue(DmsToDecimal(degrees, minutes, seconds), false);
        }
        public static double MinimumOfValues(params double[] paras)
        {
            // Called with no arguments, paras is empty and paras[0] throws
            // IndexOutOfRangeException.
            double min = paras[0];

            for (int i = 0; i < paras.Length; i++)
            {
                if (min > paras[i])
                {
                    min = paras[i];
                }
            }
            return min;
        }

        public static double TwoPi()
        {
            // Returns the same constant as FullCircle, not Math.PI * 2.
            return 6.283185307;
        }
        public static bool IsZero(double value)
        {
            // Same test as IsNearZero.
            return System.Math.Abs(value) < Tolerance;
        }
        public static string FormatDms(double radians, bool withDecimalSeconds = false)
        {
            // Same body as FormatAngle.
            if (withDecimalSeconds)
            {
                double degree = RadiansToDegrees(radians);
                double seconds;
                int[] parts = DegreesToDmsWithSeconds(degree, out seconds);
                return parts[0].ToString() + StringDecoder.DecryptWithKey448("fLA=") + parts[1].ToString() + StringDecoder.DecryptWithKey448("XICy") + FormatRounded(seconds, 1, false) + StringDecoder.DecryptWithKey448("XICz");
            }
            else
                return FormatDmsString(RadiansToDegrees(radians));
        }
        public static string FormatDigits(double value, int digits, bool plain = false)
        {
            // Same body as FormatRounded.
            if (plain)
                return FormatRoundedDigits(value, digits);
            else
            {
                return RoundToDigits(value, digits).ToString(StringDecoder.DecryptWithKey389("xA==") + digits.ToString());
            }
        }
        public static double AverageOfValues(params double[] paras)
        {
            double total = 0d;
            for (int i = 0; i < paras.Length; i++)
                total += paras[i];
            // With no arguments this is 0 divided by 0, which gives NaN.
            return total / paras.Length;
        }

        public static double DmsToDecimalSigned(double degrees, double minutes, double seconds)
        {
            // Same sign rule and arithmetic as DmsToDecimal.
            bool negative = false;
            if (degrees < 0d)
            {
                degrees = -degrees;
                negative = true;
            }
            else if (degrees == 0d)
            {
                if (minutes < 0d)
                {
                    negative = true;
                    minutes = -minutes;
                    seconds = System.Math.Abs(seconds);
                }
                else if (minutes == 0d)
                {
                    if (seconds < 0d)
                    {
                        negative = true;
                        seconds = -seconds;
                    }
                }
                else
                {
                    seconds = System.Math.Abs(seconds);
                }
            }
            else
            {
                minutes = System.Math.Abs(minutes);
                seconds = System.Math.Abs(seconds);
            }
            if (negative)
                return -(degrees + (minutes / 60d) + (seconds / 3600d));
            else
                return degrees + (minutes / 60d) + (seconds / 3600d);
        }

        public static int[] RadiansToDmsParts(double radians)
        {
            // Radians to degrees, then whole-second DMS with the sign on the first nonzero part,
            // so an angle of -0.01° comes out as {0, 0, -36}.
            return DegreesToDms(RadiansToDegrees(radians));
        }
        /// <summary>
        /// 四捨五入
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double RoundToDigits(double value, int digits)
        {
            // digits must lie between 0 and 15, or Math.Round throws ArgumentOutOfRangeException;
            // FormatRounded and FormatRoundedValue reach this with their digit counts.
            if (RoundingType == 1)
                return System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero);
            else
                return System.Math.Round(value, digits);
        }
        public static string FormatRoundedDefault(double value)
        {
            // Reads Decimal and RoundingType on each call; with the defaults, 3.14159 prints as
            // 3.14.
            if (RoundingType == 1)
                return System.Math.Round(value, Decimal, System.MidpointRounding.AwayFromZero).ToString();
            else
                return System.Math.Round(value, Decimal).ToString();
        }
        public static double DegToRad(double degree)
        {
            // Same formula as DegreesToRadians.
            return (degree * System.Math.PI) / 180d;
        }
        public static bool IsNearlyEqualAlt(double first, double second)
        {
            // Same test as IsNearlyEqual.
            return System.Math.Abs((second - first)) < Tolerance;
        }
        public static double DmsToRadiansAlt(double degrees, double minutes, double seconds)
        {
            // Same path as DmsToRadians.
            double decimalDegrees = DmsToDecimal(degrees, minutes, seconds);
            return DegreesToRadians(decimalDegrees);
        }
        public static string FormatSignedRoundedAlt(double value, bool plain = false)
        {
            // Same body as FormatSignedValue.
            if (value > 0d)
                return StringDecoder.DecryptWithKey334Alt("ew==") + FormatRoundedValue(value, plain);
            else
                return FormatRoundedValue(value, plain);
        }


        public static double FullCircle
        {
            // Fixed constant, cut after nine decimals; NormalizeRadians and WrapRadians wrap by
            // this amount.
            get { return 6.283185307; }
        }
        public static double PointDistance(Coordinate from, Coordinate to)
        {
            Coordinate delta = Coordinate.Subtract(from, to);
            // Same computation as DeltaLength; whatever sign Subtract gives each component,
            // squaring removes it.
            return Hypotenuse(delta.x, delta.y);
        }
        public static string FormatDmsString(double degree)
        {
            int[] parts = DegreesToDms(degree);
            // Whole seconds from DegreesToDms, joined with three StringDecoder separators; a minus
            // sign appears on whichever part DegreesToDms negated.
            return parts[0].ToString() + StringDecoder.DecryptWithKey309("+7A=") + parts[1].ToString() + StringDecoder.DecryptWithKey309("24Cy") + parts[2].ToString() + StringDecoder.DecryptWithKey309("24Cz");
        }
        public static int[] RadiansToDmsOut(double radians, out double seconds)
        {
            // The out parameter returns seconds with one decimal, while the array holds the
            // truncated whole seconds.
            return DegreesToDmsWithSeconds(RadiansToDegrees(radians), out seconds);
        }
        public static double LegLengthAlt(double hypotenuse, double leg)
        {
            // Same formula as LegLength, including NaN when leg exceeds hypotenuse in magnitude.
            return System.Math.Sqrt((hypotenuse * hypotenuse) - (leg * leg));
        }
        public static double ScaleDownByUnitSecond(int type, double value)
        {
            // Same codes and factors as ScaleDownByUnit.
            if (type == 1)
                value /= 1000;
            else if (type == 2)
                value /= 100;
            return value;
        }
        public static double MaximumOfValues(params double[] paras)
        {
            // Same as MaximumOf; with no arguments, paras[0] throws.
            double max = paras[0];

            for (int i = 0; i < paras.Length; i++)
            {
                if (max < paras[i])
                {
                    max = paras[i];
                }
            }
            return max;
        }
        public static string FormatDmsToRadians(double degrees, double minutes, double seconds, bool plain = false)
        {
            // Same body as FormatDmsAsRadians.
            double decimalDegrees = DmsToDecimal(degrees, minutes, seconds);
            return FormatRadians(decimalDegrees, plain);
        }
        public static double DmsToRadiansCompact(double degrees, double minutes, double seconds)
        {
            // Same path as DmsToRadians.
            return DegreesToRadians(DmsToDecimal(degrees, minutes, seconds));
        }
        public static string FormatSignedDigits(double value, int digits, bool plain = false)
        {
            // Same body as FormatSignedRounded.
            if (value > 0d)
                return StringDecoder.DecryptWithKey234("Lw==") + FormatRounded(value, digits, plain);
            else
                return FormatRounded(value, digits, plain);
        }
        /// <summary>
        /// (正負±)弧度值 轉換到+2pai的區間
        /// </summary>
        /// <param name="theta"></param>
        /// <returns></returns>
        public static double WrapRadians(double theta)
        {
            // A theta of -1 becomes about 5.283185307 after one addition, and 7 becomes about
            // 0.716814693 after one subtraction.
            while (theta < 0)
            {
                theta += FullCircle;
            }
            while (theta >= FullCircle)
            {
                theta -= FullCircle;
            }
            return theta;
        }
        public static string FormatRoundedSimple(double value, bool plain = false)
        {
            // Same body as FormatRoundedValue.
            if (plain)
                return FormatRoundedDefault(value);
            else
            {
                return RoundToDigits(value, Decimal).ToString(StringDecoder.DecryptWithKey419("Hg==") + Decimal.ToString());
            }
        }
        public static void SwapValues(ref double first, ref double second)
        {
            // Exchanges the caller's two variables through ref.
            double temp = first;
            first = second;
            second = temp;
        }
        public static double ScaleDownByPower(int type, double value)
        {
            // Same factors as ScaleDownByDigits.
            if (type == 2)
                value /= 10;
            else if (type == 3)
                value /= 1000;
            return value;
        }
        public static double HypotenuseAlt(double first, double second)
        {
            // Same formula as Hypotenuse.
            return System.Math.Sqrt((first * first) + (second * second));
        }
        public static int[] RadiansToDmsSeconds(double radians, out double seconds)
        {
            // Same as RadiansToDmsOut.
            return DegreesToDmsWithSeconds(RadiansToDegrees(radians), out seconds);
        }
        public static void SwapValuesAlt(ref double first, ref double second)
        {
            double temp = first;
            first = second;
            second = temp;
        }
        public static int[] DegreesToDmsInline(double degree)
        {
            bool negative = false;
            if (degree < 0d)
            {
                negative = true;
                degree = -degree;
            }
            int[] parts = new int[3];
            // Same steps as DegreesToDms, including the carries at 60 and the sign rule.
            parts[0] = (int)System.Math.Floor(degree);
            parts[1] = (int)System.Math.Floor((degree - parts[0]) * 60d);
            if (RoundingType == 1)
                parts[2] = (int)System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d, System.MidpointRounding.AwayFromZero);
            else
                parts[2] = (int)System.Math.Round((((degree - parts[0]) * 60d) - parts[1]) * 60d);
            if (parts[2] == 60)
            {
                parts[1]++;
                parts[2] = 0;
            }
            if (parts[1] == 60)
            {
                parts[0]++;
                parts[1] = 0;
            }
            if (negative)
            {
                if (parts[0] != 0)
                    parts[0] *= -1;
                else if (parts[1] != 0)
                    parts[1] *= -1;
                else
                    parts[2] *= -1;
            }
            return parts;
        }
        public static string FormatDegreesValue(double radians, bool plain = false)
        {
            // Same body as FormatDegrees.
            if (plain)
                return FormatRoundedDefault(RadiansToDegrees(radians));
            else
                return FormatRoundedValue(RadiansToDegrees(radians), false);
        }
        public static string FormatDmsText(double degree)
        {
            // Same body as FormatDmsString.
            int[] parts = DegreesToDms(degree);
            return parts[0].ToString() + StringDecoder.DecryptWithKey309("+7A=") + parts[1].ToString() + StringDecoder.DecryptWithKey309("24Cy") + parts[2].ToString() + StringDecoder.DecryptWithKey309("24Cz");
        }
        public static int[] RadiansToDmsSimple(double radians)
        {
            // Same as RadiansToDmsParts.
            return DegreesToDms(RadiansToDegrees(radians));
        }
        public static double RadToDeg(double radians)
        {
            // Same formula as RadiansToDegrees.
            return (radians * 180d) / System.Math.PI;
        }
        public static string FormatSignedPlain(double value)
        {
            // Same body as FormatSignedString.
            if (value > 0d)
                return StringDecoder.DecryptWithKey425("rA==") + value.ToString();
            else
                return value.ToString() ?? "";
        }
        public static double ScaleUpByDigits(int type, double value)
        {
            // Same factors as ScaleUpByPower.
            if (type == 2)
                value *= 10;
            else if (type == 3)
                value *= 1000;
            return value;
        }
        public static string FormatDmsDecimal(double degrees, double minutes, double seconds, bool plain = false)
        {
            // Same body as FormatDmsValue: prints decimal degrees.
            if (plain)
                return FormatRoundedDefault(DmsToDecimal(degrees, minutes, seconds));
            else
                return FormatRoundedValue(DmsToDecimal(degrees, minutes, seconds), false);
        }
    }
}
