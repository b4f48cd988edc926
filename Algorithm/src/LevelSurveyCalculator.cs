/*
 * Checks a leveling route and adjusts it. The route is a start point, an end point and an ordered
 * list of stations, and the results are formatted as text tables. The string constructor reads
 * text that SerializeSettings and outputStrs write: a settings block, then one record per station.
 * calculate and CalculateWithReport first clear the totals and reset the limits. They then check
 * each station in list order, group the stations into segments, compute the closure error and
 * spread it over the segments as corrections. The table builders read SegmentPoints and the
 * totals, so they need a prior calculate. Most settings are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Algorithm
{
    /// <summary>
    /// Derives from LevelCalculationInDegree and overrides its check, calculate, output and
    /// station-editing members. Several virtual members here run the same steps as an override
    /// under another name, so either name gives the same result: CheckStationAdjusted and
    /// checkStation, CalculateWithReport and calculate, BuildLimitText and calculateLimitf,
    /// ApplyLevelLimits and setInitialParas.
    /// </summary>
    public class LevelSurveyCalculator : LevelCalculationInDegree
    {
        /// <summary>
        /// calculate adds this very object as SegmentPoints[0], so adjusted heights chain from its
        /// Value. Its Name becomes station 1's Label. The constructor without arguments leaves it
        /// null, and most members dereference it.
        /// </summary>
        public LevelSegment StartPoint;
        /// <summary>
        /// Its Value is the known height at the end of the route. The closure error compares the
        /// summed height differences with EndPoint.Value minus StartPoint.Value. calculate copies
        /// its Name onto the last station.
        /// </summary>
        public LevelSegment EndPoint;
        /// <summary>
        /// Observations in route order. Each station's Number must equal its list position plus
        /// one, because the check methods find the previous station at Stations[Number - 2].
        /// InsertStation and RemoveStation renumber the stations to keep this rule.
        /// </summary>
        public List<LevelStation> Stations;
        /// <summary>
        /// Null until calculate runs. After that it holds StartPoint followed by one LevelSegment
        /// for each closed segment, and the correction loop later fills in each segment's
        /// Correction, CorrectedHeightDifference and Value.
        /// </summary>
        public List<LevelSegment> SegmentPoints;

        /// <summary>
        /// 闭合差
        /// </summary>
        public double ClosureError;
        /// <summary>
        /// Sum of every station's MeanHeightDifference after AngleMath.ScaleDownByUnit. It is
        /// multiplied by 1000 when forming ClosureError and in the totals row of the detailed
        /// tables.
        /// </summary>
        private double sumHeightDiff;
        /// <summary>
        /// Route length: the sum of each station's StationDistance divided by 1000. It feeds the
        /// misclosure limit formula, the route-length check and the length-weighted corrections.
        /// </summary>
        private double sumDistance;

        /// <summary>
        /// These settings are static, so every calculator instance shares them. The string
        /// constructor overwrites them, so building a second calculator from text also changes how
        /// the first one checks, calculates and serializes.
        /// </summary>
        public static bool IsRecordMode = true;
        public static bool IsCheckAndAlert = true;
        /// <summary>
        /// Route type. 1 gives a route-length base of 200 and the 12 × √length misclosure formula,
        /// and makes SetEndPointNumber rename both ends. Any other value uses a base of 150. 2
        /// chooses between 12 and 15 by Landforms. A failed parse in the constructor leaves it 0,
        /// which matches neither formula branch.
        /// </summary>
        public static int Type = 1;// default
        /// <summary>
        /// Chooses how calculate spreads the closure error: true weights each segment by its
        /// station count, false by its length.
        /// </summary>
        public static bool IsStationNumsAdjust = true;
        /// <summary>
        /// Values 2 and 4 make IsDigitalLevel true. In setInitialParas, 1 and 2 give a 75 sight
        /// limit and 3 and 4 a 100 limit. Other values leave MaxSightLimit as it was.
        /// </summary>
        public static int LevelType = 1;// 水准类型
        /// <summary>
        /// Rod constant that the optical branch adds to a black-minus-red reading difference.
        /// Station parity decides whether it applies to the back or the fore rod. Its difference
        /// from ForeRuleK also shifts the red height difference.
        /// </summary>
        public static double BackRuleK = 4687.0;
        /// <summary>
        /// With the defaults, BackRuleK - ForeRuleK is 4687.0 - 4787.0 = -100.0. That value drives
        /// the alternating red-difference shift in every check method.
        /// </summary>
        public static double ForeRuleK = 4787.0;
        /// <summary>
        /// When true, setInitialParas sets ReadingDiffLimit to 1.0 and SectionDiffLimit to 1.5
        /// before Tolerance is added, instead of 2.0 and 3.0.
        /// </summary>
        public static bool IsOpticalMicrometer = false;
        /// <summary>
        /// 地形：默认平地
        /// </summary>
        public static int Landforms = 1;
        /// <summary>
        /// 格式化时保留小数位
        /// </summary>
        public static int ReadingUnit = 1;
        /// <summary>
        /// 重复测站数
        /// </summary>
        public static int DigitalRepeatTimes = 1;
        /// <summary>
        /// When true, the check methods skip the distance, sight-difference and cumulative checks
        /// and leave those station fields unchanged. calculate still adds whatever StationDistance
        /// the station already holds into sumDistance.
        /// </summary>
        public static bool isCaluclateMode = false;

        /// <summary>
        /// true：数字水准仪
        /// false：光学水准仪
        /// </summary>
        public static bool IsDigitalLevel { get { if (LevelType == 2 || LevelType == 4)return true; return false; } }

        /// <summary>
        /// 路线长度限值
        /// </summary>
        public double RouteLengthLimit = 150.0;
        /// <summary>
        /// 距离限值
        /// </summary>
        public double MaxSightLimit = 75.0;
        /// <summary>
        /// 视距差上限
        /// </summary>
        public double SightDiffLimit = 2.0;
        /// <summary>
        /// 视距差累积上限
        /// </summary>
        public double CumulativeDiffLimit = 5.0;
        /// <summary>
        /// 基本水准尺两次红黑面高差之差上限
        /// </summary>
        public double ReadingDiffLimit = 2.0;
        /// <summary>
        /// 基本水准尺两次面读数的高差之和与黑红面高差之差上限
        /// </summary>
        public double SectionDiffLimit = 3.0;
        /// <summary>
        /// 闭合差上限
        /// </summary>
        public double MisclosureLimit = 3.0;
        /// <summary>
        /// 预定改正数
        /// </summary>
        public double PreCorrection = 0.0;
        /// <summary>
        /// Running totals for the segment being built. Each check method adds to them when
        /// SegmentPoints exists and clears them when a station with RecordType 2 or 3 closes a
        /// segment. ResetResults also clears them at the start of calculate.
        /// </summary>
        private double segmentHeightDiff = 0.0;
        private int segmentStations = 0;
        private double segmentDistance = 0.0;

        /// <summary>
        /// Starts with an empty station list and null start and end points. Callers must assign
        /// both points and add stations before calculate or any output method, which dereference
        /// them.
        /// </summary>
        public LevelSurveyCalculator()
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 3;
        }

        /// <summary>
        /// Parses text in the shape SerializeSettings writes. The part before the first '/' is a
        /// '|'-separated list of at least 16 settings; each later part is one station record. Fewer
        /// settings fields throw IndexOutOfRangeException at the first missing index.
        /// </summary>
        public LevelSurveyCalculator(string text)
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 3;
            string[] parts = text.Split(new char[] { '/' });
            string[] settings = parts[0].Split(new char[] { '|' });
            // Field 0 must contain a full-width colon '：' with a value after it, or the [1] index
            // throws. If that value is not a number, TryParse sets PreCorrection to 0.
            double.TryParse(settings[0].Split(new char[] { '：' })[1], out PreCorrection);
            // Fields 1 and 2 go to LevelSegment's string constructor, which yields the names and
            // known heights of the two ends.
            StartPoint = new LevelSegment(settings[1]);
            EndPoint = new LevelSegment(settings[2]);
            // A boolean setting is true only when the field equals the decoded comparison string
            // exactly; any other text gives false. The equality test is ordinal, so a different
            // letter case also gives false.
            IsRecordMode = settings[3] == StringDecoder.DecryptWithKey247("gHJ1ZQ==");
            IsCheckAndAlert = settings[4] == StringDecoder.DecryptWithKey247("gHJ1ZQ==");
            // Each TryParse writes straight into a static field. On text that is not a number it
            // sets the field to 0, so the declared default is lost.
            int.TryParse(settings[5], out Type);
            IsStationNumsAdjust = settings[6] == StringDecoder.DecryptWithKey247("gHJ1ZQ==");
            int.TryParse(settings[7], out LevelType);
            double.TryParse(settings[8], out BackRuleK);
            double.TryParse(settings[9], out ForeRuleK);
            IsOpticalMicrometer = settings[10] == StringDecoder.DecryptWithKey247("gHJ1ZQ==");
            int.TryParse(settings[11], out Landforms);
            int.TryParse(settings[12], out ReadingUnit);
            int.TryParse(settings[13], out DigitalRepeatTimes);
            isCaluclateMode = settings[14] == StringDecoder.DecryptWithKey247("gHJ1ZQ==");
            // Writes AngleMath.RoundingType, a static of another class, so parsing changes it for
            // every user of AngleMath.
            int.TryParse(settings[15], out AngleMath.RoundingType);
            // Set before the loop below, so these LevelStation statics already hold the parsed
            // values while each LevelStation is constructed.
            LevelStation.IsDigital = IsDigitalLevel;
            LevelStation.DigitalRepeatTimes = DigitalRepeatTimes;
            // Station numbers come from the part index, so the first record becomes station 1.
            // Parts of length 0 or 1 are skipped, such as the empty piece a trailing separator
            // leaves after Split.
            for (int i = 1; i < parts.Length; i++)
            {
                if (parts[i].Length > 1)
                {
                    Stations.Add(new LevelStation(i, parts[i]));
                }
            }
        }

        /// <summary>
        /// 手簿记录
        /// </summary>
        /// <returns></returns>
        public virtual string[] BuildObservationRecord()
        {
            // One header row plus one row per station. The array has Count + 1 entries, so station
            // i lands in row i + 1.
            string[] text = new string[this.Stations.Count + 1];
            if (IsDigitalLevel)
            {
                // For a digital level the header has two groups of reading columns. Each group
                // gets a numbered piece for repeats 2 through DigitalRepeatTimes. With
                // DigitalRepeatTimes = 3 each loop runs for j = 1 and 2 and appends the numbers 2
                // and 3.
                if (DigitalRepeatTimes > 1)
                {
                    text[0] = StringDecoder.DecryptWithKey478("");
                }
                else
                {
                    text[0] = StringDecoder.DecryptWithKey478("hzEpfA==");
                }
                for (int j = 1; j < DigitalRepeatTimes; j++)
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzEt") + (j + 1).ToString() + StringDecoder.DecryptWithKey478("hnw=");
                }
                if (DigitalRepeatTimes > 1)
                {
                    text[0] += StringDecoder.DecryptWithKey478("");
                }
                else
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzEpfA==");
                }
                for (int k = 1; k < DigitalRepeatTimes; k++)
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzIt") + (k + 1).ToString() + StringDecoder.DecryptWithKey478("hnw=");
                }
                text[0] = text[0] + StringDecoder.DecryptWithKey478("");
            }
            else
            {
                // Optical levels use one fixed header row, whatever the repeat setting.
                text[0] = StringDecoder.DecryptWithKey478("测站	站名	后视读数	前视读数	高差");
            }
            // StationCount reads Stations.Count, so this loop fills exactly the rows allocated
            // above, and each row comes from the station's SerializeDetailed.
            for (int i = 0; i < this.StationCount; i++)
            {
                text[i + 1] = this.Stations[i].SerializeDetailed();
            }
            return text;
        }

        /// <summary>
        /// One row per SegmentPoints entry after calculate. Row 0 gives the start name and known
        /// height. Each later row gives the segment's name, its corrected height difference to one
        /// decimal and its adjusted height to three decimals. SegmentCount reads
        /// SegmentPoints.Count, so calling this before calculate throws NullReferenceException.
        /// </summary>
        public virtual string[] BuildHeightTable()
        {
            string[] text = new string[this.SegmentCount];
            text[0] = this.SegmentPoints[0].Name + StringDecoder.DecryptWithKey504Alt("ejs=") + this.StartPoint.Value.ToString();
            for (int i = 1; i < this.SegmentCount; i++)
            {
                text[i] = this.SegmentPoints[i].Name + StringDecoder.DecryptWithKey504Alt("eg==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey504Alt("eg==");
                // The last segment ends at EndPoint, so its known Value is printed instead of the
                // chained height, and continue skips the three-decimal height.
                if (i == this.SegmentCount - 1)
                {
                    text[i] += this.EndPoint.Value.ToString();
                    continue;
                }
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Value, 3, false);
            }
            return text;
        }

        /// <summary>
        /// Adds station count, length, raw height difference and correction columns to the height
        /// table, plus a totals row at index SegmentCount, hence SegmentCount + 1 rows. Like the
        /// other tables it needs a prior calculate.
        /// </summary>
        public virtual string[] BuildDetailedTable()
        {
            // Sum of the corrected height differences of segments 1 onward; it fills the last
            // column of the totals row.
            double sum_h = 0;
            string[] text = new string[this.SegmentCount + 1];
            text[0] = this.SegmentPoints[0].Name + StringDecoder.DecryptWithKey286("ezs=") + this.StartPoint.Value.ToString();
            for (int i = 1; i < this.SegmentCount; i++)
            {
                text[i] = this.SegmentPoints[i].Name + StringDecoder.DecryptWithKey286("3g==");
                text[i] += this.SegmentPoints[i].Count.ToString() + StringDecoder.DecryptWithKey286("3g==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Length, 3, false) + StringDecoder.DecryptWithKey286("3g==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].HeightDifference, 1, false) + StringDecoder.DecryptWithKey286("3g==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Correction, 2, false) + StringDecoder.DecryptWithKey286("3g==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey286("3g==");
                // As in the height table, the last row shows EndPoint.Value rather than the
                // adjusted height.
                if (i == this.SegmentCount - 1)
                {
                    text[i] += this.EndPoint.Value.ToString();
                }
                else
                {
                    text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Value, 3, false);
                }
                sum_h += this.SegmentPoints[i].CorrectedHeightDifference;
            }
            // Totals row: station count, route length, the summed mean height difference times
            // 1000, the negated closure error and sum_h. In count mode the segment counts add up
            // to StationCount, and in length mode the segment lengths add up to sumDistance. The
            // printed -ClosureError therefore equals the total of the Correction column.
            text[this.SegmentCount] = StringDecoder.DecryptWithKey286("B4iROw==") + this.StationCount.ToString() + StringDecoder.DecryptWithKey286("3g==");
            text[this.SegmentCount] += AngleMath.FormatRounded(this.sumDistance, 2, false) + StringDecoder.DecryptWithKey286("3g==");
            text[this.SegmentCount] += AngleMath.FormatRounded(this.sumHeightDiff * 1000.0, 1, false) + StringDecoder.DecryptWithKey286("3g==");
            // Printed negated because the corrections carry the opposite sign: a ClosureError of
            // 3.2 shows as -3.2.
            text[this.SegmentCount] += AngleMath.FormatRounded(-this.ClosureError, 1, false) + StringDecoder.DecryptWithKey286("3g==");
            text[this.SegmentCount] += AngleMath.FormatRounded(sum_h, 1, true) + StringDecoder.DecryptWithKey286("3g==");

            return text;
        }

        /// <summary>
        /// Number of stations. Every station loop is bounded by it. calculate and InsertStation
        /// index the last station, so they fail when it is 0.
        /// </summary>
        public int StationCount
        {
            get
            {
                return this.Stations.Count;
            }
        }

        /// <summary>
        /// Runs every check for one station and stores the results in the station's fields. It
        /// appends one text item per check to summary and details and returns false if any check
        /// failed; a failure does not stop the later checks. It reads the previous station's
        /// CumulativeSightDifference and Name through Stations[Number - 2], so that station must
        /// already have been checked in this pass. calculate's in-order loop ensures this.
        /// </summary>
        public override bool checkStation(LevelStation station, ref string summary, ref List<string> details)
        {
            bool result = true;
            string value = "";
            double maxSight = 0.0;
            double sightSum = 0.0;
            // The distance checks run only outside isCaluclateMode. Otherwise StationDistance,
            // SightDifference and CumulativeSightDifference keep their earlier values.
            if (!isCaluclateMode)
            {
                // Digital levels hold several distance readings per sight and use their average.
                // Optical levels take each distance as the absolute difference of two readings:
                // the first pair for the back sight, the second pair for the fore sight.
                if (IsDigitalLevel)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }
                // For optical levels both distances pass through ScaleUpByDigits and are divided
                // by 10. The digital branch below replaces both with ScaleDownByUnit, so only one
                // conversion applies to each level type.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);// 距离前视后视较大的一个值
                sightSum = firstSight + secondSight; // 距离和
                // The limit is inclusive, so a longest sight exactly at MaxSightLimit passes.
                // Passing items go to summary and details as plain text. Failing ones go through
                // ValueMath.WrapString and set result to false.
                if (maxSight <= this.MaxSightLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("1j0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("1j0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
                // StationDistance is the sum of both sights. calculate and the segment totals
                // divide it by 1000.
                station.StationDistance = sightSum;
                // Signed back-minus-fore difference. Back 40.2 and fore 41.0 give -0.8, which
                // passes a SightDiffLimit of 2.0 because the absolute value is compared.
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= this.SightDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("3j0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("3j0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
                // The running total chains through stored values. Differences of +1.2, -0.5 and
                // +0.8 at stations 1 to 3 give cumulative values 1.2, 0.7 and 1.5. Station 1
                // starts the chain with its own difference.
                if (station.Number == 1)
                {
                    station.CumulativeSightDifference = sightDifference;
                }
                else
                {
                    station.CumulativeSightDifference = sightDifference + this.Stations[station.Number - 2].CumulativeSightDifference;
                }
                double cumulativeDifference = station.CumulativeSightDifference;// 本站至今的视距差和
                if (Math.Abs(cumulativeDifference) <= this.CumulativeDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("WIiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("WIiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // Digital levels compare the two readings on the same rod directly, with no rod
            // constant. The scaled difference is stored on the station before the limit test.
            if (IsDigitalLevel)
            {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading); // 黑面高差
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading); // 红面高差
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit) // 小于限差
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            else
            {
                // The optical branch adds a rod constant to the black-minus-red difference, so a
                // pair of readings that differ by exactly that constant gives 0. Odd stations use
                // BackRuleK for the back rod, even stations ForeRuleK. For station 1 a scaled
                // difference of -4687.3 plus 4687.0 leaves -0.3, inside a 2.0 limit.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    backRedBlackDifference += ForeRuleK;
                }
                else
                {
                    backRedBlackDifference += BackRuleK;
                }
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
                // The fore rod takes the other constant: ForeRuleK on odd stations and BackRuleK
                // on even ones, mirroring the back check above.
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    foreRedBlackDifference += BackRuleK;
                }
                else
                {
                    foreRedBlackDifference += ForeRuleK;
                }
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("8Svpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("8Svpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // The black and red height differences are stored on the station unscaled. Only the
            // local copies used for the deviation check go through ScaleUpByDigits.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string prefix = StringDecoder.DecryptWithKey250("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // For optical levels the scaled red difference is shifted by (-1)^Number × (BackRuleK
            // - ForeRuleK). With the defaults that is -1 × -100 = +100 on odd stations and -100 on
            // even ones. On station 1, a scaled black of 512.0 and red of 411.6 give 512.0 - 511.6
            // = 0.4.
            if (!IsDigitalLevel)
            {
                redHeightDifference += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                prefix = StringDecoder.DecryptWithKey250("");
            }
            // HeightDeviation is the black-minus-red mismatch after that shift, checked
            // inclusively against SectionDiffLimit.
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (Math.Abs(heightDeviation) <= this.SectionDiffLimit)
            {
                summary = summary + StringDecoder.DecryptWithKey250("dJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("1207");
                details.Add(prefix + StringDecoder.DecryptWithKey250("dJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
            }
            else
            {
                result = false;
                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("1207"));
                value = prefix + StringDecoder.DecryptWithKey250("dJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                details.Add(ValueMath.WrapString(value));
            }
            // The mean is formed from the raw differences. The optical branch overwrites it with
            // the same alternating constant shift, converted by ScaleDownByDigits because the raw
            // values are not scaled here.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number)
                    * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            // Label takes StartPoint.Name for station 1 and the previous station's Name otherwise.
            // calculate gives the last station EndPoint's name beforehand.
            if (station.Number == 1)
            {
                station.Label = this.StartPoint.Name;
            }
            else
            {
                station.Label = this.Stations[station.Number - 2].Name;
            }
            // Segment totals are kept only while SegmentPoints exists. Each station adds its
            // scaled mean, one to the count and its distance divided by 1000. A RecordType of 2 or
            // 3 closes the segment under this station's name and clears the totals, so the next
            // station starts a new segment.
            if (this.SegmentPoints != null)
            {
                this.segmentHeightDiff += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                this.segmentStations++;
                this.segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment item = new LevelSegment(station.Name, this.segmentStations, this.segmentDistance, this.segmentHeightDiff);
                    this.SegmentPoints.Add(item);
                    this.segmentHeightDiff = 0.0;
                    this.segmentStations = 0;
                    this.segmentDistance = 0.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same checks, field updates and segment totals as checkStation, with the same
        /// limits and text. It reads the previous station's cumulative sight difference through
        /// Number - 2, so stations must pass through it in route order.
        /// </summary>
        public virtual bool CheckStationAdjusted(LevelStation station, ref string summary, ref List<string> details)
        {
            bool result = true;
            string value = "";
            double maxSight = 0.0;
            double sightSum = 0.0;
            // As in checkStation, isCaluclateMode skips the distance checks and leaves
            // StationDistance and the sight-difference fields unchanged.
            if (!isCaluclateMode)
            {
                if (IsDigitalLevel)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }
                // Optical sights go through ScaleUpByDigits and are divided by 10. For digital
                // levels both values are replaced just below, so the first conversion does not
                // reach the checks.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                // Limit tests throughout are inclusive. A sight of 75.0 against a MaxSightLimit of
                // 75.0 plus Tolerance passes.
                if (maxSight <= this.MaxSightLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("1j0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("1j0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
                station.StationDistance = sightSum;
                // The sign of the difference matters only for the cumulative total; the
                // single-station check compares the absolute value.
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= this.SightDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("3j0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("3j0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
                // The previous station's CumulativeSightDifference must already be up to date, or
                // the new total inherits a stale or default value.
                if (station.Number == 1)
                {
                    station.CumulativeSightDifference = sightDifference;
                }
                else
                {
                    station.CumulativeSightDifference = sightDifference + this.Stations[station.Number - 2].CumulativeSightDifference;
                }
                double cumulativeDifference = station.CumulativeSightDifference;
                if (Math.Abs(cumulativeDifference) <= this.CumulativeDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("WIiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(StringDecoder.DecryptWithKey250("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("xL8=") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("WIiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1zs="));
                    value = StringDecoder.DecryptWithKey250("frojlq0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey250("1++8ng==") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1zs=");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // Digital branch: the reading differences are compared with ReadingDiffLimit as they
            // are, with no rod constant.
            if (IsDigitalLevel)
            {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            else
            {
                // Station parity decides the constant. Station 4 is even, so its back difference
                // gets ForeRuleK (4787.0 by default) and its fore difference gets BackRuleK.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    backRedBlackDifference += ForeRuleK;
                }
                else
                {
                    backRedBlackDifference += BackRuleK;
                }
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    foreRedBlackDifference += BackRuleK;
                }
                else
                {
                    foreRedBlackDifference += ForeRuleK;
                }
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("8Svpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("1207"));
                    value = StringDecoder.DecryptWithKey250("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey250("8Svpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // The unscaled black and red differences are stored first, because the mean height
            // difference further down is built from them.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string prefix = StringDecoder.DecryptWithKey250("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel)
            {
                // Math.Pow(-1.0, Number) is -1.0 for odd and 1.0 for even Numbers, which gives the
                // alternating sign without a branch.
                redHeightDifference += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                prefix = StringDecoder.DecryptWithKey250("");
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (Math.Abs(heightDeviation) <= this.SectionDiffLimit)
            {
                summary = summary + StringDecoder.DecryptWithKey250("dJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("1207");
                details.Add(prefix + StringDecoder.DecryptWithKey250("dJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("123iiaQ=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207"));
            }
            else
            {
                result = false;
                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey250("dJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("1207"));
                value = prefix + StringDecoder.DecryptWithKey250("dJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey250("123vvJ4=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey250("1207");
                details.Add(ValueMath.WrapString(value));
            }
            // Digital levels keep this plain average. Optical levels recompute it with the
            // constant shift in raw units.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            // For station 1 there is no previous station, so StartPoint.Name is used. Otherwise
            // Stations[Number - 2] must exist.
            if (station.Number == 1)
            {
                station.Label = this.StartPoint.Name;
            }
            else
            {
                station.Label = this.Stations[station.Number - 2].Name;
            }
            // A station whose RecordType is neither 2 nor 3 only adds to the running totals. The
            // segment stays open until a closing station arrives.
            if (this.SegmentPoints != null)
            {
                this.segmentHeightDiff += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                this.segmentStations++;
                this.segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment item = new LevelSegment(station.Name, this.segmentStations, this.segmentDistance, this.segmentHeightDiff);
                    this.SegmentPoints.Add(item);
                    this.segmentHeightDiff = 0.0;
                    this.segmentStations = 0;
                    this.segmentDistance = 0.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same checks as checkStation except for the cumulative sight difference. That
        /// value is rebuilt from station 1 on every call instead of read from the previous
        /// station's stored total. The result therefore does not depend on whether earlier stations
        /// were checked, at the cost of a loop over all earlier stations that also rewrites their
        /// BackDistance and ForeDistance.
        /// </summary>
        public override bool checkSingleStation(LevelStation station, ref string summary, ref List<string> details)
        {
            bool result = true;
            string value = "";
            double maxSight = 0.0;
            double sightSum = 0.0;
            // In isCaluclateMode the sight checks and the cumulative rebuild are skipped, and the
            // stored distance fields stay as they are.
            if (!isCaluclateMode)
            {
                if (IsDigitalLevel)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);// 距离前视后视较大的一个值
                sightSum = firstSight + secondSight; // 距离和
                // The longest of the two sights is tested. Back 68.4 and fore 77.1 give 77.1,
                // which fails a limit of 75.0 plus Tolerance.
                if (maxSight <= this.MaxSightLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("dz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("dz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
                station.StationDistance = sightSum;
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= this.SightDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("fz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("fz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
                // Starts from this station's own difference and adds one difference per earlier
                // station. For station 3 the loop visits indices 0 and 1.
                station.CumulativeSightDifference = sightDifference;
                for (int i = 0; i <= station.Number - 2; i++)
                {
                    // Each earlier station's distances are recomputed and stored again from its
                    // raw readings, using the same digital or optical rule as above.
                    LevelStation previous = this.Stations[i];
                    if (IsDigitalLevel)
                    {
                        previous.BackDistance = AngleMath.AverageOfValues(previous.BackDistances);
                        previous.ForeDistance = AngleMath.AverageOfValues(previous.ForeDistances);
                    }
                    else
                    {
                        previous.BackDistance = Math.Abs(previous.FirstReading - previous.SecondReading);
                        previous.ForeDistance = Math.Abs(previous.ThirdReading - previous.FourthReading);
                    }
                    double previousFirst = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10.0;
                    double previousSecond = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10.0;
                    if (IsDigitalLevel)
                    {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }
                    // Only the per-station back-minus-fore difference is added. The earlier
                    // station's own CumulativeSightDifference field is neither read nor updated.
                    double previousDifference = previousFirst - previousSecond;
                    station.CumulativeSightDifference += previousDifference;
                }
                double cumulativeDifference = station.CumulativeSightDifference;// 本站至今的视距差和
                if (Math.Abs(cumulativeDifference) <= this.CumulativeDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("+YiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("+YiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // Digital red/black differences are compared as they are. Each check runs even if an
            // earlier one failed, so details lists every item.
            if (IsDigitalLevel)
            {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading); // 黑面高差
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading); // 红面高差
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit) // 小于限差
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            else
            {
                // Optical back check: odd stations add BackRuleK and even stations ForeRuleK
                // before the limit test.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    backRedBlackDifference += ForeRuleK;
                }
                else
                {
                    backRedBlackDifference += BackRuleK;
                }
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
                // Optical fore check: the constants are swapped relative to the back check,
                // ForeRuleK on odd stations and BackRuleK on even ones.
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    foreRedBlackDifference += BackRuleK;
                }
                else
                {
                    foreRedBlackDifference += ForeRuleK;
                }
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            // The height differences and the deviation test follow checkStation exactly. Only the
            // result strings come from a different decoder key.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string prefix = StringDecoder.DecryptWithKey105("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel)
            {
                redHeightDifference += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                prefix = StringDecoder.DecryptWithKey105("");
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (Math.Abs(heightDeviation) <= this.SectionDiffLimit)
            {
                summary = summary + StringDecoder.DecryptWithKey105("1ZRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm07");
                details.Add(prefix + StringDecoder.DecryptWithKey105("1ZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
            }
            else
            {
                result = false;
                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm07"));
                value = prefix + StringDecoder.DecryptWithKey105("1ZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                details.Add(ValueMath.WrapString(value));
            }
            // For optical levels the mean gets the same alternating shift as the deviation check,
            // converted with ScaleDownByDigits for raw units.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number)
                    * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            if (station.Number == 1)
            {
                station.Label = this.StartPoint.Name;
            }
            else
            {
                station.Label = this.Stations[station.Number - 2].Name;
            }
            // Once calculate has run, SegmentPoints is non-null. A later call here still adds to
            // the running totals, and a closing station appends another segment to that list.
            if (this.SegmentPoints != null)
            {
                this.segmentHeightDiff += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                this.segmentStations++;
                this.segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment item = new LevelSegment(station.Name, this.segmentStations, this.segmentDistance, this.segmentHeightDiff);
                    this.SegmentPoints.Add(item);
                    this.segmentHeightDiff = 0.0;
                    this.segmentStations = 0;
                    this.segmentDistance = 0.0;
                }
            }
            return result;
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="summary"></param>
        public override void calculate(ref List<string> summary, bool isCheck = false)
        {
            // ResetResults clears the totals and the open segment, and setInitialParas recomputes
            // the limits from the current static settings, so sums do not carry over from an
            // earlier run.
            this.ResetResults(); // 计算结果初始化
            this.setInitialParas();
            string limitFormula;
            string distanceLine;
            // If no station has RecordType 2, every station is set to 2, so each one closes its
            // own segment. Otherwise only the marked stations and the last one close segments.
            if (this.AllStationsFlagFree())
            {
                for (int i = 0; i < this.StationCount; i++)
                {
                    this.Stations[i].RecordType = 2;
                }
            }
            // The last station always closes the final segment and takes EndPoint's name, so the
            // last LevelSegment carries the end point's name. An empty Stations list throws
            // ArgumentOutOfRangeException here.
            this.Stations[this.StationCount - 1].RecordType = 3; // 最后一站记录类型设为3
            this.Stations[this.StationCount - 1].Name = this.EndPoint.Name; // B点点名赋值
            // A new list is made on each call. StartPoint itself is element 0, so the adjusted
            // heights chain from its Value.
            this.SegmentPoints = new List<LevelSegment>();
            this.SegmentPoints.Add(this.StartPoint);
            for (int i = 0; i < this.StationCount; i++) // 每一站
            {
                string s = ""; // 每一站检验结果
                // With isCheck the details go into a new Remarks list stored on the station;
                // otherwise they go into a throwaway list. The per-station summary text and
                // pass/fail result are discarded either way.
                if (isCheck)
                {
                    this.Stations[i].Remarks = new List<string>();
                    this.checkStation(this.Stations[i], ref s, ref this.Stations[i].Remarks);
                }
                else
                {
                    List<string> list = new List<string>();
                    this.checkStation(this.Stations[i], ref s, ref list);
                }
                // Totals are added after the check, so they use the MeanHeightDifference and
                // StationDistance it just computed.
                this.sumHeightDiff += AngleMath.ScaleDownByUnit(ReadingUnit, this.Stations[i].MeanHeightDifference); // 单站高差和累加
                this.sumDistance += this.Stations[i].StationDistance / 1000.0;
            }
            // calculateLimitf sets MisclosureLimit from the route length as a side effect. It must
            // run before the misclosure comparison below.
            limitFormula = this.calculateLimitf(this.sumDistance);
            // Closure error in thousandths: measured rise minus known rise, plus PreCorrection. A
            // start of 10.000, an end of 10.500 and a summed height difference of 0.5032 give
            // (0.5032 - 0.5) × 1000 = 3.2.
            this.ClosureError = (this.sumHeightDiff - this.EndPoint.Value + this.StartPoint.Value) * 1000.0 + this.PreCorrection;
            // The two branches differ only in their first heading line. Both then add the
            // adjustment mode and the misclosure against MisclosureLimit, passing the line through
            // ValueMath.WrapString when the limit is exceeded.
            if (Type == 1)
            {
                summary.Add(StringDecoder.DecryptWithKey453("8Yu15LKf"));
                if (IsStationNumsAdjust)
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kd5AiTiq64ZuaKmdCx5ZWn5WOW"));
                }
                else
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kdiq64ZuaKmdCx5ZWn5Yik5YCx"));
                }
                string misclosureLine = StringDecoder.DecryptWithKey453("35KY57ug5YGED") + AngleMath.FormatRounded(this.ClosureError, 1, true) + StringDecoder.DecryptWithKey453("x20=");
                if (Math.Abs(this.ClosureError) <= this.MisclosureLimit)
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("SImkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                }
                else
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("RbyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                    misclosureLine = ValueMath.WrapString(misclosureLine);
                }
                summary.Add(misclosureLine);
            }
            else
            {
                summary.Add(StringDecoder.DecryptWithKey453("8LKf"));
                if (IsStationNumsAdjust)
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kd5AiTiq64ZuaKmdCx5ZWn5WOW"));
                }
                else
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kdiq64ZuaKmdCx5ZWn5Yik5YCx"));
                }
                string misclosureLine = StringDecoder.DecryptWithKey453("35KY57ug5YGED") + AngleMath.FormatRounded(this.ClosureError, 1, true) + StringDecoder.DecryptWithKey453("x20=");
                if (Math.Abs(this.ClosureError) <= this.MisclosureLimit)
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("SImkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                }
                else
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("RbyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                    misclosureLine = ValueMath.WrapString(misclosureLine);
                }
                summary.Add(misclosureLine);
            }
            // Route length to two decimals, checked inclusively against RouteLengthLimit and
            // wrapped the same way when too long.
            distanceLine = StringDecoder.DecryptWithKey453("35KY57ug8Xk8") + AngleMath.FormatRounded(this.sumDistance, 2, false) + StringDecoder.DecryptWithKey453("wW0=");
            if (this.sumDistance <= this.RouteLengthLimit)
            {
                distanceLine = distanceLine + StringDecoder.DecryptWithKey453("SImkW0xdPQ==") + AngleMath.FormatRounded(this.RouteLengthLimit, 1, true) + StringDecoder.DecryptWithKey453("wW0=");
            }
            else
            {
                distanceLine = distanceLine + StringDecoder.DecryptWithKey453("RbyeW0xdPQ==") + AngleMath.FormatRounded(this.RouteLengthLimit, 1, true) + StringDecoder.DecryptWithKey453("wW0=");
                distanceLine = ValueMath.WrapString(distanceLine);
            }
            summary.Add(distanceLine);
            // Spreads -ClosureError over the segments after the start point. By station count, a
            // ClosureError of 3.2 over segments of 2, 1 and 1 stations out of 4 gives corrections
            // of -1.6, -0.8 and -0.8. Each height uses the previous point's Value, so the loop
            // must run in order.
            for (int i = 1; i < this.SegmentPoints.Count; i++)
            {
                if (IsStationNumsAdjust)
                {
                    this.SegmentPoints[i].Correction = -this.ClosureError * this.SegmentPoints[i].Count
                        / this.StationCount; // 站数调整
                }
                else
                {
                    // Length weighting divides by sumDistance. If that total is 0, the double
                    // division gives NaN or infinity instead of throwing.
                    this.SegmentPoints[i].Correction = -this.ClosureError * this.SegmentPoints[i].Length
                        / this.sumDistance; // 长度调整
                }
                this.SegmentPoints[i].CorrectedHeightDifference = this.SegmentPoints[i].HeightDifference + this.SegmentPoints[i].Correction;
                // The corrected difference is divided by 1000 before it is added to the previous
                // height, undoing the × 1000 used in the closure error.
                this.SegmentPoints[i].Value = this.SegmentPoints[i - 1].Value + this.SegmentPoints[i].CorrectedHeightDifference / 1000.0;
            }
        }

        /// <summary>
        /// Runs the same pass as calculate: reset, segment marking, station checks, closure error,
        /// report lines and correction distribution.
        /// </summary>
        public virtual void CalculateWithReport(ref List<string> summary, bool isCheck = false)
        {
            // Must come first. The check loop below adds into sumHeightDiff, sumDistance and the
            // segment totals, and those must start at zero.
            this.ResetResults();
            this.setInitialParas();
            string limitFormula;
            string distanceLine;
            // Unmarked routes become one segment per station; a route with any RecordType 2 keeps
            // its own segment ends.
            if (this.AllStationsFlagFree())
            {
                for (int i = 0; i < this.StationCount; i++)
                {
                    this.Stations[i].RecordType = 2;
                }
            }
            // Forcing RecordType 3 on the last station closes the final segment even if the
            // route's last marked end came earlier.
            this.Stations[this.StationCount - 1].RecordType = 3;
            this.Stations[this.StationCount - 1].Name = this.EndPoint.Name;
            this.SegmentPoints = new List<LevelSegment>();
            this.SegmentPoints.Add(this.StartPoint);
            for (int i = 0; i < this.StationCount; i++)
            {
                string s = "";
                if (isCheck)
                {
                    this.Stations[i].Remarks = new List<string>();
                    this.checkStation(this.Stations[i], ref s, ref this.Stations[i].Remarks);
                }
                else
                {
                    List<string> list = new List<string>();
                    this.checkStation(this.Stations[i], ref s, ref list);
                }
                // The sum uses ScaleDownByUnit, while the segment totals inside checkStation use
                // ScaleUpByDigits on the same mean.
                this.sumHeightDiff += AngleMath.ScaleDownByUnit(ReadingUnit, this.Stations[i].MeanHeightDifference);
                this.sumDistance += this.Stations[i].StationDistance / 1000.0;
            }
            limitFormula = this.calculateLimitf(this.sumDistance);
            // A start of 50.000, an end of 49.800 and a summed difference of -0.2021 give (-0.2021
            // + 0.2) × 1000 = -2.1, plus PreCorrection.
            this.ClosureError = (this.sumHeightDiff - this.EndPoint.Value + this.StartPoint.Value) * 1000.0 + this.PreCorrection;
            if (Type == 1)
            {
                summary.Add(StringDecoder.DecryptWithKey453("8Yu15LKf"));
                if (IsStationNumsAdjust)
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kd5AiTiq64ZuaKmdCx5ZWn5WOW"));
                }
                else
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kdiq64ZuaKmdCx5ZWn5Yik5YCx"));
                }
                string misclosureLine = StringDecoder.DecryptWithKey453("35KY57ug5YGED") + AngleMath.FormatRounded(this.ClosureError, 1, true) + StringDecoder.DecryptWithKey453("x20=");
                // The comparison uses the absolute value, so -2.1 passes a limit of 18.0 plus
                // Tolerance as readily as +2.1 does.
                if (Math.Abs(this.ClosureError) <= this.MisclosureLimit)
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("SImkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                }
                else
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("RbyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                    misclosureLine = ValueMath.WrapString(misclosureLine);
                }
                summary.Add(misclosureLine);
            }
            else
            {
                summary.Add(StringDecoder.DecryptWithKey453("8LKf"));
                if (IsStationNumsAdjust)
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kd5AiTiq64ZuaKmdCx5ZWn5WOW"));
                }
                else
                {
                    summary.Add(StringDecoder.DecryptWithKey453("76Kdiq64ZuaKmdCx5ZWn5Yik5YCx"));
                }
                string misclosureLine = StringDecoder.DecryptWithKey453("35KY57ug5YGED") + AngleMath.FormatRounded(this.ClosureError, 1, true) + StringDecoder.DecryptWithKey453("x20=");
                if (Math.Abs(this.ClosureError) <= this.MisclosureLimit)
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("SImkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                }
                else
                {
                    misclosureLine = misclosureLine + StringDecoder.DecryptWithKey453("RbyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey453("lw==") + limitFormula + StringDecoder.DecryptWithKey453("l8Kx") + AngleMath.FormatRounded(this.MisclosureLimit, 1, false) + StringDecoder.DecryptWithKey453("x20=");
                    misclosureLine = ValueMath.WrapString(misclosureLine);
                }
                summary.Add(misclosureLine);
            }
            distanceLine = StringDecoder.DecryptWithKey453("35KY57ug8Xk8") + AngleMath.FormatRounded(this.sumDistance, 2, false) + StringDecoder.DecryptWithKey453("wW0=");
            // The route length is compared after the misclosure line, so the summary lines keep a
            // fixed order: heading, mode, misclosure, length.
            if (this.sumDistance <= this.RouteLengthLimit)
            {
                distanceLine = distanceLine + StringDecoder.DecryptWithKey453("SImkW0xdPQ==") + AngleMath.FormatRounded(this.RouteLengthLimit, 1, true) + StringDecoder.DecryptWithKey453("wW0=");
            }
            else
            {
                distanceLine = distanceLine + StringDecoder.DecryptWithKey453("RbyeW0xdPQ==") + AngleMath.FormatRounded(this.RouteLengthLimit, 1, true) + StringDecoder.DecryptWithKey453("wW0=");
                distanceLine = ValueMath.WrapString(distanceLine);
            }
            summary.Add(distanceLine);
            for (int i = 1; i < this.SegmentPoints.Count; i++)
            {
                if (IsStationNumsAdjust)
                {
                    // By count, each segment's share is its station count over StationCount, so
                    // the shares add to one and the corrections add to -ClosureError.
                    this.SegmentPoints[i].Correction = -this.ClosureError * this.SegmentPoints[i].Count
                        / this.StationCount;
                }
                else
                {
                    // In length mode, a ClosureError of -2.1 over segments of 0.6 and 0.4 with a
                    // total of 1.0 gives corrections of +1.26 and +0.84.
                    this.SegmentPoints[i].Correction = -this.ClosureError * this.SegmentPoints[i].Length
                        / this.sumDistance;
                }
                this.SegmentPoints[i].CorrectedHeightDifference = this.SegmentPoints[i].HeightDifference + this.SegmentPoints[i].Correction;
                // A start of 50.000 and a corrected difference of -120.3 give 50.000 - 0.1203 =
                // 49.8797 for the next point.
                this.SegmentPoints[i].Value = this.SegmentPoints[i - 1].Value + this.SegmentPoints[i].CorrectedHeightDifference / 1000.0;
            }
        }

        /// <summary>
        /// Reads SegmentPoints.Count, so it throws NullReferenceException until calculate has
        /// created the list.
        /// </summary>
        public int SegmentCount
        {
            get
            {
                return this.SegmentPoints.Count;
            }
        }

        public override string[] ConsoleHeightTable()
        {
            // Override with the same rows as BuildHeightTable: SegmentCount entries, with the last
            // row showing EndPoint.Value.
            string[] text = new string[this.SegmentCount];
            text[0] = this.SegmentPoints[0].Name + StringDecoder.DecryptWithKey504Alt("ejs=") + this.StartPoint.Value.ToString();
            for (int i = 1; i < this.SegmentCount; i++)
            {
                text[i] = this.SegmentPoints[i].Name + StringDecoder.DecryptWithKey504Alt("eg==");
                text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey504Alt("eg==");
                // Here an else replaces the continue in BuildHeightTable; the output is the same.
                if (i == this.SegmentCount - 1)
                {
                    text[i] += this.EndPoint.Value.ToString();
                }
                else
                {
                    text[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Value, 3, false);
                }
            }
            return text;
        }

        /// <summary>
        /// 插入站
        /// </summary>
        /// <param name="station"></param>
        public virtual void InsertStation(LevelStation station, LevelStation nextStation = null)
        {
            // Inserts before the last station, so the final station stays last and calculate still
            // gives it EndPoint's name. With 4 stations the new one goes to index 3 as Number 4,
            // and the former last station becomes Number 5. An empty list throws
            // ArgumentOutOfRangeException.
            this.Stations.Insert(this.StationCount - 1, station);
            station.Number = this.StationCount - 1;
            this.Stations[this.StationCount - 1].Number = this.StationCount;
        }

        /// <summary>
        /// 移除站
        /// </summary>
        /// <param name="index"></param>
        public virtual void RemoveStation(int index)
        {
            // index is 1-based. After removal, each following station's Number drops by one so
            // Number stays position + 1: removing station 2 of 5 renumbers stations 3, 4 and 5 as
            // 2, 3 and 4.
            Stations.RemoveAt(index - 1);
            for (int i = index - 1; i < this.StationCount; i++)
            {
                this.Stations[i].Number--;
            }
        }
        /// <summary>
        /// 获取测站文本
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual string BuildStationText(int index, out float fontSize)
        {
            // Puts the station's ToString text between two decoded strings, then appends a from/to
            // line for the station's leg.
            string text = StringDecoder.DecryptWithKey12("dHNpemU9MTU+") + this.Stations[index - 1].ToString() + StringDecoder.DecryptWithKey12("dC9zaXplPgo=");
            string fromName = "";
            string toName = "";
            // index is 1-based. The index 1 test comes first, so with a single station the line
            // runs from StartPoint to that station's own name rather than to EndPoint.
            if (index == 1)
            {
                fromName = this.StartPoint.Name;
                toName = this.Stations[index - 1].Name;
            }
            else if (index == this.StationCount)
            {
                fromName = this.Stations[index - 2].Name;
                toName = this.EndPoint.Name;
            }
            else
            {
                fromName = this.Stations[index - 2].Name;
                toName = this.Stations[index - 1].Name;
            }
            // Font size depends on the combined name length: up to 6 characters gives 1.5, 7 to 10
            // gives 1, and anything longer gives 1 with a different joiner. Names "BM1" and "P2"
            // total 5 characters, so fontSize is 1.5.
            if (fromName.Length + toName.Length <= 6)
            {
                text += fromName + StringDecoder.DecryptWithKey12("qoaS") + toName;
                fontSize = 1.5f;
            }
            else if (fromName.Length + toName.Length <= 10)
            {
                text += fromName + StringDecoder.DecryptWithKey12("qoaSCg==") + toName;
                fontSize = 1f;
            }
            else
            {
                text += fromName + StringDecoder.DecryptWithKey12("QuKGkgo=") + toName;
                fontSize = 1f;
            }
            return text;
        }

        /// <summary>
        /// 获取预定改正数
        /// </summary>
        /// <returns></returns>
        public virtual double GetPreCorrectionValue()
        {
            // Returns the value the string constructor parsed from field 0, or 0 if parsing
            // failed.
            return this.PreCorrection;
        }

        /// <summary>
        /// 检查结果
        /// </summary>
        /// <returns></returns>
        public bool NoStationsFlagged()
        {
            // Returns false as soon as any station has RecordType 2. An empty list returns true.
            for (int i = 0; i < this.StationCount; i++)
            {
                if (this.Stations[i].RecordType == 2)
                {
                    return false;
                }
            }
            return true;
        }

        public bool AllStationsFlagFree()
        {
            // Runs the same test as NoStationsFlagged. calculate uses it to decide whether to mark
            // every station as a segment end.
            for (int i = 0; i < this.StationCount; i++)
            {
                if (this.Stations[i].RecordType == 2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 清空计算结果
        /// </summary>
        private void ResetResults()
        {
            // Called first in calculate. Without it, totals and any open segment would carry over
            // from the previous run into the new closure error.
            this.ClosureError = 0.0;
            this.sumHeightDiff = 0.0;
            this.sumDistance = 0.0;
            this.segmentHeightDiff = 0.0;
            this.segmentStations = 0;
            this.segmentDistance = 0.0;
        }

        /// <summary>
        /// 计算单个检查项
        /// </summary>
        /// <param name="station"></param>
        /// <param name="vs"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public virtual bool CheckStationRecord(LevelStation station, ref string summary, ref List<string> details)
        {
            // Runs the same checks as checkSingleStation, including rebuilding the cumulative
            // sight difference from every earlier station on each call.
            bool result = true;
            string value = "";
            double maxSight = 0.0;
            double sightSum = 0.0;
            if (!isCaluclateMode)
            {
                if (IsDigitalLevel)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (maxSight <= this.MaxSightLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("dz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("dz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.MaxSightLimit, 1, true) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
                station.StationDistance = sightSum;
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= this.SightDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("fz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("fz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.SightDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
                station.CumulativeSightDifference = sightDifference;
                // For station 1 the loop bound is -1, so no earlier station is visited and the
                // cumulative value is this station's own difference.
                for (int i = 0; i <= station.Number - 2; i++)
                {
                    LevelStation previous = this.Stations[i];
                    if (IsDigitalLevel)
                    {
                        previous.BackDistance = AngleMath.AverageOfValues(previous.BackDistances);
                        previous.ForeDistance = AngleMath.AverageOfValues(previous.ForeDistances);
                    }
                    else
                    {
                        previous.BackDistance = Math.Abs(previous.FirstReading - previous.SecondReading);
                        previous.ForeDistance = Math.Abs(previous.ThirdReading - previous.FourthReading);
                    }
                    double previousFirst = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10.0;
                    double previousSecond = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10.0;
                    if (IsDigitalLevel)
                    {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }
                    double previousDifference = previousFirst - previousSecond;
                    // Earlier stations add only their single difference, so the result does not
                    // depend on their stored cumulative values.
                    station.CumulativeSightDifference += previousDifference;
                }
                double cumulativeDifference = station.CumulativeSightDifference;
                if (Math.Abs(cumulativeDifference) <= this.CumulativeDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("+YiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(StringDecoder.DecryptWithKey105("9LaI5pat44CQ") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("xL8=") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs="));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("+YiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("djs="));
                    value = StringDecoder.DecryptWithKey105("frojlq0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey105("du+8ng==") + AngleMath.FormatRounded(this.CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("djs=");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            if (IsDigitalLevel)
            {
                // Digital branch: the differences are stored on the station whether or not they
                // pass, so later output can show failing values.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            else
            {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                // AngleMath.IsEvenNumber on the station Number picks the constant, so renumbering
                // a station changes which constant its checks use.
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    backRedBlackDifference += ForeRuleK;
                }
                else
                {
                    backRedBlackDifference += BackRuleK;
                }
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                {
                    foreRedBlackDifference += BackRuleK;
                }
                else
                {
                    foreRedBlackDifference += ForeRuleK;
                }
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= this.ReadingDiffLimit)
                {
                    summary = summary + StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
                }
                else
                {
                    result = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("dm07"));
                    value = StringDecoder.DecryptWithKey105("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey105("UCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                    details.Add(ValueMath.WrapString(value));
                }
            }
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string prefix = StringDecoder.DecryptWithKey105("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel)
            {
                // The same alternating red shift as in checkStation: +100 on odd and -100 on even
                // stations with the default constants.
                redHeightDifference += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                prefix = StringDecoder.DecryptWithKey105("");
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (Math.Abs(heightDeviation) <= this.SectionDiffLimit)
            {
                summary = summary + StringDecoder.DecryptWithKey105("1ZRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm07");
                details.Add(prefix + StringDecoder.DecryptWithKey105("1ZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm3iiaQ=") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07"));
            }
            else
            {
                result = false;
                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey105("1ZRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("dm07"));
                value = prefix + StringDecoder.DecryptWithKey105("1ZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey105("") + AngleMath.FormatRounded(this.SectionDiffLimit, 1, false) + StringDecoder.DecryptWithKey105("dm07");
                details.Add(ValueMath.WrapString(value));
            }
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                // The optical mean adds the shift in raw units: (black + red + (-1)^Number ×
                // ScaleDownByDigits(BackRuleK - ForeRuleK)) / 2.
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            if (station.Number == 1)
            {
                station.Label = this.StartPoint.Name;
            }
            else
            {
                station.Label = this.Stations[station.Number - 2].Name;
            }
            // The segment bookkeeping matches the other check methods, so calculate's grouping
            // would be the same if it called this method.
            if (this.SegmentPoints != null)
            {
                this.segmentHeightDiff += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                this.segmentStations++;
                this.segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment item = new LevelSegment(station.Name, this.segmentStations, this.segmentDistance, this.segmentHeightDiff);
                    this.SegmentPoints.Add(item);
                    this.segmentHeightDiff = 0.0;
                    this.segmentStations = 0;
                    this.segmentDistance = 0.0;
                }
            }
            return result;
        }

        /// <summary>
        /// These accessors return static settings, so every instance gives the same answer.
        /// </summary>
        public virtual bool IsCalculationModeOn()
        {
            return isCaluclateMode;
        }

        public virtual bool IsCheckAndAlertOn()
        {
            return IsCheckAndAlert;
        }

        public virtual bool IsDigitalLevelMode()
        {
            return IsDigitalLevel;
        }

        public virtual List<LevelStation> GetStations()
        {
            // Returns the live list, not a copy. Changes made by the caller affect later checks,
            // numbering and serialization.
            return this.Stations;
        }

        /// <summary>
        /// 检查限值
        /// </summary>
        /// <param name="sublength"></param>
        /// <returns></returns>
        public virtual string BuildLimitText(double sublength)
        {
            // Builds the misclosure formula text for a route length and also sets MisclosureLimit.
            // Type 1, and Type 2 with Landforms 1, use 12 × √length; Type 2 otherwise uses 15 ×
            // √length. For a length of 2.25 that gives 12 × 1.5 = 18.0 before Tolerance. Other
            // Type values leave the text empty and MisclosureLimit at its previous value.
            string result = "";
            if (Type == 1)
            {
                result = StringDecoder.DecryptWithKey181Alt("CrExMuKImkw=");
                MisclosureLimit = 12.0 * Math.Sqrt(sublength);
            }
            else if (Type == 2)
            {
                if (Landforms == 1)
                {
                    result = StringDecoder.DecryptWithKey181Alt("CrExMuKImkw=");
                    MisclosureLimit = 12.0 * Math.Sqrt(sublength);
                }
                else
                {
                    result = StringDecoder.DecryptWithKey181Alt("CrExNeKImkw=");
                    MisclosureLimit = 15.0 * Math.Sqrt(sublength);
                }
            }

            // Tolerance is added after the formula, so the inclusive comparison in calculate
            // accepts values up to the formula value plus Tolerance.
            MisclosureLimit += AngleMath.Tolerance;
            return result;
        }

        public virtual string SerializeSettings()
        {
            // Writes the settings block in the field order the string constructor reads. Field 0
            // is a prefix chosen by IsDigitalLevel followed by PreCorrection. Then come the start
            // and end points, then each static setting, ending with AngleMath.RoundingType, and
            // finally each station's SerializeRecord text.
            StringBuilder StrBuld = new StringBuilder();
            if (IsDigitalLevel)
                StrBuld.Append(StringDecoder.DecryptWithKey371("K1ZNX0TvvJo="));
            else
                StrBuld.Append(StringDecoder.DecryptWithKey371("K1ZNX0/vvJo="));
            // 预定改正数
            StrBuld.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey371("BA=="));

            // Each point is written as name, separator and value; the string constructor hands
            // fields 1 and 2 to LevelSegment's string constructor.
            StrBuld.Append(StartPoint.Name + StringDecoder.DecryptWithKey371("Qw==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey371("BA==") + EndPoint.Name + StringDecoder.DecryptWithKey371("Qw==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey371("BA=="));

            // Booleans are written with bool.ToString. They read back as true only if that text
            // equals the string the constructor compares against.
            StrBuld.Append(IsRecordMode.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(Type.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(LevelType.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsOpticalMicrometer.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(Landforms.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            // The last setting is followed by a different decoded separator, which ends the
            // settings part before the station records.
            StrBuld.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey371("Vw=="));
            foreach (LevelStation item in Stations)
            {
                // No separator is added between station records here, so each SerializeRecord
                // result must carry whatever the constructor needs to split records apart.
                StrBuld.Append(item.SerializeRecord());
            }
            return StrBuld.ToString();
        }

        public override string outputStrs()
        {
            // Override that writes the same text as SerializeSettings, field for field.
            StringBuilder StrBuld = new StringBuilder();
            if (IsDigitalLevel)
                StrBuld.Append(StringDecoder.DecryptWithKey371("K1ZNX0TvvJo="));
            else
                StrBuld.Append(StringDecoder.DecryptWithKey371("K1ZNX0/vvJo="));
            // 预定改正数
            StrBuld.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey371("BA=="));

            StrBuld.Append(StartPoint.Name + StringDecoder.DecryptWithKey371("Qw==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey371("BA==") + EndPoint.Name + StringDecoder.DecryptWithKey371("Qw==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey371("BA=="));

            StrBuld.Append(IsRecordMode.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(Type.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(LevelType.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(IsOpticalMicrometer.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(Landforms.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            StrBuld.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey371("BA=="));
            // AngleMath.RoundingType is written last among the settings, matching settings[15] in
            // the string constructor.
            StrBuld.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey371("Vw=="));
            foreach (LevelStation item in Stations)
            {
                StrBuld.Append(item.SerializeRecord());
            }
            return StrBuld.ToString();
        }

        public override string[] ConsoleObservationRecord()
        {
            // Override with a header row plus one SerializeDetailed row per station. The digital
            // header uses the same two repeat loops as BuildObservationRecord, with different
            // fixed pieces around them.
            string[] text = new string[Stations.Count + 1];
            if (IsDigitalLevel)
            {
                if (DigitalRepeatTimes > 1)
                {
                    text[0] = StringDecoder.DecryptWithKey478("h4e5fQ==");
                }
                else
                {
                    text[0] = StringDecoder.DecryptWithKey478("hzEpfA==");
                }
                // With DigitalRepeatTimes of 1 neither loop runs, and each group gets only its
                // single-reading piece.
                for (int j = 1; j < DigitalRepeatTimes; j++)
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzEt") + (j + 1).ToString() + StringDecoder.DecryptWithKey478("hnw=");
                }
                if (DigitalRepeatTimes > 1)
                {
                    text[0] += StringDecoder.DecryptWithKey478("5Yqg");
                }
                else
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzEpfA==");
                }
                for (int k = 1; k < DigitalRepeatTimes; k++)
                {
                    text[0] += StringDecoder.DecryptWithKey478("hzIt") + (k + 1).ToString() + StringDecoder.DecryptWithKey478("hnw=");
                }
                text[0] += StringDecoder.DecryptWithKey478("VA==");
            }
            else
            {
                text[0] = StringDecoder.DecryptWithKey478("L3hvZHdlEmxtV0Ysv6ISQ209cIJvwpkbUnJ2ZWAwUnRzbRtFMERsdGkVT2Nva5pWZtmxbRtFMERzmaIBoE5veG21UnRhbCZuOf1WZtmxbRtFMERzmaIBoE5veG21UnJ0cwAZOk5pWUs=");
            }
            // Rows follow list order, so a station's row is its Number only while the numbering
            // rule holds.
            for (int i = 0; i < StationCount; i++)
            {
                text[i + 1] = Stations[i].SerializeDetailed();
            }
            return text;
        }

        /// <summary>
        /// 删除站
        /// </summary>
        /// <param name="index">从1开始</param>
        public override void removeStation(int index)
        {
            // Removes and renumbers exactly as RemoveStation does. An index outside 1 to
            // StationCount throws ArgumentOutOfRangeException.
            this.Stations.RemoveAt(index - 1);
            for (int i = index - 1; i < this.StationCount; i++)
            {
                this.Stations[i].Number--;
            }
        }

        public override string[] ConsoleDetailedAdjustmentTable()
        {
            // Produces the same rows as BuildDetailedTable. The totals row is built in one
            // expression, and correctionSum takes the place of sum_h.
            double correctionSum = 0.0;
            string[] lines = new string[this.SegmentCount + 1];
            lines[0] = SegmentPoints[0].Name + StringDecoder.DecryptWithKey286("ezs=") + StartPoint.Value.ToString();
            for (int i = 1; i < this.SegmentCount; i++)
            {
                lines[i] = SegmentPoints[i].Name + StringDecoder.DecryptWithKey286("3g==");
                lines[i] += SegmentPoints[i].Count.ToString() + StringDecoder.DecryptWithKey286("3g==");
                lines[i] += AngleMath.FormatRounded(SegmentPoints[i].Length, 3, false) + StringDecoder.DecryptWithKey286("3g==");
                lines[i] += AngleMath.FormatRounded(SegmentPoints[i].HeightDifference, 1, false) + StringDecoder.DecryptWithKey286("3g==");
                lines[i] += AngleMath.FormatRounded(SegmentPoints[i].Correction, 2, false) + StringDecoder.DecryptWithKey286("3g==");
                lines[i] += AngleMath.FormatRounded(SegmentPoints[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey286("3g==");
                if (i == this.SegmentCount - 1)
                {
                    lines[i] += EndPoint.Value.ToString();
                }
                else
                {
                    lines[i] += AngleMath.FormatRounded(this.SegmentPoints[i].Value, 3, false);
                }
                // Holds the sum of the corrected height differences, which fills the last column
                // of the totals row.
                correctionSum += SegmentPoints[i].CorrectedHeightDifference;
            }

            // The totals row has the same five values as in BuildDetailedTable: station count,
            // route length, summed height difference × 1000, -ClosureError and the corrected sum.
            lines[this.SegmentCount] = StringDecoder.DecryptWithKey286("B4iROw==") + this.StationCount.ToString() + StringDecoder.DecryptWithKey286("3g==")
                + AngleMath.FormatRounded(sumDistance, 2, false) + StringDecoder.DecryptWithKey286("3g==")
                + AngleMath.FormatRounded(sumHeightDiff * 1000.0, 1, false) + StringDecoder.DecryptWithKey286("3g==")
                + AngleMath.FormatRounded(-ClosureError, 1, false) + StringDecoder.DecryptWithKey286("3g==")
                + AngleMath.FormatRounded(correctionSum, 1, true) + StringDecoder.DecryptWithKey286("3g==");
            return lines;
        }

        public override string getStationStr(int index, out float fontSize)
        {
            // Produces the same from/to text and font sizes as BuildStationText, returning early
            // from each size branch.
            string text = StringDecoder.DecryptWithKey12("dHNpemU9MTU+") + Stations[index - 1].ToString() + StringDecoder.DecryptWithKey12("dC9zaXplPgo=");
            string fromName = "";
            string toName = "";
            if (index == 1)
            {
                fromName = StartPoint.Name;
                toName = Stations[index - 1].Name;
            }
            else if (index == StationCount)
            {
                fromName = Stations[index - 2].Name;
                toName = EndPoint.Name;
            }
            else
            {
                fromName = Stations[index - 2].Name;
                toName = Stations[index - 1].Name;
            }
            // Names "BM01" and "TP-05" total 9 characters, so the second branch applies and
            // fontSize is 1.
            if (fromName.Length + toName.Length <= 6)
            {
                text += fromName + StringDecoder.DecryptWithKey12("qoaS") + toName;
                fontSize = 1.5f;
                return text;
            }
            if (fromName.Length + toName.Length <= 10)
            {
                text += fromName + StringDecoder.DecryptWithKey12("qoaSCg==") + toName;
                fontSize = 1f;
                return text;
            }
            text += fromName + StringDecoder.DecryptWithKey12("QuKGkgo=") + toName;
            fontSize = 1f;
            return text;
        }

        public virtual void SetEndPointNumber(string ptNumber)
        {
            // Type 1 renames both ends to the same number; other types rename only the end point.
            // Renaming does not touch the last station's Name until calculate copies it again.
            if (Type == 1)
            {
                StartPoint.Name = ptNumber;
                EndPoint.Name = ptNumber;
            }
            else
            {
                EndPoint.Name = ptNumber;
            }
        }

        public virtual void ApplyLevelLimits()
        {
            // Recomputes the instance limits from the static settings. RouteLengthLimit is 200 for
            // Type 1 and 150 otherwise, times 1.5 when Landforms is 2, so 150 becomes 225 and 200
            // becomes 300.
            if (Type == 1)
            {
                this.RouteLengthLimit = 200.0;
            }
            else
            {
                this.RouteLengthLimit = 150.0;
            }
            if (Landforms == 2)
            {
                this.RouteLengthLimit *= 1.5;
            }
            // LevelType 1 or 2 gives a sight limit of 75, 3 or 4 gives 100, and any other value
            // leaves MaxSightLimit as it was.
            if (LevelType == 1 || LevelType == 2)
            {
                this.MaxSightLimit = 75.0;
            }
            else if (LevelType == 3 || LevelType == 4)
            {
                this.MaxSightLimit = 100.0;
            }
            // With a micrometer, ReadingDiffLimit and SectionDiffLimit drop to 1.0 and 1.5;
            // otherwise they are 2.0 and 3.0.
            if (IsOpticalMicrometer)
            {
                this.ReadingDiffLimit = 1.0;
                this.SectionDiffLimit = 1.5;
            }
            else
            {
                this.ReadingDiffLimit = 2.0;
                this.SectionDiffLimit = 3.0;
            }
            this.SightDiffLimit = 2.0;
            this.CumulativeDiffLimit = 5.0;
            // The base values assigned above each get AngleMath.Tolerance once per call, so every
            // inclusive test accepts values up to the limit plus Tolerance.
            this.RouteLengthLimit += AngleMath.Tolerance;
            this.MaxSightLimit += AngleMath.Tolerance;
            this.SightDiffLimit += AngleMath.Tolerance;
            this.CumulativeDiffLimit += AngleMath.Tolerance;
            this.ReadingDiffLimit += AngleMath.Tolerance;
            this.SectionDiffLimit += AngleMath.Tolerance;
        }

        #region 基类方法


        /// <summary>
        /// Base-class accessor. Like the ones below, it returns a shared static setting or
        /// PreCorrection.
        /// </summary>
        public override bool getIsDigitalLevel()
        {
            return IsDigitalLevel;
        }
        public override bool getIsCaluclateMode()
        {
            return isCaluclateMode;
        }
        public override bool getIsCheckAndAlert()
        {
            return IsCheckAndAlert;
        }
        public override double getPreCorrection()
        {
            return PreCorrection;
        }
        /// <summary>
        /// Runs the same computation as BuildLimitText; calculate calls it with sumDistance before
        /// comparing ClosureError with MisclosureLimit. Type 2 with Landforms other than 1 and a
        /// length of 4.0 gives 15 × 2 = 30.0 before Tolerance.
        /// </summary>
        public override string calculateLimitf(double sigma_h)
        {
            string result = "";
            if (Type == 1)
            {
                result = StringDecoder.DecryptWithKey181Alt("CrExMuKImkw=");
                MisclosureLimit = 12.0 * Math.Sqrt(sigma_h);
            }
            else if (Type == 2)
            {
                if (Landforms == 1)
                {
                    result = StringDecoder.DecryptWithKey181Alt("CrExMuKImkw=");
                    MisclosureLimit = 12.0 * Math.Sqrt(sigma_h);
                }
                else
                {
                    result = StringDecoder.DecryptWithKey181Alt("CrExNeKImkw=");
                    MisclosureLimit = 15.0 * Math.Sqrt(sigma_h);
                }
            }

            MisclosureLimit += AngleMath.Tolerance;
            return result;
        }

        /// <summary>
        /// Returns the live Stations list, as GetStations does.
        /// </summary>
        public override List<LevelStation> getStations()
        {
            return Stations;
        }
        public override void setInitialParas()
        {
            // Sets the same limits as ApplyLevelLimits, with the LevelType tests written as nested
            // conditions. calculate calls it so each run starts from limits based on the current
            // settings.
            if (Type == 1)
            {
                this.RouteLengthLimit = 200.0;
            }
            else
            {
                this.RouteLengthLimit = 150.0;
            }
            if (Landforms == 2)
            {
                this.RouteLengthLimit *= 1.5;
            }
            // The nesting resolves to: LevelType 1 or 2 gives 75, 3 or 4 gives 100, and any other
            // value leaves MaxSightLimit unchanged.
            if (LevelType != 1)
            {
                if (LevelType != 2)
                {
                    if (LevelType != 3)
                    {
                        if (LevelType == 4)
                        {
                            this.MaxSightLimit = 100.0;
                        }
                    }
                    else
                    {
                        this.MaxSightLimit = 100.0;
                    }
                }
                else
                {
                    this.MaxSightLimit = 75.0;
                }
            }
            else
            {
                this.MaxSightLimit = 75.0;
            }
            if (IsOpticalMicrometer)
            {
                this.ReadingDiffLimit = 1.0;
                this.SectionDiffLimit = 1.5;
            }
            else
            {
                this.ReadingDiffLimit = 2.0;
                this.SectionDiffLimit = 3.0;
            }
            this.SightDiffLimit = 2.0;
            this.CumulativeDiffLimit = 5.0;
            // Tolerance goes on last, after every base value is set, matching the order in
            // ApplyLevelLimits.
            this.RouteLengthLimit += AngleMath.Tolerance;
            this.MaxSightLimit += AngleMath.Tolerance;
            this.SightDiffLimit += AngleMath.Tolerance;
            this.CumulativeDiffLimit += AngleMath.Tolerance;
            this.ReadingDiffLimit += AngleMath.Tolerance;
            this.SectionDiffLimit += AngleMath.Tolerance;
        }

        public override void modifyEndPtNumber(string ptNumber)
        {
            // Applies the same renaming rule as SetEndPointNumber.
            if (Type == 1)
            {
                StartPoint.Name = ptNumber;
                EndPoint.Name = ptNumber;
            }
            else
            {
                EndPoint.Name = ptNumber;
            }
        }

        public override void addNewStation(LevelStation station, LevelStation nextStation = null)
        {
            // Inserts before the last station and renumbers it, as InsertStation does.
            this.Stations.Insert(this.StationCount - 1, station);
            station.Number = this.StationCount - 1;
            this.Stations[this.StationCount - 1].Number = this.StationCount;
        }


        #endregion

    }
}
