/*
 * Models a leveling traverse as an ordered list of stations running from a start point to an end
 * point, together with tolerance limits and switches that select analog or digital readings. The
 * string constructor reads a '/'-separated record of settings and stations, and outputStrs writes
 * the settings back in the same order. calculate resets the limits and running totals, marks the
 * last station as the end point, and runs checkStation on every station in number order. Each
 * check stores derived values on the station, and at each station marked 2 or 3 it closes a
 * LevelSegment. calculate then turns the summed height differences into a closing error and
 * spreads a correction over those segments, which the console table methods format afterwards.
 * Most switches are static, so loading one traverse also changes them for every other instance and
 * for LevelStation.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Algorithm
{
    /// <summary>
    /// Traverse held in memory: the stations, the segments built from them, the running totals and
    /// the limits that each station is checked against.
    /// </summary>
    public class LevelTraverse : LevelCalculationInDegree
    {
        /// <summary>
        /// Known start point; its Value is the starting height, its Name labels station 1 and it
        /// becomes Segments[0] in calculate.
        /// </summary>
        public LevelSegment StartPoint;
        /// <summary>
        /// Known end point; calculate gives its Name to the last station, and its Value is
        /// subtracted when the closing error is formed.
        /// </summary>
        public LevelSegment EndPoint;
        /// <summary>
        /// Stations in traverse order; each Number is expected to equal its index plus one, because
        /// checkStation and getStationStr read the previous station as Stations[Number - 2].
        /// </summary>
        public List<LevelStation> Stations;
        /// <summary>
        /// Null until calculate rebuilds it, and checkStation adds to segment totals only while it
        /// is non-null; index 0 always holds StartPoint and each later entry is a segment closed by
        /// a station.
        /// </summary>
        public List<LevelSegment> Segments;
        /// <summary>
        /// Set in calculate as (totalHeightDiff - EndPoint.Value + StartPoint.Value) * 1000 +
        /// PreCorrection, and used with a minus sign as the total correction spread over the
        /// segments.
        /// </summary>
        public double ClosingError;
        /// <summary>
        /// Sum of every station's MeanHeightDifference after ScaleDownByUnit, built in calculate
        /// and set to zero by ResetTotals.
        /// </summary>
        private double totalHeightDiff;
        /// <summary>
        /// Sum of station distances divided by 1000, used for the allowable-error formula, the
        /// length check and distance-based corrections.
        /// </summary>
        private double totalDistance;

        // 限差
        public double TotalDistanceLimit = 80, SideDistanceLimit = 100,
            BackFrontDiffLimit = 3, CumulativeDiffLimit = 10,
            ReadingDiffLimit = 3, ClosingDiffLimit = 5, AllowableError = 3, PreCorrection = 0;

        /// <summary>
        /// Running totals for the segment that is still open; checkStation adds each station to
        /// them and sets them to zero when a station with RecordType 2 or 3 closes the segment.
        /// </summary>
        private double segmentHeightSum = 0;
        private int segmentStationCount = 0;
        private double segmentDistanceSum = 0;

        /// <summary>
        /// Static, so it is shared by every traverse; it comes from settings[3] and is written back
        /// by outputStrs.
        /// </summary>
        public static bool IsRecordMode = true;
        public static bool IsCheckAndAlert = true;

        /// <summary>
        /// Selects the limit rules: 1 gives a 100 base distance limit and the 20·√L allowable
        /// error, and also makes modifyEndPtNumber rename both points; 2 uses an 80 base limit and
        /// a coefficient that depends on Landforms.
        /// </summary>
        public static int Type = 1;
        /// <summary>
        /// True splits the closing error by each segment's station count over StationCount; false
        /// splits it by segment length over totalDistance.
        /// </summary>
        public static bool IsStationNumsAdjust = true;  // 选择站数平差  还是选择距离平差
        /// <summary>
        /// Values 2 and 4 switch on digital mode; values 3 and 4 raise SideDistanceLimit to 150 in
        /// setInitialParas.
        /// </summary>
        public static int LevelType = 1;

        /// <summary>
        /// Used only for analog readings: added to the red-black differences by station parity, and
        /// their difference shifts the red height difference and the mean.
        /// </summary>
        public static double BackRuleK = 4687, ForeRuleK = 4787;
        /// <summary>
        /// Only read from settings[10] and written back by outputStrs.
        /// </summary>
        public static bool IsOpticalMicrometer = false;

        /// <summary>
        /// Value 2 multiplies TotalDistanceLimit by 1.5; with Type 2, any value other than 1
        /// switches the allowable error from 20·√L to 25·√L.
        /// </summary>
        public static int Landforms = 1;

        /// <summary>
        /// Passed to every AngleMath scaling call, so readings, distances and differences are all
        /// converted with the same unit setting.
        /// </summary>
        public static int ReadingUnit = 1;

        /// <summary>
        /// Sets how many repeat-column labels the digital header gets, and is copied into
        /// LevelStation by the string constructor.
        /// </summary>
        public static int DigitalRepeatTimes = 1;
        /// <summary>
        /// When true, checkStation and checkSingleStation skip the whole sight-distance section and
        /// start at the red-black checks.
        /// </summary>
        public static bool isCaluclateMode = false;


        /// <summary>
        /// Builds one header row followed by one row per station from SerializeDetailed; the header
        /// layout depends on digital mode and, in digital mode, on the repeat count.
        /// </summary>
        public override string[] ConsoleObservationRecord()
        {
            string[] strs = new string[Stations.Count + 1];
            if (IsDigitalMode)
            {
                // With one repeat the first column group keeps its single label; with more repeats
                // a label is added for each extra pass by the loop below.
                if (DigitalRepeatTimes > 1)
                    strs[0] = "测站编号 后视点 前视点  ";
                else
                    strs[0] = StringDecoder.DecryptWithKey184("njEpfA==");

                // Starts at 1 so that only repeats after the first get a numbered label; for
                // DigitalRepeatTimes = 3 it adds labels numbered 2 and 3.
                for (int i = 1; i < DigitalRepeatTimes; i++)
                    strs[0] += StringDecoder.DecryptWithKey184("njEt") + (i + 1).ToString() + StringDecoder.DecryptWithKey184("n3w=");
                if (DigitalRepeatTimes > 1)
                    strs[0] += "   ";
                else
                    strs[0] += StringDecoder.DecryptWithKey184("njEpfA==");
                // Same numbering as above for the second column group, so both groups have one
                // column per repeat.
                for (int i = 1; i < DigitalRepeatTimes; i++)
                    strs[0] += StringDecoder.DecryptWithKey184("njIt") + (i + 1).ToString() + StringDecoder.DecryptWithKey184("n3w=");
                strs[0] += "‖基辅高差中数";
            }
            else
            {
                strs[0] = "测段编号 后视点 前视点  ‖ 方向 黑面(mm) 红面(mm) 黑面(m) 红面(m) ‖ 后视 前视 红黑面之差(mm)‖ 视距(m)";
            }

            // Row i + 1 holds station i, because row 0 is the header; the array was sized
            // Stations.Count + 1 for this.
            for (int i = 0; i < StationCount; i++)
            {
                strs[i + 1] = Stations[i].SerializeDetailed();
            }

            return strs;
        }

        /// <summary>
        /// Returns the list object itself, so any changes the caller makes go straight to this
        /// traverse.
        /// </summary>
        public override List<LevelStation> getStations()
        {
            return Stations;
        }

        public int StationCount
        {
            get
            {
                return Stations.Count;
            }
        }

        /// <summary>
        /// Reads Segments, which stays null until calculate runs, so this property and the table
        /// methods that use it need calculate to have run first.
        /// </summary>
        public int SegmentCount
        {
            get
            {
                return Segments.Count;
            }
        }

        /// <summary>
        /// Starts with no stations and sets the static LevelStation.Mode, which affects all
        /// LevelStation objects and not only this traverse's.
        /// </summary>
        public LevelTraverse()
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 4;
        }

        /// <summary>
        /// Part 0 of the '/'-split text is the '|'-separated settings and every later part is one
        /// station. A numeric field that fails to parse sets its target to 0, because TryParse
        /// writes the default value to its out argument. A field with too few entries throws
        /// IndexOutOfRangeException.
        /// </summary>
        public LevelTraverse(string str)
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 4;

            string[] strs = str.Split('/');
            string[] settings = strs[0].Split('|');
            // Only the text after the full-width colon in the first field is parsed, so the label
            // in front of it can be anything.
            double.TryParse(settings[0].Split(new char[] { '：' })[1], out PreCorrection);
            StartPoint = new LevelSegment(settings[1]);
            EndPoint = new LevelSegment(settings[2]);
            // A flag is true only when its field matches the decoded string exactly; any other
            // text, including a different letter case, gives false.
            IsRecordMode = ((settings[3] == StringDecoder.DecryptWithKey242("1nJ1ZQ==")) ? true : false);
            IsCheckAndAlert = ((settings[4] == StringDecoder.DecryptWithKey242("1nJ1ZQ==")) ? true : false);
            int.TryParse(settings[5], out Type);
            IsStationNumsAdjust = ((settings[6] == StringDecoder.DecryptWithKey242("1nJ1ZQ==")) ? true : false);
            int.TryParse(settings[7], out LevelType);
            double.TryParse(settings[8], out BackRuleK);
            double.TryParse(settings[9], out ForeRuleK);
            IsOpticalMicrometer = ((settings[10] == StringDecoder.DecryptWithKey242("1nJ1ZQ==")) ? true : false);
            int.TryParse(settings[11], out Landforms);
            int.TryParse(settings[12], out ReadingUnit);
            int.TryParse(settings[13], out DigitalRepeatTimes);
            isCaluclateMode = ((settings[14] == StringDecoder.DecryptWithKey242("1nJ1ZQ==")) ? true : false);
            // Sets a static rounding mode inside AngleMath, so it changes the formatting used by
            // every later AngleMath call in the program.
            int.TryParse(settings[15], out AngleMath.RoundingType);

            // Copied after LevelType has been parsed, because IsDigitalMode is worked out from it.
            LevelStation.IsDigital = IsDigitalMode;
            LevelStation.DigitalRepeatTimes = DigitalRepeatTimes;

            // Each station gets its part index i as its number. Parts of one character or less are
            // skipped, which drops the empty part left by a trailing '/'.
            for (int i = 1; i < strs.Length; i++)
            {
                if (strs[i].Length > 1)
                    Stations.Add(new LevelStation(i, strs[i]));
            }
        }

        /// <summary>
        /// index is 1-based. Every station after the removed one moves down by one number, so
        /// Number stays equal to position plus one; removing 2 from five stations turns stations 3,
        /// 4 and 5 into 2, 3 and 4.
        /// </summary>
        public override void removeStation(int index)
        {
            Stations.RemoveAt(index - 1);
            for (int i = index - 1; i < StationCount; i++)
            {
                Stations[i].Number--;
            }
        }

        /// <summary>
        /// True when no station has RecordType 2, including when the list is empty; calculate uses
        /// this to decide whether to mark every station as a segment end.
        /// </summary>
        public bool AllStationsNormal()
        {
            for (int i = 0; i < StationCount; i++)
            {
                if (Stations[i].RecordType == 2)
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Checks one station against the limits and keeps going after a failure, so all messages
        /// are collected and the return value is false if any check failed. Short results go to
        /// outStrs and readable lines go to calculationProcess, with out-of-limit text wrapped by
        /// ValueMath.WrapString. It reads the previous station's cumulative difference and Name, so
        /// stations must be checked in number order, and while Segments exists it also adds the
        /// station to the open segment.
        /// </summary>
        public override bool checkStation(LevelStation station, ref string outStrs, ref List<string> calculationProcess)
        {
            bool statusIsOk = true;

            string appendStr = "";

            double maxSight = 0, sightSum = 0;
            double blackHeight;
            string prefixStr;
            double redHeight, heightDiff;

            // In calculate mode the distance checks are skipped, so StationDistance,
            // SightDifference and CumulativeSightDifference keep whatever values they already had.
            if (!isCaluclateMode)// isCaluclateMode  true表示是误差计算模式
            {
                if (IsDigitalMode)
                {
                    // Digital stations have repeated distance readings, and their average is used.
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    // Analog distances are the gap between two readings on the same staff: back
                    // from the first and second readings, fore from the third and fourth. Abs
                    // keeps the result positive whichever reading is larger.
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // The analog sight is scaled by ReadingUnit and then divided by 10; the digital
                // branch below replaces both values with a different scaling.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;

                // 数字水准仪计算时用
                if (IsDigitalMode)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }

                // The longer sight is checked against SideDistanceLimit, and the sum of both
                // sights becomes the station's length.
                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                // The limits already include AngleMath.Tolerance from setInitialParas, so a value
                // equal to the nominal limit still passes.
                if (maxSight <= SideDistanceLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("yD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add("视距=" + AngleMath.FormatRoundedDigits(maxSight, 1) + "m(≤" + AngleMath.FormatRounded(SideDistanceLimit, 1, true) + StringDecoder.DecryptWithKey253("yTs="));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("yD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey253("yTs="));
                    appendStr = "视距=" + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey253("ye+8ng==") + AngleMath.FormatRounded(SideDistanceLimit, 1, true) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                // Stored without conversion; calculate and the segment totals divide it by 1000 to
                // get kilometres.
                station.StationDistance = sightSum;

                // 前后视距差 
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (Math.Abs(sightDifference) <= BackFrontDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("wD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add("前后视距差=" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "mm(≤" + AngleMath.FormatRounded(BackFrontDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yTs="));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("wD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey253("yTs="));
                    appendStr = "前后视距差=" + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey253("ye+8ng==") + AngleMath.FormatRounded(BackFrontDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
                // 前后视距累积差
                if (station.Number == 1)
                {
                    station.CumulativeSightDifference = sightDifference;
                }
                else // 上一站的要累积
                {
                    station.CumulativeSightDifference = sightDifference + Stations[station.Number - 2].CumulativeSightDifference;
                }
                double cumulativeDifference = station.CumulativeSightDifference;
                if (Math.Abs(cumulativeDifference) <= CumulativeDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("RoiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add("前后视距累积差=" + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + "mm(≤" + AngleMath.FormatRounded(CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yTs="));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("RoiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey253("yTs="));
                    appendStr = "前后视距累积差=" + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey253("ye+8ng==") + AngleMath.FormatRounded(CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }

            // Digital red-black differences are compared to ReadingDiffLimit as they are, with no
            // rule constant added.
            if (IsDigitalMode)
            {
                // Computed from the scaled difference between the back black and back red readings
                // and saved on the station before the limit check.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("apRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add("第一次高差之差=" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07"));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("apRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07"));
                    appendStr = "第一次高差之差=" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "mm≥" + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                // Same check for the fore readings; the result is saved as ForeRedBlackDifference.
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("apRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add("第二次高差之差=" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07"));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("apRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07"));
                    appendStr = "第二次高差之差=" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "mm≥" + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }
            else
            {
                // Analog red-black differences have a rule constant added that swaps with station
                // parity: odd stations add BackRuleK to the back side and even stations add
                // ForeRuleK. A scaled difference of -4686 at station 1 plus 4687 gives 1, which is
                // within the limit.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                    backRedBlackDifference += ForeRuleK;
                else
                    backRedBlackDifference += BackRuleK;
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("apRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + "黑红面高差之差=" + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07"));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("apRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07"));
                    appendStr = "" + LevelStation.Delimiter + "黑红面高差之差=" + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "mm≥" + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                // Uses the opposite constant from the back side, so at every station the back and
                // fore sides use different constants.
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                    foreRedBlackDifference += BackRuleK;
                else
                    foreRedBlackDifference += ForeRuleK;
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey253("apRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey253("7yvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07"));
                }
                else
                {
                    // 超限和并警告
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("apRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey253("yW07"));
                    appendStr = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey253("7yvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "mm≥" + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }

            // Raw back minus fore height differences are saved on the station; only the scaled
            // copies are compared to the limit.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            blackHeight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            prefixStr = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            redHeight = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // Analog only: shifts the red height by (-1)^Number·(BackRuleK - ForeRuleK). With the
            // defaults that difference is -100, so station 1 adds +100 and station 2 adds -100.
            if (!IsDigitalMode)
            {
                redHeight += Math.Pow(-1, station.Number) * (BackRuleK - ForeRuleK);
                prefixStr = "";
            }
            // HeightDeviation is black minus the adjusted red height, so for a good station it is
            // close to zero whether the mode is digital or analog.
            heightDiff = blackHeight - redHeight;
            station.HeightDeviation = heightDiff;
            if (Math.Abs(heightDiff) <= ClosingDiffLimit)
            {
                outStrs += StringDecoder.DecryptWithKey253("apRoPQ==") + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey253("yW07");
                calculationProcess.Add(prefixStr + StringDecoder.DecryptWithKey253("apRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey253("yW3iiaQ=") + AngleMath.FormatRounded(ClosingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07"));
            }
            else
            {
                // 超限和并警告
                statusIsOk = false;
                outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey253("apRoPQ==") + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey253("yW07"));
                appendStr = prefixStr + StringDecoder.DecryptWithKey253("apRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiff, 1) + "mm≥" + AngleMath.FormatRounded(ClosingDiffLimit, 1, false) + StringDecoder.DecryptWithKey253("yW07");
                calculationProcess.Add(ValueMath.WrapString(appendStr));
            }

            // The mean is taken from the raw differences. The analog branch first adds the same
            // alternating offset, converted back to reading units with ScaleDownByDigits, so both
            // means use the same units.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalMode)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }

            // Label is the name of the point the station starts from: StartPoint for station 1,
            // otherwise the previous station's Name.
            if (station.Number == 1)
            {
                station.Label = StartPoint.Name;
            }
            else
            {
                station.Label = Stations[station.Number - 2].Name;
            }

            // Segments is non-null only once calculate has begun, so checks made on their own do
            // not add to the segment totals.
            if (Segments != null)
            {
                segmentHeightSum += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistanceSum += station.StationDistance / 1000.0;
                // A station with RecordType 2 or 3 closes the open segment, which is named after
                // that station; with types 1, 1, 2 the three stations make one segment of count 3,
                // and all three totals then go back to zero.
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistanceSum, segmentHeightSum);
                    Segments.Add(segment);
                    segmentHeightSum = 0;
                    segmentStationCount = 0;
                    segmentDistanceSum = 0;
                }
            }

            return statusIsOk;
        }

        /// <summary>
        /// Runs the same checks as checkStation, but rebuilds the cumulative sight difference from
        /// the readings of all earlier stations instead of using their stored sums, so it does not
        /// depend on earlier stations having been checked in this pass.
        /// </summary>
        public override bool checkSingleStation(LevelStation station, ref string outStrs, ref List<string> calculationProcess)
        {
            bool statusIsOk = true;

            string appendStr = "";

            double maxSight = 0, sightSum = 0;
            double blackHeight;
            string prefixStr;
            double redHeight, heightDiff;

            // As in checkStation, calculate mode skips straight to the red-black checks.
            if (!isCaluclateMode)
            {
                if (IsDigitalMode)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // Same sight scaling as checkStation: analog values are scaled and divided by 10,
                // and the digital branch replaces them.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;

                if (IsDigitalMode)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }

                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (maxSight <= SideDistanceLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("KD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add("" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(SideDistanceLimit, 1, true) + StringDecoder.DecryptWithKey275("KTs="));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("KD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey275("KTs="));
                    appendStr = "" + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey275("Ke+8ng==") + AngleMath.FormatRounded(SideDistanceLimit, 1, true) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                // The sum of both sights becomes the station length, as in checkStation.
                station.StationDistance = sightSum;

                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (Math.Abs(sightDifference) <= BackFrontDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("ID0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add("" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(BackFrontDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KTs="));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ID0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey275("KTs="));
                    appendStr = "" + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey275("Ke+8ng==") + AngleMath.FormatRounded(BackFrontDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                // 前后视距累积差，由前面各站重新累加
                station.CumulativeSightDifference = sightDifference;
                // Loops over indexes 0 to Number - 2, which are all stations before this one; for
                // station 3 it adds the differences of stations 1 and 2. It also overwrites each
                // earlier station's BackDistance and ForeDistance with freshly computed values.
                for (int i = 0; i <= station.Number - 2; i++)
                {
                    LevelStation previous = Stations[i];
                    if (IsDigitalMode)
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
                    if (IsDigitalMode)
                    {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }
                    station.CumulativeSightDifference += previousFirst - previousSecond;
                }
                double cumulativeDifference = station.CumulativeSightDifference;
                if (Math.Abs(cumulativeDifference) <= CumulativeDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("poiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add("" + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + "" + AngleMath.FormatRounded(CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KTs="));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("poiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey275("KTs="));
                    appendStr = "" + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey275("Ke+8ng==") + AngleMath.FormatRounded(CumulativeDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KTs=");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }

            // From this point on the logic matches checkStation: the red-black checks, the height
            // deviation, the mean, the label and the segment totals.
            if (IsDigitalMode)
            {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("ipRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07"));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ipRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07"));
                    appendStr = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3vvJ4=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("ipRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07"));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ipRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07"));
                    appendStr = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3vvJ4=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }
            else
            {
                // Analog parity rule: odd stations add BackRuleK on the back side and even
                // stations add ForeRuleK, with the fore side using the other constant.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                    backRedBlackDifference += ForeRuleK;
                else
                    backRedBlackDifference += BackRuleK;
                station.BackRedBlackDifference = backRedBlackDifference;
                if (Math.Abs(backRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("ipRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey275("DyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07"));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ipRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07"));
                    appendStr = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey275("DyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3vvJ4=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (AngleMath.IsEvenNumber(station.Number))
                    foreRedBlackDifference += BackRuleK;
                else
                    foreRedBlackDifference += ForeRuleK;
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (Math.Abs(foreRedBlackDifference) <= ReadingDiffLimit)
                {
                    outStrs += StringDecoder.DecryptWithKey275("ipRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey275("Dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3iiaQ=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07"));
                }
                else
                {
                    statusIsOk = false;
                    outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ipRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW07"));
                    appendStr = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey275("Dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey275("KW3vvJ4=") + AngleMath.FormatRounded(ReadingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07");
                    calculationProcess.Add(ValueMath.WrapString(appendStr));
                }
            }

            // Saves the raw differences, then compares the black height with the red height
            // shifted by the alternating rule-constant offset in analog mode.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            blackHeight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            prefixStr = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            redHeight = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalMode)
            {
                redHeight += Math.Pow(-1, station.Number) * (BackRuleK - ForeRuleK);
                prefixStr = "";
            }
            heightDiff = blackHeight - redHeight;
            station.HeightDeviation = heightDiff;
            if (Math.Abs(heightDiff) <= ClosingDiffLimit)
            {
                outStrs += StringDecoder.DecryptWithKey275("ipRoPQ==") + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey275("KW07");
                calculationProcess.Add(prefixStr + StringDecoder.DecryptWithKey275("ipRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey275("KW3iiaQ=") + AngleMath.FormatRounded(ClosingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07"));
            }
            else
            {
                statusIsOk = false;
                outStrs += ValueMath.WrapString(StringDecoder.DecryptWithKey275("ipRoPQ==") + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey275("KW07"));
                appendStr = prefixStr + StringDecoder.DecryptWithKey275("ipRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiff, 1) + StringDecoder.DecryptWithKey275("KW3vvJ4=") + AngleMath.FormatRounded(ClosingDiffLimit, 1, false) + StringDecoder.DecryptWithKey275("KW07");
                calculationProcess.Add(ValueMath.WrapString(appendStr));
            }

            // Same mean as checkStation, including the alternating analog offset.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalMode)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }

            if (station.Number == 1)
            {
                station.Label = StartPoint.Name;
            }
            else
            {
                station.Label = Stations[station.Number - 2].Name;
            }

            // Shares the segment totals with checkStation, so mixing the two methods in one pass
            // adds both to the same open segment.
            if (Segments != null)
            {
                segmentHeightSum += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistanceSum += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistanceSum, segmentHeightSum);
                    Segments.Add(segment);
                    segmentHeightSum = 0;
                    segmentStationCount = 0;
                    segmentDistanceSum = 0;
                }
            }

            return statusIsOk;
        }


        /// <summary>
        /// Inserts the new station just before the last one so the end station stays last, then
        /// sets both numbers. With four stations, the new one goes to index 3 as Number 4 and the
        /// old last becomes 5. An empty list makes Insert throw, because the index would be -1.
        /// </summary>
        public override void addNewStation(LevelStation station, LevelStation nextStation = null)
        {
            Stations.Insert(StationCount - 1, station);
            station.Number = StationCount - 1;
            Stations[StationCount - 1].Number = StationCount;
        }

        /// <summary>
        /// Order matters: limits and totals are reset first, record types and Segments are set up
        /// next, then stations are checked in order, and the closing error and corrections come
        /// last.
        /// </summary>
        public override void calculate(ref List<string> strs, bool needCalculationProcess = false)
        {
            setInitialParas();
            ResetTotals();

            string limitH, distanceStr;

            // If no station was marked 2, every station is marked 2, so each station becomes its
            // own segment.
            if (AllStationsNormal())
            {
                for (int i = 0; i < StationCount; i++)
                {
                    Stations[i].RecordType = 2;
                }
            }
            // The last station is always marked 3 and renamed after the end point, so the final
            // segment always closes there; this throws when Stations is empty.
            Stations[StationCount - 1].RecordType = 3;
            Stations[StationCount - 1].Name = EndPoint.Name;

            // Rebuilt on every call, with StartPoint first so that Segments[i - 1] always exists
            // in the correction loop.
            Segments = new List<LevelSegment>();
            Segments.Add(StartPoint);

            for (int i = 0; i < StationCount; i++)
            {
                string appendStr = "";
                // When the steps are wanted, each station's Remarks is replaced with a new list
                // that collects them; otherwise a throwaway list receives them.
                if (needCalculationProcess)// 输出误差计算过程
                {
                    Stations[i].Remarks = new List<string>();

                    checkStation(Stations[i], ref appendStr, ref Stations[i].Remarks);
                }
                else
                {
                    List<string> dontOutputCalcProcess = new List<string>();
                    checkStation(Stations[i], ref appendStr, ref dontOutputCalcProcess);
                }

                // Adds to the totals after each check, because MeanHeightDifference and
                // StationDistance are set by that check.
                totalHeightDiff += AngleMath.ScaleDownByUnit(ReadingUnit, Stations[i].MeanHeightDifference);
                totalDistance += Stations[i].StationDistance / 1000.0;  // 以千米为单位
            }

            // calculateLimitf also sets AllowableError as a side effect, so it must run before the
            // comparison with ClosingError.
            limitH = calculateLimitf(totalDistance);
            // Example: totalHeightDiff 1.2034 with end 101.2000 and start 100.0000 gives (1.2034 -
            // 101.2 + 100) × 1000 = 3.4, plus PreCorrection.
            ClosingError = (totalHeightDiff - EndPoint.Value + StartPoint.Value) * 1000.0 + PreCorrection;

            // Both branches add the same header lines; they differ only in the label at the start
            // of the fh line.
            if (Type == 1)
            {
                strs.Add("闭合差计算结果：");
                if (IsStationNumsAdjust)
                    strs.Add("");
                else
                    strs.Add("");

                string fhappendStr = "高差闭合差: fh=" + AngleMath.FormatRounded(ClosingError, 1, true) + StringDecoder.DecryptWithKey381("NG0=");
                // If the absolute closing error is over AllowableError, the line is wrapped by
                // ValueMath.WrapString; either way it also shows the limit formula and the
                // computed limit.
                if (Math.Abs(ClosingError) <= AllowableError)
                {
                    fhappendStr += "(≤fh允=" + LevelStation.Delimiter + StringDecoder.DecryptWithKey381("ZA==") + limitH + StringDecoder.DecryptWithKey381("ZMKx") + AngleMath.FormatRounded(AllowableError, 1, false) + StringDecoder.DecryptWithKey381("NG0=");
                }
                else
                {
                    fhappendStr += StringDecoder.DecryptWithKey381("tryeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey381("ZA==") + limitH + StringDecoder.DecryptWithKey381("ZMKx") + AngleMath.FormatRounded(AllowableError, 1, false) + StringDecoder.DecryptWithKey381("NG0=");
                    fhappendStr = ValueMath.WrapString(fhappendStr);
                }
                strs.Add(fhappendStr);
            }
            else
            {
                strs.Add("闭合差计算结果：");
                if (IsStationNumsAdjust)
                    strs.Add("");
                else
                    strs.Add("");

                string fhappendStr = StringDecoder.DecryptWithKey381("sJet5ZCI5beuZj0=") + AngleMath.FormatRounded(ClosingError, 1, true) + StringDecoder.DecryptWithKey381("NG0=");
                if (Math.Abs(ClosingError) <= AllowableError)
                {
                    fhappendStr += "(≤fh允=" + LevelStation.Delimiter + StringDecoder.DecryptWithKey381("ZA==") + limitH + StringDecoder.DecryptWithKey381("ZMKx") + AngleMath.FormatRounded(AllowableError, 1, false) + StringDecoder.DecryptWithKey381("NG0=");
                }
                else
                {
                    fhappendStr += StringDecoder.DecryptWithKey381("tryeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey381("ZA==") + limitH + StringDecoder.DecryptWithKey381("ZMKx") + AngleMath.FormatRounded(AllowableError, 1, false) + StringDecoder.DecryptWithKey381("NG0=");
                    fhappendStr = ValueMath.WrapString(fhappendStr);
                }
                strs.Add(fhappendStr);
            }

            // Total length is checked against TotalDistanceLimit and wrapped by
            // ValueMath.WrapString when it is over.
            distanceStr = "测段长度:L=" + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey381("Mm0=");
            if (totalDistance <= TotalDistanceLimit)
            {
                distanceStr += "(≤" + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey381("Mm0=");
            }
            else
            {
                distanceStr += StringDecoder.DecryptWithKey381("tryeW0xdPQ==") + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey381("Mm0=");
                distanceStr = ValueMath.WrapString(distanceStr);
            }
            strs.Add(distanceStr);

            // Starts at 1 because index 0 is the start point. Each segment gets a correction with
            // the opposite sign to the closing error: with a closing error of 6, ten stations and
            // a segment of 4 stations, the correction is -2.4.
            for (int i = 1; i < Segments.Count; i++)
            {
                if (IsStationNumsAdjust) //按站数
                {
                    Segments[i].Correction = -ClosingError * Segments[i].Count / StationCount;
                }
                else // 按距离
                {
                    Segments[i].Correction = -ClosingError * Segments[i].Length / totalDistance;
                }

                Segments[i].CorrectedHeightDifference = Segments[i].HeightDifference + Segments[i].Correction;
                // Heights are chained from the previous segment's Value, with the corrected
                // difference divided by 1000 to match the units of the point values.
                Segments[i].Value = Segments[i - 1].Value + Segments[i].CorrectedHeightDifference / 1000.0;
            }
        }

        public override bool getIsCaluclateMode()
        {
            return isCaluclateMode;
        }

        /// <summary>
        /// Digital mode is worked out from LevelType each time it is read: true only for values 2
        /// and 4.
        /// </summary>
        public static bool IsDigitalMode
        {
            get
            {
                if (LevelType == 2 || LevelType == 4)
                    return true;
                else
                    return false;
            }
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
        /// Writes the settings in the same order as the string constructor reads settings[0] to
        /// settings[15], then adds each station's SerializeRecord. The separators come from
        /// StringDecoder.
        /// </summary>
        public override string outputStrs()
        {
            StringBuilder strs = new StringBuilder();
            // The prefix depends on the mode; the string constructor only reads the number after
            // the full-width colon, so the prefix does not affect parsing.
            if (IsDigitalMode)
                strs.Append(StringDecoder.DecryptWithKey349("DVZNX2LvvJo="));
            else
                strs.Append(StringDecoder.DecryptWithKey349("DVZNX0LvvJo="));

            strs.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(StartPoint.Name + StringDecoder.DecryptWithKey349("ZQ==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey349("Ig==") +
                         EndPoint.Name + StringDecoder.DecryptWithKey349("ZQ==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey349("Ig=="));

            strs.Append(IsRecordMode.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(Type.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(LevelType.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(IsOpticalMicrometer.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(Landforms.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey349("Ig=="));
            strs.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey349("cQ=="));

            foreach (var item in Stations)
            {
                strs.Append(item.SerializeRecord());
            }

            return strs.ToString();
        }


        /// <summary>
        /// Returns the label of the limit formula and sets AllowableError from the length in
        /// kilometres: with Type 1 and L = 4, it is 20 × 2 = 40, plus tolerance. For any Type other
        /// than 1 or 2, the label is empty and AllowableError keeps its previous value before
        /// tolerance is added.
        /// </summary>
        public override string calculateLimitf(double L0_kms)
        {
            string limitH = "";
            if (Type == 1)
            {
                limitH = StringDecoder.DecryptWithKey153("NrEyMOKImkw=");
                AllowableError = 20.0 * Math.Sqrt(L0_kms);
            }
            else if (Type == 2)
            {
                if (Landforms == 1)
                {
                    limitH = StringDecoder.DecryptWithKey153("NrEyMOKImkw=");
                    AllowableError = 20.0 * Math.Sqrt(L0_kms);
                }
                else
                {
                    limitH = StringDecoder.DecryptWithKey153("NrEyNeKImkw=");
                    AllowableError = 25.0 * Math.Sqrt(L0_kms);
                }
            }

            // 补偿数
            AllowableError += AngleMath.Tolerance;
            return limitH;
        }


        /// <summary>
        /// One row per segment: the start name and height first, then for each segment its name,
        /// corrected difference and height. The last row shows the known EndPoint.Value instead of
        /// the chained value.
        /// </summary>
        public override string[] ConsoleHeightTable()
        {
            string[] strs = new string[SegmentCount];
            strs[0] = Segments[0].Name + StringDecoder.DecryptWithKey236("5Ts=") + StartPoint.Value.ToString();

            for (int i = 1; i < SegmentCount; i++)
            {
                strs[i] = Segments[i].Name + StringDecoder.DecryptWithKey236("5Q==");

                strs[i] += AngleMath.FormatRounded(Segments[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey236("5Q==");

                if (i == SegmentCount - 1)
                    strs[i] += EndPoint.Value.ToString();
                else
                    strs[i] += AngleMath.FormatRounded(Segments[i].Value, 3, false);
            }

            return strs;
        }

        /// <summary>
        /// Has SegmentCount + 1 rows: the start row, one row per segment, and a summary row with
        /// the station count, total length, total height difference × 1000, the total correction
        /// -ClosingError, and the sum of corrected differences.
        /// </summary>
        public override string[] ConsoleDetailedAdjustmentTable()
        {
            double toleranceSum = 0;
            string separator = StringDecoder.DecryptWithKey99("0Q==");
            string[] strs = new string[SegmentCount + 1];
            strs[0] = Segments[0].Name + StartPoint.Value.ToString();

            for (int i = 1; i < SegmentCount; i++)
            {
                strs[i] = Segments[i].Name + separator;
                strs[i] += Segments[i].Count.ToString() + separator;
                strs[i] += AngleMath.FormatRounded(Segments[i].Length, 3, false) + separator;
                strs[i] += AngleMath.FormatRounded(Segments[i].HeightDifference, 1, false) + separator;
                strs[i] += AngleMath.FormatRounded(Segments[i].Correction, 2, false) + separator;
                strs[i] += AngleMath.FormatRounded(Segments[i].CorrectedHeightDifference, 1, false) + separator;

                if (i == SegmentCount - 1)
                    strs[i] += EndPoint.Value.ToString();
                else
                    strs[i] += AngleMath.FormatRounded(Segments[i].Value, 3, false);

                // If the corrections were spread correctly, this sum equals the known height
                // difference between the end and start points.
                toleranceSum += Segments[i].CorrectedHeightDifference;
            }

            strs[SegmentCount] = StringDecoder.DecryptWithKey99("CIiROw==") + StationCount.ToString() + separator
                + AngleMath.FormatRounded(totalDistance, 2, false) + separator
                + AngleMath.FormatRounded(totalHeightDiff * 1000.0, 1, false) + separator
                + AngleMath.FormatRounded(-ClosingError, 1, false) + separator
                + AngleMath.FormatRounded(toleranceSum, 1, true) + separator;

            return strs;
        }


        /// <summary>
        /// With Type 1, the start and end points are both renamed to the same name; otherwise only
        /// the end point changes.
        /// </summary>
        public override void modifyEndPtNumber(string str)
        {
            if (Type == 1)
            {
                StartPoint.Name = str;
                EndPoint.Name = str;
            }
            else
                EndPoint.Name = str;
        }


        public override bool getIsDigitalLevel()
        {
            return IsDigitalMode;
        }

        /// <summary>
        /// index is 1-based. The text holds the station's ToString, then the from and to names, and
        /// fontScale shrinks for longer names: names "A1" and "B2" (4 characters in total) use 1.5,
        /// and more than 10 characters put the names on separate parts with a separator.
        /// </summary>
        public override string getStationStr(int index, out float fontScale)
        {
            string result = StringDecoder.DecryptWithKey290("ynNpemU9MTU+") + Stations[index - 1].ToString() + StringDecoder.DecryptWithKey290("yi9zaXplPgo=");
            string fromName = "";
            string toName = "";
            // Station 1 starts at StartPoint. When only one station exists, this branch wins, so
            // toName is that station's own name and not EndPoint.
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

            // Six characters or fewer get a short separator and a larger scale; 7 to 10 are joined
            // with no separator at scale 1.
            if (fromName.Length + toName.Length <= 6)
            {
                result += fromName + StringDecoder.DecryptWithKey290("FIaS") + toName;
                fontScale = 1.5f;
            }
            else if (fromName.Length + toName.Length <= 10)
            {
                result += fromName + toName;
                fontScale = 1f;
            }
            else
            {
                result += fromName + StringDecoder.DecryptWithKey290("/OKGkgo=") + toName;
                fontScale = 1f;
            }
            return result;
        }

        /// <summary>
        /// Every limit is assigned fresh before tolerance is added, so calling this again does not
        /// add tolerance twice. A LevelType outside 1 to 4 leaves SideDistanceLimit as it was
        /// before adding tolerance.
        /// </summary>
        public override void setInitialParas()
        {
            if (Type == 1)
                TotalDistanceLimit = 100;
            else
                TotalDistanceLimit = 80;
            // Type 2 with Landforms 2 gives 80 × 1.5 = 120 before tolerance.
            if (Landforms == 2)
                TotalDistanceLimit *= 1.5;

            switch (LevelType)
            {
                case 1:
                case 2:
                    SideDistanceLimit = 100;
                    break;
                case 3:
                case 4:
                    SideDistanceLimit = 150;
                    break;
            }

            BackFrontDiffLimit = 3;
            CumulativeDiffLimit = 10;
            ReadingDiffLimit = 3;
            ClosingDiffLimit = 5;

            TotalDistanceLimit += AngleMath.Tolerance;
            SideDistanceLimit += AngleMath.Tolerance;
            BackFrontDiffLimit += AngleMath.Tolerance;
            CumulativeDiffLimit += AngleMath.Tolerance;
            ReadingDiffLimit += AngleMath.Tolerance;
            ClosingDiffLimit += AngleMath.Tolerance;
        }

        /// <summary>
        /// Clears the segment totals as well, so a partial segment left by earlier checks does not
        /// leak into the first segment of a new calculate run.
        /// </summary>
        private void ResetTotals()
        {
            ClosingError = 0;
            totalHeightDiff = 0;
            totalDistance = 0;
            segmentHeightSum = 0;
            segmentStationCount = 0;
            segmentDistanceSum = 0;
        }
    }
}
