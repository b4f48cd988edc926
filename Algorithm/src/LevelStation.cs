/*
 * Holds one leveling station's readings and the values derived from them, and converts a station
 * to and from text. Static fields shared by every instance (IsDigital, DigitalRepeatTimes,
 * IsSimplified, Mode) decide which fields are allocated, written and parsed, so changing them
 * after stations exist changes how those stations serialize. The parsing constructor reads a
 * layout of twelve fields, which SerializeRecord and SerializeCompact write in the same field
 * order, while SerializeDetailed and SerializeFull produce a wider, rounded line for logs that
 * also carries computed values and Label. SwapHeights and SwapValues exchange back and fore sides
 * in place.
 */
using System.Collections.Generic;
using System.Text;

namespace Algorithm
{
    /// <summary>
    /// 测站数据
    /// </summary>
    public class LevelStation
    {
        /// <summary>
        /// Shared by all stations; the values 31 and 41 switch ToString and FormatDisplayValue from
        /// plain station numbers to a halved count with a suffix.
        /// </summary>
        public static int Mode = 3;

        /// <summary>
        /// Static and read both at construction and on every serialize call: a station built while
        /// it is false has null repeat arrays, which the digital branches of the serialize methods
        /// then read.
        /// </summary>
        public static bool IsDigital = false;

        /// <summary>
        /// 重复观测数
        /// </summary>
        public static int DigitalRepeatTimes = 2;

        /// <summary>
        /// When true, the detailed outputs write two empty slots in place of the red-black
        /// differences, keeping the later columns in place.
        /// </summary>
        public static bool IsSimplified = false;

        /// <summary>
        /// Decoded once, when the type is initialized.
        /// </summary>
        public static string Delimiter = StringDecoder.DecryptWithKey280("Rg==");

        /// <summary>
        /// 测站号
        /// </summary>
        public int Number;

        /// <summary>
        /// 后视:上丝
        /// </summary>
        public double FirstReading;

        /// <summary>
        /// 后视:下丝
        /// </summary>
        public double SecondReading;

        /// <summary>
        /// 前视:上丝
        /// </summary>
        public double ThirdReading;

        /// <summary>
        /// 前视:下丝
        /// </summary>
        public double FourthReading;

        /// <summary>
        /// 后视:黑面读数
        /// </summary>
        public double BackBlackReading;

        /// <summary>
        /// 后视:红面读数
        /// </summary>
        public double BackRedReading;

        /// <summary>
        /// 前视:黑面读数
        /// </summary>
        public double ForeBlackReading;

        /// <summary>
        /// 前视:红面读数
        /// </summary>
        public double ForeRedReading;

        /// <summary>
        /// 观测码
        /// </summary>
        public string Name;

        /// <summary>
        /// 后视
        /// </summary>
        public double[] BackDistances;

        /// <summary>
        /// 前视
        /// </summary>
        public double[] ForeDistances;

        /// <summary>
        /// The computed fields below are filled by the calculation classes; parsing only sets the
        /// two sight distances, and only in non-digital mode.
        /// </summary>
        public double CumulativeSightDifference;

        public double BackDistance;

        public double ForeDistance;

        public double SightDifference;

        public double StationDistance;

        public double BackRedBlackDifference;

        public double ForeRedBlackDifference;

        public double BlackHeightDifference;

        public double RedHeightDifference;
        public double HeightDeviation;
        public double MeanHeightDifference;

        /// <summary>
        /// 日志信息
        /// </summary>
        public string Label;
        public int Index;

        public List<string> Remarks;

        /// <summary>
        /// 结果数
        /// </summary>
        public int RecordType = 1;

        /// <summary>
        /// 初始化一个数据
        /// </summary>
        /// <param name="name">观测码</param>
        /// <param name="sn">测站号</param>
        /// <param name="recordType">结果数</param>
        public LevelStation(string name, int sn, int recordType = 1)
        {
            this.Name = name;
            this.Number = sn;
            this.RecordType = recordType;
            // The repeat arrays are sized from DigitalRepeatTimes at this moment and zero-filled;
            // in non-digital mode they stay null.
            if (IsDigital)
            {
                BackDistances = new double[DigitalRepeatTimes];
                ForeDistances = new double[DigitalRepeatTimes];
            }
        }

        /// <summary>
        /// 指定测站号
        /// </summary>
        /// <param name="sn">测站号</param>
        public LevelStation(int sn)
        {
            // Only Number is set; the repeat arrays stay null and RecordType keeps its default of
            // 1, so call ResizeRepeatData before serializing in digital mode.
            Number = sn;
        }

        /// <summary>
        /// 可以在控制台输出行的比较紧凑的字符串
        /// </summary>
        public string SerializeRecord()
        {
            // The field positions match the parsing constructor: four reading slots, two slots at
            // 4 and 5, the sight values at 6 to 9, then the record type and the name at 11.
            StringBuilder builder = new StringBuilder();
            // Digital mode writes four empty reading slots, then each distance array into one
            // slot; repeats inside a slot are followed by one decoded string and the last repeat
            // by the same string that ends every other field. With DigitalRepeatTimes 2 that is
            // back[0], inner string, back[1], field string, then the same for fore.
            if (IsDigital)
            {
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                // Loops to DigitalRepeatTimes, not the array length, so an array shorter than the
                // current count throws IndexOutOfRangeException until ResizeRepeatData is called.
                for (int i = 0; i < DigitalRepeatTimes; i++)
                {
                    if (i == DigitalRepeatTimes - 1)
                        builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey224("/g=="));
                    else
                        builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey224("uQ=="));
                }
                for (int i = 0; i < DigitalRepeatTimes; i++)
                {
                    if (i == DigitalRepeatTimes - 1)
                        builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey224("/g=="));
                    else
                        builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey224("uQ=="));
                }
            }
            else
            {
                // Non-digital mode writes the four stadia readings to slots 0 to 3; the parser
                // reads them back into the same fields.
                builder.Append(FirstReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(SecondReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(ThirdReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(FourthReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                // These two empty slots keep later fields at their positions; the parser reads
                // them as sight distances, which become zero.
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
            }
            // Plain ToString uses the current culture, and the parser's TryParse does too, so the
            // text reads back the same only under a matching culture.
            builder.Append(BackBlackReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(ForeBlackReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(BackRedReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(ForeRedReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            // RecordType is written as an integer at slot 10; the parser turns a slot it cannot
            // read into 0.
            builder.Append(RecordType.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            // Name comes last and is followed by a different decoded string from the field
            // endings.
            builder.Append(Name + StringDecoder.DecryptWithKey224("rQ=="));
            return builder.ToString();
        }

        /// <summary>
        /// 设置多测回数据列表的大小
        /// </summary>
        public void ResizeRepeatData()
        {
            // New arrays of exactly DigitalRepeatTimes entries replace the old ones even when the
            // size is unchanged; references held elsewhere keep the old arrays.
            var newInstance = new double[DigitalRepeatTimes];
            if (BackDistances != null)
            {
                // Copies the smaller of the old length and the new count: old length 3 with
                // DigitalRepeatTimes 2 keeps the first two values, old length 2 with a count of 4
                // keeps both and leaves two zeros; a null array yields all zeros.
                int length = BackDistances.Length <= DigitalRepeatTimes ? BackDistances.Length : DigitalRepeatTimes;
                for (int i = 0; i < length; i++)
                {
                    newInstance[i] = BackDistances[i];
                }
            }
            // The back array is rebuilt before the fore array; the two are handled independently,
            // so one may be null and the other not.
            BackDistances = newInstance;
            var newInstance1 = new double[DigitalRepeatTimes];
            if (ForeDistances != null)
            {
                int length = ForeDistances.Length <= DigitalRepeatTimes ? ForeDistances.Length : DigitalRepeatTimes;
                for (int i = 0; i < length; i++)
                {
                    newInstance1[i] = ForeDistances[i];
                }
            }
            ForeDistances = newInstance1;
        }

        /// <summary>
        /// 设置多测回数据列表的大小
        /// </summary>
        public void ResizeRepeatBuffers()
        {
            // Same steps as ResizeRepeatData.
            var newInstance = new double[DigitalRepeatTimes];
            if (BackDistances != null)
            {
                int length = BackDistances.Length <= DigitalRepeatTimes ? BackDistances.Length : DigitalRepeatTimes;
                for (int i = 0; i < length; i++)
                {
                    newInstance[i] = BackDistances[i];
                }
            }
            BackDistances = newInstance;
            var newInstance1 = new double[DigitalRepeatTimes];
            if (ForeDistances != null)
            {
                int length = ForeDistances.Length <= DigitalRepeatTimes ? ForeDistances.Length : DigitalRepeatTimes;
                for (int i = 0; i < length; i++)
                {
                    newInstance1[i] = ForeDistances[i];
                }
            }
            ForeDistances = newInstance1;
        }

        public override string ToString()
        {
            // With Mode 31 or 41, consecutive numbers share a count: if IsEvenNumber holds for 6
            // and not for 5, 6 gives 6 / 2 = 3 and 5 gives (5 + 1) / 2 = 3, each with its own
            // suffix.
            if (Mode == 31 || Mode == 41)
            {
                if (AngleMath.IsEvenNumber(Number))
                {
                    return (Number / 2) + StringDecoder.DecryptWithKey76("87em");
                }
                else
                {
                    // Integer division rounds odd numbers up here: 1 gives 1 and 3 gives 2.
                    return ((Number + 1) / 2) + StringDecoder.DecryptWithKey76("84+z");
                }
            }
            else
            {
                // Any other Mode shows the station number as it is.
                return this.Number + "";
            }
        }

        /// <summary>
        /// 获取日志打印的详细字符串
        /// </summary>
        public string SerializeDetailed()
        {
            StringBuilder builder = new StringBuilder();
            if (IsDigital)
            {
                // Loops over the array lengths, not DigitalRepeatTimes, so it writes whatever the
                // arrays hold and throws NullReferenceException if they were never allocated.
                for (int i = 0; i < BackDistances.Length; i++)
                {
                    builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey431("mQ=="));
                }
                for (int i = 0; i < ForeDistances.Length; i++)
                {
                    builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey431("mQ=="));
                }
            }
            else
            {
                // In non-digital mode only the four stadia readings are written; the repeat arrays
                // are not read.
                builder.Append(this.FirstReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.SecondReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.ThirdReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.FourthReading + StringDecoder.DecryptWithKey431("mQ=="));
            }
            // The sight distances are printed to 3 decimals and the sign-formatted fields to 1, 2 or 4
            // decimals, so the detailed text is not meant to be reparsed exactly.
            builder.Append(AngleMath.FormatRounded(this.BackDistance, 3, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatRounded(this.ForeDistance, 3, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.BackBlackReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.ForeBlackReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.BackRedReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.ForeRedReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.SightDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.CumulativeSightDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.BlackHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.RedHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));
            // Both branches write two slots, so the column count does not depend on IsSimplified.
            if (IsSimplified)
            {
                builder.Append(StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(StringDecoder.DecryptWithKey431("mQ=="));
            }
            else
            {
                builder.Append(AngleMath.FormatSignedRounded(this.BackRedBlackDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(AngleMath.FormatSignedRounded(this.ForeRedBlackDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            }
            builder.Append(AngleMath.FormatSignedRounded(this.HeightDeviation, 2, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.MeanHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));

            // Ends with Label, a decoded string and Name; a null Label adds nothing, since string
            // concatenation treats null as empty.
            builder.Append(this.Label + StringDecoder.DecryptWithKey431("7+KGkgo=") + this.Name);
            return builder.ToString();
        }



        /// <summary>
        /// 指定测站号、读数
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="record"></param>
        public LevelStation(int sn, string record)
        {
            Number = sn;

            // The text must hold at least 12 fields; fewer throws IndexOutOfRangeException.
            // Numbers that fail to parse become 0, and a record type that fails to parse becomes 0,
            // not 1.
            var fields = record.Split('|');


            // Digital mode ignores fields 0 to 3 and leaves BackDistance and ForeDistance at 0.
            if (IsDigital)
            {
                BackDistances = new double[DigitalRepeatTimes];
                // Fields 4 and 5 are split on ';' and each must hold at least DigitalRepeatTimes
                // parts, otherwise indexing throws IndexOutOfRangeException; extra parts are
                // ignored. Field 4 fills BackDistances and field 5 ForeDistances.
                var forwardParts = fields[4].Split(';');
                ForeDistances = new double[DigitalRepeatTimes];
                var backwardParts = fields[5].Split(';');
                for (int i = 0; i < DigitalRepeatTimes; i++)
                {
                    // TryParse writes 0 into the slot when a part cannot be read, so a bad repeat
                    // value becomes 0 rather than an error.
                    double.TryParse(forwardParts[i], out BackDistances[i]);
                    double.TryParse(backwardParts[i], out ForeDistances[i]);
                }
            }
            else
            {
                // Non-digital mode leaves the repeat arrays null.
                double.TryParse(fields[0], out FirstReading);
                double.TryParse(fields[1], out SecondReading);
                double.TryParse(fields[2], out ThirdReading);
                double.TryParse(fields[3], out FourthReading);

                // Fields 4 and 5 go straight into the single sight distances here.
                double.TryParse(fields[4], out BackDistance);
                double.TryParse(fields[5], out ForeDistance);
            }
            double.TryParse(fields[6], out BackBlackReading);
            double.TryParse(fields[7], out ForeBlackReading);
            double.TryParse(fields[8], out BackRedReading);
            double.TryParse(fields[9], out ForeRedReading);
            int.TryParse(fields[10], out RecordType);
            // Name takes field 11 as it is, and any fields after it are ignored.
            Name = fields[11];
        }

        /// <summary>
        /// 倒转奇数行双面数据,以规范录入数据格式
        /// </summary>
        public void SwapHeights()
        {
            // Digital mode swaps the array references, so no values are copied and each array
            // keeps its length.
            if (IsDigital)
            {
                var temp = BackDistances;
                BackDistances = ForeDistances;
                ForeDistances = temp;
            }
            else
            {
                // First pairs with Third and Second with Fourth, exchanging the back and fore
                // stadia readings.
                AngleMath.SwapValues(ref FirstReading, ref ThirdReading);
                AngleMath.SwapValues(ref SecondReading, ref FourthReading);
            }
            // Black and red readings are swapped in both modes; BackDistance, ForeDistance and the
            // other computed fields are left unchanged, and a second call restores the original
            // order.
            AngleMath.SwapValues(ref BackBlackReading, ref ForeBlackReading);
            AngleMath.SwapValues(ref BackRedReading, ref ForeRedReading);
        }

        public string SerializeCompact()
        {
            // Builds the same text as SerializeRecord, field for field.
            StringBuilder builder = new StringBuilder();
            if (IsDigital)
            {
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                for (int i = 0; i < DigitalRepeatTimes; i++)
                {
                    if (i == DigitalRepeatTimes - 1)
                        builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey224("/g=="));
                    else
                        builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey224("uQ=="));
                }
                for (int i = 0; i < DigitalRepeatTimes; i++)
                {
                    if (i == DigitalRepeatTimes - 1)
                        builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey224("/g=="));
                    else
                        builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey224("uQ=="));
                }
            }
            else
            {
                builder.Append(FirstReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(SecondReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(ThirdReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(FourthReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
                builder.Append(StringDecoder.DecryptWithKey224("/g=="));
            }
            builder.Append(BackBlackReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(ForeBlackReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(BackRedReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(ForeRedReading.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(RecordType.ToString() + StringDecoder.DecryptWithKey224("/g=="));
            builder.Append(Name + StringDecoder.DecryptWithKey224("rQ=="));
            return builder.ToString();
        }

        public string SerializeFull()
        {
            // Builds the same text as SerializeDetailed, with the same rounding and the same need
            // for allocated arrays in digital mode.
            StringBuilder builder = new StringBuilder();
            if (IsDigital)
            {
                for (int i = 0; i < BackDistances.Length; i++)
                {
                    builder.Append(BackDistances[i].ToString() + StringDecoder.DecryptWithKey431("mQ=="));
                }
                for (int i = 0; i < ForeDistances.Length; i++)
                {
                    builder.Append(ForeDistances[i].ToString() + StringDecoder.DecryptWithKey431("mQ=="));
                }
            }
            else
            {
                builder.Append(this.FirstReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.SecondReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.ThirdReading + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(this.FourthReading + StringDecoder.DecryptWithKey431("mQ=="));
            }
            builder.Append(AngleMath.FormatRounded(this.BackDistance, 3, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatRounded(this.ForeDistance, 3, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.BackBlackReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.ForeBlackReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.BackRedReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(this.ForeRedReading + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.SightDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.CumulativeSightDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.BlackHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.RedHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));
            if (IsSimplified)
            {
                builder.Append(StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(StringDecoder.DecryptWithKey431("mQ=="));
            }
            else
            {
                builder.Append(AngleMath.FormatSignedRounded(this.BackRedBlackDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
                builder.Append(AngleMath.FormatSignedRounded(this.ForeRedBlackDifference, 1, true) + StringDecoder.DecryptWithKey431("mQ=="));
            }
            builder.Append(AngleMath.FormatSignedRounded(this.HeightDeviation, 2, true) + StringDecoder.DecryptWithKey431("mQ=="));
            builder.Append(AngleMath.FormatSignedRounded(this.MeanHeightDifference, 4, true) + StringDecoder.DecryptWithKey431("mQ=="));

            builder.Append(this.Label + StringDecoder.DecryptWithKey431("7+KGkgo=") + this.Name);
            return builder.ToString();
        }

        /// <summary>
        /// 倒转奇数行双面数据，以规范录入数据格式
        /// </summary>
        public void SwapValues()
        {
            // Same steps as SwapHeights.
            if (IsDigital)
            {
                var temp = BackDistances;
                BackDistances = ForeDistances;
                ForeDistances = temp;
            }
            else
            {
                AngleMath.SwapValues(ref FirstReading, ref ThirdReading);
                AngleMath.SwapValues(ref SecondReading, ref FourthReading);
            }
            AngleMath.SwapValues(ref BackBlackReading, ref ForeBlackReading);
            AngleMath.SwapValues(ref BackRedReading, ref ForeRedReading);
        }
        /// <summary>
        /// Returns the same text as ToString; being virtual, it lets a subclass change the display
        /// separately.
        /// </summary>
        public virtual string FormatDisplayValue()
        {
            if (Mode == 31 || Mode == 41)
            {
                if (AngleMath.IsEvenNumber(Number))
                {
                    return (Number / 2) + StringDecoder.DecryptWithKey76("87em");
                }
                else
                {
                    return ((Number + 1) / 2) + StringDecoder.DecryptWithKey76("84+z");
                }
            }
            else
            {
                return this.Number + "";
            }
        }
    }
}
