/*
 * Holds one levelling route. The string constructor splits an input record into route settings,
 * the start and end points and a list of LevelStation objects, and copies several settings into
 * static fields shared by every instance and by LevelStation. calculate then resets the tolerance
 * limits and run totals and checks each station in list order through checkStation. That method
 * both reports the limit checks and groups the stations into segments in HeightTable. calculate
 * finally derives the closure error, its limit and the per-segment corrections. The table and
 * record writers read HeightTable and the totals, so they give meaningful output only after
 * calculate has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace Algorithm
{
    /// <summary>
    /// 一般水准计算的实现类
    /// </summary>
    public class GeneralCalcuCompute : LevelCalculationInDegree
    {
        /// <summary>
        /// Start is row 0 of HeightTable: its Value is the known height the adjusted heights build
        /// on, and its Name labels the first station. End supplies the name given to the last
        /// station and the known height the closure error is measured against. Both are null after
        /// the parameterless constructor, so calculate and the writers need them set first.
        /// </summary>
        public LevelSegment Start;
        public LevelSegment End;
        /// <summary>
        /// Stations in route order. checkStation finds a station's predecessor at
        /// GeneralStations[Number - 2], so each station's Number must equal its list index plus
        /// one; removeStation and addNewStation renumber stations to keep that true.
        /// </summary>
        public List<LevelStation> GeneralStations;
        /// <summary>
        /// Null until calculate builds it, and while it is null checkStation skips segment
        /// grouping. Row 0 is the Start object. Each later row is a segment closed by a station
        /// whose RecordType is 2 or 3, and holds its station count, length, summed height
        /// difference, correction and adjusted height.
        /// </summary>
        public List<LevelSegment> HeightTable;
        /// <summary>
        /// Set by calculate as (observed height sum - End.Value + Start.Value) * 1000 +
        /// PreCorrection. Its negation is the total correction spread over the segments.
        /// </summary>
        public double closureError;
        /// <summary>
        /// Run totals built by calculate: the sum of every station's scaled-down mean height
        /// difference, and the sum of station distances divided by 1000. ClearCalResult zeroes both
        /// before each run.
        /// </summary>
        private double observeAllHeightDiff;
        private double observeAllHorDistance;

        /// <summary>
        /// Limits used by the station checks and the total-distance check. setInitialParas replaces
        /// these initializers at the start of every calculate and widens each by
        /// AngleMath.Tolerance, so a value assigned directly lasts only until the next calculate. A
        /// check method called on its own uses whatever values the fields hold at that moment.
        /// </summary>
        public double MaxTotalDistanceRule = 1600.0;
        public double MaxSightLengthRule = 30.0;
        public double MinSightLengthRule = 4.0;
        public double VisAbsVisRule = 0.5;
        public double VisAbsDiffRule = 1.5;
        public double VisDoubleDiffRule = 0.5;
        /// <summary>
        /// VisMaxReadingRule is compared only on the digital path, as the upper bound for all four
        /// scaled-down readings. VisDoubleDiffRule is the lower reading bound on both paths.
        /// </summary>
        public double VisMaxReadingRule = 2.8;
        public double StadiaMidDiffRule = 3.0;
        public double RedBlackDiffRule = 0.3;
        public double HeightDiffRule = 0.4;
        /// <summary>
        /// Closure limit set by calculateLimitf from the route length and compared with the
        /// absolute closure error.
        /// </summary>
        public double limitvalue = 3.0;
        /// <summary>
        /// Parsed from the text after the full-width colon in the first settings field, and added
        /// to the closure error unchanged.
        /// </summary>
        public double PreCorrection = 0.0;
        /// <summary>
        /// Segment accumulators shared across successive checkStation and checkSingleStation calls:
        /// the scaled-up height sum, the station count and the distance divided by 1000. They grow
        /// with each checked station and reset when a station closes a segment or when
        /// ClearCalResult runs.
        /// </summary>
        private double segmentHeightSum = 0.0;
        private int segmentStationCount = 0;
        private double segmentDistance = 0.0;

        /// <summary>
        /// Route settings kept in static fields, so every instance reads the same values and the
        /// string constructor overwrites them for all instances. outputStrs writes them back in the
        /// same order the constructor reads them.
        /// </summary>
        public static bool IsDoubleSetLevel = false;
        public static bool IsCheckAndAlert = true;
        /// <summary>
        /// Type 1 selects the 1.8 * sqrt(L) closure limit and makes modifyEndPtNumber rename both
        /// Start and End. Type 2 selects 4 * sqrt(L). Any other value leaves calculateLimitf
        /// without a formula and sends calculate down its second report branch.
        /// </summary>
        public static int Type = 1;
        public static bool IsStationNumsAdjust = true;
        /// <summary>
        /// Only the value 2 makes IsDigitalLevel true; every other value is handled as an optical
        /// level.
        /// </summary>
        public static int LevelType = 1;
        /// <summary>
        /// Constants added to the red-minus-black comparisons for optical levels. Which constant
        /// goes with the back sight and which with the fore sight alternates with the station's
        /// parity. Their difference (default 4687 - 4787 = -100) shifts the red height difference.
        /// </summary>
        public static double BackRuleK = 4687.0;
        public static double ForeRuleK = 4787.0;
        public static bool Is1CmRule = false;
        public static int Landforms = 1;
        /// <summary>
        /// Unit code passed to every AngleMath scaling call, so readings, distances and differences
        /// are all converted with the same unit.
        /// </summary>
        public static int ReadingUnit = 1;
        /// <summary>
        /// Number of repeated digital measurements. It is copied into LevelStation and sets how
        /// many repeat columns ConsoleObservationRecord writes.
        /// </summary>
        public static int DigitalRepeatTimes = 1;
        /// <summary>
        /// When true, both check methods skip the sight distance, sight difference and cumulative
        /// difference checks, and the stations keep whatever distance values they already hold.
        /// </summary>
        public static bool isCaluclateMode = false;

        /// <summary>
        /// Number of stations in GeneralStations. The correction step uses it as the divisor for
        /// station-count adjustment.
        /// </summary>
        public int StationCount
        {
            get
            {
                return GeneralStations.Count;
            }
        }

        /// <summary>
        /// Counts HeightTable rows, including the Start row. Because it reads HeightTable, it
        /// throws while HeightTable is still null before calculate.
        /// </summary>
        public int SegmentCount
        {
            get
            {
                return HeightTable.Count;
            }
        }

        /// <summary>
        /// 是否数字水准仪
        /// </summary>
        public static bool IsDigitalLevel
        {
            get
            {
                if (LevelType == 2) return true;
                return false;
            }
        }

        /// <summary>
        /// 主构造函数
        /// </summary>
        public GeneralCalcuCompute()
        {
            GeneralStations = new List<LevelStation>();
            LevelStation.Mode = 1;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputLineStr"></param>
        public GeneralCalcuCompute(string inputLineStr)
        {
            GeneralStations = new List<LevelStation>();
            LevelStation.Mode = 1;
            string[] strArr = inputLineStr.Split('/');
            string[] expersArr = strArr[0].Split('|');
            // TryParse writes 0 into its target when the text does not parse. A malformed numeric
            // field here or below therefore sets the setting to 0 instead of keeping its previous
            // value or default.
            double.TryParse(expersArr[0].Split('：')[1], out PreCorrection);
            Start = new LevelSegment(expersArr[1]);
            End = new LevelSegment(expersArr[2]);
            // Each flag is true only when the field equals exactly the text returned by
            // StringDecoder.DecryptWithKey160 for this argument. Any other text, including the
            // same letters in different case, gives false, because string == compares ordinally.
            IsDoubleSetLevel = expersArr[3] == StringDecoder.DecryptWithKey160("a3J1ZQ==") ? true : false;
            IsCheckAndAlert = expersArr[4] == StringDecoder.DecryptWithKey160("a3J1ZQ==") ? true : false;
            int.TryParse(expersArr[5], out Type);
            IsStationNumsAdjust = expersArr[6] == StringDecoder.DecryptWithKey160("a3J1ZQ==") ? true : false;
            int.TryParse(expersArr[7], out LevelType);
            double.TryParse(expersArr[8], out BackRuleK);
            double.TryParse(expersArr[9], out ForeRuleK);
            Is1CmRule = expersArr[10] == StringDecoder.DecryptWithKey160("a3J1ZQ==") ? true : false;
            int.TryParse(expersArr[11], out Landforms);
            int.TryParse(expersArr[12], out ReadingUnit);
            int.TryParse(expersArr[13], out DigitalRepeatTimes);
            isCaluclateMode = expersArr[14] == StringDecoder.DecryptWithKey160("a3J1ZQ==") ? true : false;
            // Writes straight into AngleMath.RoundingType, so parsing a route changes that value
            // for all code that reads it.
            int.TryParse(expersArr[15], out AngleMath.RoundingType);
            // Copies the settings into LevelStation's static fields before any LevelStation is
            // built below, so the station constructors run with this route's settings already in
            // place.
            LevelStation.IsDigital = IsDigitalLevel;
            LevelStation.DigitalRepeatTimes = DigitalRepeatTimes;
            LevelStation.IsSimplified = IsDoubleSetLevel;
            // Station parts start at index 1. Parts of length 0 or 1, such as the empty piece
            // after a trailing '/', are skipped. The number passed is the part's index, so a
            // skipped part in the middle still uses up a number.
            for (int i = 1; i < strArr.Length; ++i)
            {
                if (strArr[i].Length > 1)
                    GeneralStations.Add(new LevelStation(i, strArr[i]));
            }
        }

        /// <summary>
        /// 是否全部是自由站；
        /// </summary>
        /// <returns></returns>
        public bool AllFreeStation()
        {
            // Returns false at the first station with RecordType 2, and true otherwise, including
            // for an empty list. calculate uses a true result to make every station close its own
            // segment.
            for (int i = 0; i < StationCount; ++i)
            {
                if (GeneralStations[i].RecordType == 2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// These overrides expose the static settings and the station list through the base class
        /// methods, so code holding a LevelCalculationInDegree reads this route's values.
        /// </summary>
        public override bool getIsCheckAndAlert()
        {
            return IsCheckAndAlert;
        }

        public override bool getIsCaluclateMode()
        {
            return isCaluclateMode;
        }

        public override bool getIsDigitalLevel()
        {
            return IsDigitalLevel;
        }

        public override double getPreCorrection()
        {
            return PreCorrection;
        }

        public override List<LevelStation> getStations()
        {
            // Returns the list object itself, so callers that add, remove or change stations
            // through it change what calculate and the writers see.
            return GeneralStations;
        }

        /// <summary>
        /// 检查单个测站，累积检查结果和提示
        /// </summary>
        /// <param name="station"></param>
        /// <param name="observationCumulativeResult"></param>
        /// <param name="observationClues"></param>
        /// <returns></returns>
        public override bool checkStation(LevelStation station, ref string observationCumulativeResult, ref List<string> observationClues)
        {
            #region define variables
            bool observationCheckResult = true;
            string singleClue = "";
            double maxSight = 0;
            double sightSum = 0;
            double firstReading, secondReading, thirdReading, fourthReading, blackHeightDiff;
            string heightDiffPrefix;
            double redHeightDiff, heightDiffDiff;
            #endregion

            // In calculation mode the whole distance block is skipped. StationDistance,
            // SightDifference and CumulativeSightDifference are then not recomputed and keep the
            // values the station already holds.
            if (!isCaluclateMode)
            {
                #region 前后视距及前后视距差、累积差
                if (IsDigitalLevel)
                { // 数字水准仪
                    // Digital levels average the repeated distance measurements. Optical levels
                    // take the stadia interval: the absolute difference of FirstReading and
                    // SecondReading for the back sight, and of ThirdReading and FourthReading for
                    // the fore sight.
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // Optical intervals are scaled up and divided by 10, while digital distances are
                // scaled down. The comparisons below treat both results as being in the unit of
                // MaxSightLengthRule and MinSightLengthRule.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                double sightDifference, accumulatedDiff;

                // Digital levels are checked against both a minimum and a maximum sight length.
                // When the minimum fails, minimumMet keeps the maximum check from adding a second
                // summary item, so the summary shows only the short sight while both clue lines
                // are still added. Example: sights 3.6 and 31.0 against limits 4 and 30 fail both
                // checks, yet the summary reports only 3.6.
                if (IsDigitalLevel)
                {
                    bool minimumMet = true;
                    double minSight = Math.Min(firstSight, secondSight);
                    if (minSight >= MinSightLengthRule)
                    {
                        minimumMet = true;
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(minSight, 1) +
                            Resource1.and_ + AngleMath.FormatRounded(MinSightLengthRule, 1, true) +
                            StringDecoder.DecryptWithKey266("Kjs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        minimumMet = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Kz0=") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                        singleClue = Resource1.second_ + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey266("Ku+8nA==") + AngleMath.FormatRounded(MinSightLengthRule, 1, true) + StringDecoder.DecryptWithKey266("Kjs=");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                    if (maxSight <= MaxSightLengthRule)
                    {
                        if (minimumMet)
                            observationCumulativeResult += StringDecoder.DecryptWithKey266("Kz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1) +
                            Resource1.and_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) +
                            StringDecoder.DecryptWithKey266("Kjs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        if (minimumMet)
                            observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Kz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                        singleClue = Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey266("Kjs=");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                }
                else
                {
                    // Optical levels have no minimum sight check; only the longer of the two
                    // sights is compared with MaxSightLengthRule.
                    if (maxSight <= MaxSightLengthRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey266("Kz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1)
                            + Resource1.and_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey266("Kjs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Kz0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                        singleClue = Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey266("Kjs=");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                }

                // The station length is the sum of both sights; calculate and the segment grouping
                // later divide it by 1000. The sight difference keeps its sign (back minus fore),
                // and only its absolute value is checked. For example, back 25.3 and fore 24.0
                // give +1.3, which fails the optical 0.5 limit.
                station.StationDistance = sightSum;
                sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= VisAbsVisRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("Iz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(Resource1.d_ + AngleMath.FormatRoundedDigits(sightDifference, 1) +
                        Resource1.backrule_ + AngleMath.FormatRounded(VisAbsVisRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Iz0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                    singleClue = Resource1.d_ + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(VisAbsVisRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }

                // The running total adds this station's difference to the stored total of the
                // station at index Number - 2, its predecessor. Example: differences +0.4, -0.3
                // and +0.6 give totals 0.4, 0.1 and 0.7. If the predecessor was not checked in
                // this run, or calculation mode skipped its distance block, the value already
                // stored on it is used.
                if (station.Number == 1)
                    station.CumulativeSightDifference = sightDifference;
                else
                    station.CumulativeSightDifference = sightDifference + GeneralStations[station.Number - 2].CumulativeSightDifference;
                accumulatedDiff = station.CumulativeSightDifference;

                if (Math.Abs(accumulatedDiff) <= VisAbsDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("pYiRZD0=") + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(Resource1.pl_ + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) +
                        Resource1.backrule_ + AngleMath.FormatRounded(VisAbsDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("pYiRZD0=") + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                    singleClue = Resource1.pl_ + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(VisAbsDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }
                #endregion
            }

            #region 读数检查
            fourthReading = 0;
            // Digital levels require all four scaled-down readings to lie between
            // VisDoubleDiffRule and VisMaxReadingRule. On failure the minimum is reported if it is
            // too low, otherwise the maximum, so when both bounds fail only the low reading
            // appears. Example: readings 0.60, 1.20, 1.40 and 2.90 against 0.65 and 2.8 report
            // 0.60.
            if (IsDigitalLevel)
            {
                firstReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackBlackReading);
                secondReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackRedReading);
                thirdReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeBlackReading);
                fourthReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeRedReading);
                double minReading = AngleMath.MinimumOfValues(new double[] { firstReading, secondReading, thirdReading, fourthReading });
                double maxReading = AngleMath.MaximumOfValues(new double[] { firstReading, secondReading, thirdReading, fourthReading });
                if (minReading >= VisDoubleDiffRule && maxReading <= VisMaxReadingRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("Lz0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(VisDoubleDiffRule, 2, false) + StringDecoder.DecryptWithKey266("Kjs="));
                    observationClues.Add(StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(VisMaxReadingRule, 2, false) + StringDecoder.DecryptWithKey266("Kjs="));
                }
                else
                {
                    observationCheckResult = false;
                    if (minReading < VisDoubleDiffRule)
                    {
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Lz0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                        singleClue = StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("Ku+8nA==") + AngleMath.FormatRounded(VisDoubleDiffRule, 2, false) + StringDecoder.DecryptWithKey266("Kjs=");
                    }
                    else
                    {
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Lz0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                        singleClue = StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(VisMaxReadingRule, 2, false) + StringDecoder.DecryptWithKey266("Kjs=");
                    }
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }
            }
            else
            {
                // Optical levels check only a lower bound, on FirstReading and ThirdReading, one
                // stadia reading from each sight. No upper reading limit applies.
                firstReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.FirstReading);
                secondReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ThirdReading);
                double minReading = AngleMath.MinimumOfValues(new double[] { firstReading, secondReading });
                if (minReading >= VisDoubleDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("Lz0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(VisDoubleDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("Lz0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("Kjs="));
                    singleClue = StringDecoder.DecryptWithKey266("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey266("Ku+8ng==") + AngleMath.FormatRounded(VisDoubleDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Kjs=");
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }
            }
            #endregion

            #region 视距丝与中丝之差
            // For optical levels, the mean of a sight's two stadia readings is compared with its
            // middle (black) reading, and the result is scaled up. Example: stadia readings 1.512
            // and 1.208 average 1.360; with a middle reading of 1.358 the unscaled difference is
            // 0.002. The limit is 1.5 or 3 depending on Is1CmRule.
            if (!IsDigitalLevel)
            {
                double backMidDiff = AngleMath.ScaleUpByDigits(ReadingUnit, (station.SecondReading + station.FirstReading) / 2.0 - station.BackBlackReading);
                if (Math.Abs(backMidDiff) <= StadiaMidDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                    observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                    singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }
                double foreMidDiff = AngleMath.ScaleUpByDigits(ReadingUnit, (station.FourthReading + station.ThirdReading) / 2.0 - station.ForeBlackReading);
                if (Math.Abs(foreMidDiff) <= StadiaMidDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                    observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                    singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                    observationClues.Add(ValueMath.WrapString(singleClue));
                }
            }
            #endregion

            #region 红黑面读数差
            // The whole red/black block is skipped when IsDoubleSetLevel is true, and
            // BackRedBlackDifference and ForeRedBlackDifference are then left as they were.
            // Digital levels compare the two readings directly, with no constant added.
            if (!IsDoubleSetLevel)
            {
                if (IsDigitalLevel)
                {
                    double backRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    station.BackRedBlackDifference = backRedBlackDiff;
                    if (Math.Abs(backRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                        singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                    double foreRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    station.ForeRedBlackDifference = foreRedBlackDiff;
                    if (Math.Abs(foreRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                        singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                }
                else
                {
                    // For optical levels the black-minus-red difference is offset by a staff
                    // constant that alternates with station parity. Odd stations add BackRuleK on
                    // the back sight and ForeRuleK on the fore sight; even stations swap them.
                    // Example: on station 1 a scaled back difference of -4687.2 plus 4687 gives
                    // -0.2, inside the 0.3 limit.
                    double backRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    if (AngleMath.IsEvenNumber(station.Number)) backRedBlackDiff += ForeRuleK; else backRedBlackDiff += BackRuleK;
                    station.BackRedBlackDifference = backRedBlackDiff;
                    if (Math.Abs(backRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey266("DCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                        singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey266("DCArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                    double foreRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    if (AngleMath.IsEvenNumber(station.Number)) foreRedBlackDiff += BackRuleK; else foreRedBlackDiff += ForeRuleK;
                    station.ForeRedBlackDifference = foreRedBlackDiff;
                    if (Math.Abs(foreRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey266("DCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                        singleClue = StringDecoder.DecryptWithKey266("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey266("DCvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                        observationClues.Add(ValueMath.WrapString(singleClue));
                    }
                }
            }
            #endregion

            #region 高差之差
            // The black and red height differences are stored in raw reading units, and scaled-up
            // copies are compared. For optical levels the red one is shifted by (-1)^Number *
            // (BackRuleK - ForeRuleK); with the defaults that adds 100 on odd stations and
            // subtracts 100 on even ones. Example: station 3 with black 312.4 and red 212.1 gives
            // red 312.1 and a difference of 0.3, inside the 0.4 limit.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            blackHeightDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            heightDiffPrefix = StringDecoder.DecryptWithKey266("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            redHeightDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel)
            {
                redHeightDiff += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                heightDiffPrefix = StringDecoder.DecryptWithKey266("");
            }
            heightDiffDiff = blackHeightDiff - redHeightDiff;
            station.HeightDeviation = heightDiffDiff;
            if (Math.Abs(heightDiffDiff) <= HeightDiffRule)
            {
                observationCumulativeResult += StringDecoder.DecryptWithKey266("iZRoPQ==") + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey266("Km07");
                observationClues.Add(heightDiffPrefix + StringDecoder.DecryptWithKey266("iZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey266("Km3iiaQ=") + AngleMath.FormatRounded(HeightDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07"));
            }
            else
            {
                observationCheckResult = false;
                observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey266("iZRoPQ==") + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey266("Km07"));
                singleClue = heightDiffPrefix + StringDecoder.DecryptWithKey266("iZRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey266("") + AngleMath.FormatRounded(HeightDiffRule, 1, false) + StringDecoder.DecryptWithKey266("Km07");
                observationClues.Add(ValueMath.WrapString(singleClue));
            }
            // The mean height difference is kept in raw reading units. For optical levels the
            // constant shift is scaled down with ScaleDownByDigits before averaging, so the red
            // difference is corrected the same way as in the check above. Digital levels use a
            // plain average.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            #endregion

            // Label is the point the station starts from: the start point for station 1, and
            // otherwise the predecessor's Name, found again through Number - 2.
            if (station.Number == 1)
            {
                station.Label = Start.Name;
            }
            else
            {
                station.Label = GeneralStations[station.Number - 2].Name;
            }
            // Segment grouping runs only once calculate has created HeightTable. Each station adds
            // its scaled-up mean height difference, a count of one and its length / 1000. A
            // station with RecordType 2 or 3 closes the segment under its own Name and resets the
            // accumulators. Example: mean differences 120.4 and -35.1 on stations of types 1 then
            // 2 yield one segment of 2 stations with sum 85.3.
            if (HeightTable != null)
            {
                segmentHeightSum += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistance, segmentHeightSum);
                    HeightTable.Add(segment);
                    segmentHeightSum = 0;
                    segmentStationCount = 0;
                    segmentDistance = 0;
                }
            }
            return observationCheckResult;
        }

        /// <summary>
        /// 根据路线长度计算闭合差限差
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string calculateLimitf(double value)
        {
            string clueValue = "";
            if (Type == 1)
            {
                if (value < 0.1)
                    value = 0.1;
                clueValue = StringDecoder.DecryptWithKey376("MbExLjjiiJpM");
                limitvalue = 1.8 * Math.Sqrt(value);
            }
            else if (Type == 2)
            {
                clueValue = StringDecoder.DecryptWithKey376("MbE04oiaTA==");
                limitvalue = 4.0 * Math.Sqrt(value);
            }
            limitvalue += AngleMath.Tolerance;
            return clueValue;
        }

        /// <summary>
        /// 检查全部测站，计算闭合差、限差并分配改正数
        /// </summary>
        /// <param name="expectedResult_Fore"></param>
        /// <param name="isPrintProcess"></param>
        public override void calculate(ref List<string> expectedResult_Fore, bool isPrintProcess = false)
        {
            // setInitialParas must run before the checks so they use the current settings.
            // ClearCalResult zeroes the totals and segment accumulators left by any earlier run.
            setInitialParas();
            ClearCalResult();
            string strFormula, strDistance;
            // When no station is marked with RecordType 2, every station is made type 2, so each
            // station forms its own segment.
            if (AllFreeStation() == true)
            {
                for (int i = 0; i < this.StationCount; i++)
                {
                    this.GeneralStations[i].RecordType = 2;
                }
            }
            // The last station always closes the final segment and takes End's name. This needs at
            // least one station; with an empty list the index -1 throws
            // ArgumentOutOfRangeException. Because the last station always closes a segment, the
            // station counts and lengths of all segments add up to StationCount and to the total
            // distance.
            this.GeneralStations[StationCount - 1].RecordType = 3;
            this.GeneralStations[StationCount - 1].Name = End.Name;

            // A fresh table is built on each run, with the Start object itself as row 0, so its
            // Value is the base for the adjusted heights.
            HeightTable = new List<LevelSegment>();
            HeightTable.Add(Start);

            // With isPrintProcess the clue lines are kept in each station's Remarks; otherwise
            // they go into a local list that is dropped. The per-station summary string and the
            // boolean results are not used in this loop.
            for (int i = 0; i < this.StationCount; ++i)
            {
                string keyOutStr = "";
                if (isPrintProcess)
                {
                    GeneralStations[i].Remarks = new List<string>();
                    this.checkStation(GeneralStations[i], ref keyOutStr, ref GeneralStations[i].Remarks);
                }
                else
                {
                    List<string> observationClues = new List<string>();
                    this.checkStation(GeneralStations[i], ref keyOutStr, ref observationClues);
                }
                // The totals are taken after checkStation, so they use the mean height difference
                // and distance it has just set.
                observeAllHeightDiff += AngleMath.ScaleDownByUnit(ReadingUnit, GeneralStations[i].MeanHeightDifference);
                observeAllHorDistance += GeneralStations[i].StationDistance / 1000.0;
            }

            // The limit is computed from the summed station distances divided by 1000, the same
            // scale used for segment lengths.
            strFormula = calculateLimitf(observeAllHorDistance);

            // Closure error = (observed height sum - End.Value + Start.Value) * 1000 +
            // PreCorrection. Example: an observed sum of 1.2375, Start 100.0000, End 101.2330 and
            // no pre-correction give (1.2375 - 1.2330) * 1000 = 4.5. For a route length of 0.64
            // that exceeds the 1.44 limit, so the line is reported wrapped.
            closureError = (observeAllHeightDiff - End.Value + Start.Value) * 1000 + PreCorrection;

            //计算闭合限差
            if (Type == 1)
            {
                expectedResult_Fore.Add(Resource1._formula_);
                // The method line follows IsStationNumsAdjust, the same flag that chooses how the
                // corrections are spread below.
                if (IsStationNumsAdjust == true)
                    expectedResult_Fore.Add(Resource1._FMLone_);
                else
                    expectedResult_Fore.Add(Resource1._FMLtwo_);
                string resultListf = Resource1._fallgapU_ + AngleMath.FormatRounded(closureError, 1, true) + StringDecoder.DecryptWithKey465("qG0=");
                if (Math.Abs(closureError) <= limitvalue)
                {
                    resultListf += Resource1._line_ + LevelStation.Delimiter + StringDecoder.DecryptWithKey465("+A==") + strFormula + StringDecoder.DecryptWithKey465("+MKx") + AngleMath.FormatRounded(limitvalue, 1, false) + StringDecoder.DecryptWithKey465("qG0=");
                }
                else {
                    resultListf += StringDecoder.DecryptWithKey465("KryeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey465("+A==") + strFormula + StringDecoder.DecryptWithKey465("+MKx") + AngleMath.FormatRounded(limitvalue, 1, false) + StringDecoder.DecryptWithKey465("qG0=");
                    resultListf = ValueMath.WrapString(resultListf);
                }
                expectedResult_Fore.Add(resultListf);
            }
            else
            {
                expectedResult_Fore.Add(Resource1._formula_Sk_);
                if (IsStationNumsAdjust == true)
                    expectedResult_Fore.Add(Resource1._FMLone_Sk_);
                else
                    expectedResult_Fore.Add(Resource1._FMLtwo_Sk_);
                
                string resultListf = StringDecoder.DecryptWithKey465("LJet5ZCI5beuZj0=") + AngleMath.FormatRounded(closureError, 1, true) + StringDecoder.DecryptWithKey465("qG0=");
                if (Math.Abs(closureError) <= limitvalue)
                {
                    resultListf += Resource1._line_ + LevelStation.Delimiter + StringDecoder.DecryptWithKey465("+A==") + strFormula + StringDecoder.DecryptWithKey465("+MKx") + AngleMath.FormatRounded(limitvalue, 1, false) + StringDecoder.DecryptWithKey465("qG0=");
                }
                else
                {
                    resultListf += StringDecoder.DecryptWithKey465("KryeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey465("+A==") + strFormula + StringDecoder.DecryptWithKey465("+MKx") + AngleMath.FormatRounded(limitvalue, 1, false) + StringDecoder.DecryptWithKey465("qG0=");
                    resultListf = ValueMath.WrapString(resultListf);
                }
                expectedResult_Fore.Add(resultListf);
            }

            // 输出距离总和
            strDistance = Resource1.false_gap_ + AngleMath.FormatRounded(observeAllHorDistance, 2, false) + StringDecoder.DecryptWithKey465("rm0=");
            // The total route distance is reported to 2 decimals and checked against
            // MaxTotalDistanceRule, which is 1600 or 2000 plus tolerance depending on Landforms.
            // An over-limit line is wrapped but changes no computed value.
            if (observeAllHorDistance <= MaxTotalDistanceRule)
            {
                strDistance += Resource1.less_ + AngleMath.FormatRounded(MaxTotalDistanceRule, 1, true) + StringDecoder.DecryptWithKey465("rm0=");
            }
            else
            {
                strDistance += StringDecoder.DecryptWithKey465("KryeW0xdPQ==") + AngleMath.FormatRounded(MaxTotalDistanceRule, 1, true) + StringDecoder.DecryptWithKey465("rm0=");
                strDistance = ValueMath.WrapString(strDistance);
            }
            expectedResult_Fore.Add(strDistance);

            // Corrections start at row 1, since row 0 is the start point. Each segment gets
            // -closureError in proportion to its station count or its length, depending on
            // IsStationNumsAdjust, so the corrections add up to -closureError. Example: a closure
            // error of 6 over 12 stations in segments of 4, 2 and 6 stations gives -2, -1 and -3.
            for (int i = 1; i < HeightTable.Count; ++i)
            {
                if (IsStationNumsAdjust == true)
                {
                    HeightTable[i].Correction = -closureError * HeightTable[i].Count / StationCount;
                }
                else
                {
                    // Distance mode divides by observeAllHorDistance. These are doubles, so a zero
                    // total gives NaN or infinity rather than an exception.
                    HeightTable[i].Correction = -closureError * HeightTable[i].Length / observeAllHorDistance;
                }
                HeightTable[i].CorrectedHeightDifference = HeightTable[i].HeightDifference + HeightTable[i].Correction;
                // Heights chain from the previous row: the corrected difference is divided by 1000
                // and added to the prior Value. Row 1 therefore builds on Start.Value and each
                // later row on the row before it. Example: Start 100.000 and a corrected
                // difference of 1234.5 give 101.2345.
                HeightTable[i].Value = HeightTable[i - 1].Value + HeightTable[i].CorrectedHeightDifference / 1000.0;
            }
        }

        /// <summary>
        /// 设置常用的参考限差
        /// </summary>
        public override void setInitialParas()
        {
            if (Type == 1)
            {
                MaxTotalDistanceRule = 1600;
            }
            // MaxTotalDistanceRule ends up 2000 when Landforms is 2 and 1600 otherwise, whatever
            // Type is.
            if (Landforms == 2)
            {
                MaxTotalDistanceRule = 2000;
            }
            else
            {
                MaxTotalDistanceRule = 1600;
            }
            // Digital levels get wider sight-difference limits (1.0 per station, 3.0 cumulative)
            // and a higher minimum reading (0.65) than optical ones (0.5, 1.5 and 0.5).
            if (IsDigitalLevel)
            {
                MinSightLengthRule = 4;
                VisDoubleDiffRule = 0.65;
                VisAbsVisRule = 1.0;
                VisAbsDiffRule = 3.0;
            }
            else
            {
                MinSightLengthRule = 4;
                VisDoubleDiffRule = 0.5;
                VisAbsVisRule = 0.5;
                VisAbsDiffRule = 1.5;
            }
            if (Is1CmRule == false)
            {
                StadiaMidDiffRule = 1.5;
            }
            else
            {
                StadiaMidDiffRule = 3;
            }
            MaxSightLengthRule = 30;
            RedBlackDiffRule = 0.3;
            HeightDiffRule = 0.4;
            VisMaxReadingRule = 2.8;
            MaxTotalDistanceRule += AngleMath.Tolerance;
            MaxSightLengthRule += AngleMath.Tolerance;
            MinSightLengthRule -= AngleMath.Tolerance;
            VisAbsVisRule += AngleMath.Tolerance;
            VisAbsDiffRule += AngleMath.Tolerance;
            VisDoubleDiffRule -= AngleMath.Tolerance;
            VisMaxReadingRule += AngleMath.Tolerance;
            StadiaMidDiffRule += AngleMath.Tolerance;
            RedBlackDiffRule += AngleMath.Tolerance;
            HeightDiffRule += AngleMath.Tolerance;
        }

        /// <summary>
        /// Zeroes the closure error, run totals and segment accumulators, so a repeated calculate
        /// does not add onto a previous run. HeightTable itself is replaced by calculate, not here.
        /// </summary>
        private void ClearCalResult()
        {
            closureError = 0;
            observeAllHeightDiff = 0;
            observeAllHorDistance = 0;
            segmentHeightSum = 0;
            segmentStationCount = 0;
            segmentDistance = 0;
        }

        /// <summary>
        /// 检查单个测站，累积视距差由此前各站重新计算
        /// </summary>
        /// <param name="station"></param>
        /// <param name="observationCumulativeResult"></param>
        /// <param name="observationClues"></param>
        /// <returns></returns>
        public override bool checkSingleStation(LevelStation station, ref string observationCumulativeResult, ref List<string> observationClues)
        {
            bool observationCheckResult = true;
            string observationClueStr = "";
            double maxSight = 0;
            double sightSum = 0;
            double firstReading, secondReading, thirdReading, fourthReading, blackHeightDiff;
            string heightDiffPrefix;
            double redHeightDiff, heightDiffDiff;
            // Calculation mode skips this whole distance block, as in checkStation.
            if (!isCaluclateMode)
            {
                #region 计算或直接获取当前测站的前后视距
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
                #endregion

                #region 前后视距差和限差比较
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10.0;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10.0;
                if (IsDigitalLevel)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                double sightDifference, accumulatedDiff;
                // As in checkStation, a failed minimum keeps the maximum check out of the summary,
                // while both clue lines are still added.
                if (IsDigitalLevel)
                {
                    bool minimumMet = true;
                    double minSight = Math.Min(firstSight, secondSight);
                    if (minSight >= MinSightLengthRule)
                    {
                        minimumMet = true;
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(minSight, 1)
                            + Resource1.and_ + AngleMath.FormatRounded(MinSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        minimumMet = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Uj0=") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                        observationClueStr = Resource1.second_ + AngleMath.FormatRoundedDigits(minSight, 1) + Resource1.out_of_ + AngleMath.FormatRounded(MinSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs=");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                    if (maxSight <= MaxSightLengthRule)
                    {
                        if (minimumMet)
                            observationCumulativeResult += StringDecoder.DecryptWithKey154("Uj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1)
                            + Resource1.and_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        if (minimumMet)
                            observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Uj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                        observationClueStr = Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1) + Resource1.out_of_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs=");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                }
                else
                {
                    if (maxSight <= MaxSightLengthRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey154("Uj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                        observationClues.Add(Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1)
                            + Resource1.and_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs="));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Uj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                        observationClueStr = Resource1.second_ + AngleMath.FormatRoundedDigits(maxSight, 1) + Resource1.out_of_ + AngleMath.FormatRounded(MaxSightLengthRule, 1, true) + StringDecoder.DecryptWithKey154("Uzs=");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                }

                station.StationDistance = sightSum;
                sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (Math.Abs(sightDifference) <= VisAbsVisRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("Wj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(Resource1.d_ + AngleMath.FormatRoundedDigits(sightDifference, 1)
                        + Resource1.backrule_ + AngleMath.FormatRounded(VisAbsVisRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Wj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                    observationClueStr = Resource1.d_ + AngleMath.FormatRoundedDigits(sightDifference, 1) + Resource1.out_of_ + AngleMath.FormatRounded(VisAbsVisRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }

                // The total starts from this station's difference and adds the back-minus-fore
                // difference of each station at indexes 0 through Number - 2. Example: for station
                // 3 with earlier differences +0.4 and -0.3 and its own +0.6, the total is 0.7.
                station.CumulativeSightDifference = sightDifference;
                for (int index = 0; index <= station.Number - 2; index++)
                {
                    // Each earlier station's distances are recomputed the same way as above and
                    // written back onto that station, so this call also refreshes their
                    // BackDistance and ForeDistance. The work grows with the station's position in
                    // the route.
                    LevelStation previous = GeneralStations[index];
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
                    double previousBack = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10.0;
                    double previousFore = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10.0;
                    if (IsDigitalLevel)
                    {
                        previousBack = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousFore = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }
                    double previousDiff = previousBack - previousFore;
                    station.CumulativeSightDifference += previousDiff;
                }
                accumulatedDiff = station.CumulativeSightDifference;
                if (Math.Abs(accumulatedDiff) <= VisAbsDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("3IiRZD0=") + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(Resource1.pl_ + AngleMath.FormatRoundedDigits(accumulatedDiff, 1)
                        + Resource1.backrule_ + AngleMath.FormatRounded(VisAbsDiffRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("3IiRZD0=") + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                    observationClueStr = Resource1.pl_ + AngleMath.FormatRoundedDigits(accumulatedDiff, 1) + Resource1.out_of_ + AngleMath.FormatRounded(VisAbsDiffRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }
                #endregion
            }

            #region 读数检查
            // The reading limits follow the same rules as in checkStation. Digital levels check
            // all four readings against both bounds; optical levels check only the first and third
            // readings against the lower bound.
            fourthReading = 0;
            if (IsDigitalLevel)
            {
                firstReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackBlackReading);
                secondReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackRedReading);
                thirdReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeBlackReading);
                fourthReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeRedReading);
                double minReading = AngleMath.MinimumOfValues(new double[] { firstReading, secondReading, thirdReading, fourthReading });
                double maxReading = AngleMath.MaximumOfValues(new double[] { firstReading, secondReading, thirdReading, fourthReading });
                if (minReading >= VisDoubleDiffRule && maxReading <= VisMaxReadingRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("Vj0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisDoubleDiffRule, 2, false) + StringDecoder.DecryptWithKey154("Uzs="));
                    observationClues.Add(StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisMaxReadingRule, 2, false) + StringDecoder.DecryptWithKey154("Uzs="));
                }
                else
                {
                    observationCheckResult = false;
                    if (minReading < VisDoubleDiffRule)
                    {
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Vj0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisDoubleDiffRule, 2, false) + StringDecoder.DecryptWithKey154("Uzs=");
                    }
                    else
                    {
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Vj0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisMaxReadingRule, 2, false) + StringDecoder.DecryptWithKey154("Uzs=");
                    }
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }
            }
            else
            {
                firstReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.FirstReading);
                secondReading = AngleMath.ScaleDownByUnit(ReadingUnit, station.ThirdReading);
                double minReading = AngleMath.MinimumOfValues(new double[] { firstReading, secondReading });
                if (minReading >= VisDoubleDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("Vj0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisDoubleDiffRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs="));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("Vj0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("Uzs="));
                    observationClueStr = StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(VisDoubleDiffRule, 1, false) + StringDecoder.DecryptWithKey154("Uzs=");
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }
            }
            #endregion

            #region 视距丝与中丝之差
            // Stadia-versus-middle check for optical levels, computed as in checkStation.
            if (!IsDigitalLevel)
            {
                double backMidDiff = AngleMath.ScaleUpByDigits(ReadingUnit, (station.SecondReading + station.FirstReading) / 2.0 - station.BackBlackReading);
                if (Math.Abs(backMidDiff) <= StadiaMidDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                    observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                    observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backMidDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }
                double foreMidDiff = AngleMath.ScaleUpByDigits(ReadingUnit, (station.FourthReading + station.ThirdReading) / 2.0 - station.ForeBlackReading);
                if (Math.Abs(foreMidDiff) <= StadiaMidDiffRule)
                {
                    observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                    observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                }
                else
                {
                    observationCheckResult = false;
                    observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                    observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreMidDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(StadiaMidDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                    observationClues.Add(ValueMath.WrapString(observationClueStr));
                }
            }
            #endregion

            #region 红黑面读数差
            // Red/black differences are skipped when IsDoubleSetLevel is true. Optical levels add
            // BackRuleK or ForeRuleK by station parity, and digital levels compare the readings
            // directly.
            if (!IsDoubleSetLevel)
            {
                if (IsDigitalLevel)
                {
                    double backRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    station.BackRedBlackDifference = backRedBlackDiff;
                    if (Math.Abs(backRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                    double foreRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    station.ForeRedBlackDifference = foreRedBlackDiff;
                    if (Math.Abs(foreRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                }
                else
                {
                    double backRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    if (AngleMath.IsEvenNumber(station.Number)) backRedBlackDiff += ForeRuleK; else backRedBlackDiff += BackRuleK;
                    station.BackRedBlackDifference = backRedBlackDiff;
                    if (Math.Abs(backRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRoundedDigits(backRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                    double foreRedBlackDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    if (AngleMath.IsEvenNumber(station.Number)) foreRedBlackDiff += BackRuleK; else foreRedBlackDiff += ForeRuleK;
                    station.ForeRedBlackDifference = foreRedBlackDiff;
                    if (Math.Abs(foreRedBlackDiff) <= RedBlackDiffRule)
                    {
                        observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey154("dSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
                    }
                    else
                    {
                        observationCheckResult = false;
                        observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                        observationClueStr = StringDecoder.DecryptWithKey154("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey154("dSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(RedBlackDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                        observationClues.Add(ValueMath.WrapString(observationClueStr));
                    }
                }
            }
            #endregion

            #region 高差之差
            // The height differences and their mean are derived as in checkStation, including the
            // (-1)^Number constant shift for optical levels.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            blackHeightDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            heightDiffPrefix = StringDecoder.DecryptWithKey154("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            redHeightDiff = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel)
            {
                redHeightDiff += Math.Pow(-1.0, station.Number) * (BackRuleK - ForeRuleK);
                heightDiffPrefix = StringDecoder.DecryptWithKey154("");
            }
            heightDiffDiff = blackHeightDiff - redHeightDiff;
            station.HeightDeviation = heightDiffDiff;
            if (Math.Abs(heightDiffDiff) <= HeightDiffRule)
            {
                observationCumulativeResult += StringDecoder.DecryptWithKey154("8JRoPQ==") + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey154("U207");
                observationClues.Add(heightDiffPrefix + StringDecoder.DecryptWithKey154("8JRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey154("U23iiaQ=") + AngleMath.FormatRounded(HeightDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207"));
            }
            else
            {
                observationCheckResult = false;
                observationCumulativeResult += ValueMath.WrapString(StringDecoder.DecryptWithKey154("8JRoPQ==") + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey154("U207"));
                observationClueStr = heightDiffPrefix + StringDecoder.DecryptWithKey154("8JRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDiffDiff, 1) + StringDecoder.DecryptWithKey154("") + AngleMath.FormatRounded(HeightDiffRule, 1, false) + StringDecoder.DecryptWithKey154("U207");
                observationClues.Add(ValueMath.WrapString(observationClueStr));
            }
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2.0;
            if (!IsDigitalLevel)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + Math.Pow(-1.0, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2.0;
            }
            #endregion

            if (station.Number == 1)
            {
                station.Label = Start.Name;
            }
            else
            {
                station.Label = GeneralStations[station.Number - 2].Name;
            }
            // If HeightTable exists, this call also adds to the segment accumulators and can
            // append a segment row. Calling it after calculate therefore changes the running
            // segment totals that the next closing station will use.
            if (HeightTable != null)
            {
                segmentHeightSum += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistance += station.StationDistance / 1000.0;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistance, segmentHeightSum);
                    HeightTable.Add(segment);
                    segmentHeightSum = 0;
                    segmentStationCount = 0;
                    segmentDistance = 0;
                }
            }
            return observationCheckResult;
        }

        /// <summary>
        /// 输出高程表
        /// </summary>
        /// <returns></returns>
        public override string[] ConsoleHeightTable()
        {
            string[] heightStrs = new string[SegmentCount];
            heightStrs[0] = HeightTable[0].Name + StringDecoder.DecryptWithKey321("9Ts=") + Start.Value.ToString();
            for (int i = 1; i < SegmentCount; ++i)
            {
                heightStrs[i] = HeightTable[i].Name + StringDecoder.DecryptWithKey321("9Q==");
                heightStrs[i] += AngleMath.FormatRounded(HeightTable[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey321("9Q==");
                if (i == SegmentCount - 1)
                    heightStrs[i] += End.Value.ToString();
                else
                    heightStrs[i] += AngleMath.FormatRounded(HeightTable[i].Value, 3, false);
            }
            return heightStrs;
        }

        /// <summary>
        /// 输出平差计算表
        /// </summary>
        /// <returns></returns>
        public override string[] ConsoleDetailedAdjustmentTable()
        {
            double correctedSum = 0;
            string[] tableStrs = new string[SegmentCount + 1];
            // Row 0 holds only the start name and Start.Value, with no segment columns.
            tableStrs[0] = HeightTable[0].Name + StringDecoder.DecryptWithKey434("") + Start.Value.ToString();
            for (int i = 1; i < SegmentCount; ++i)
            {
                tableStrs[i] = HeightTable[i].Name + StringDecoder.DecryptWithKey434("9g==");
                tableStrs[i] += HeightTable[i].Count.ToString() + StringDecoder.DecryptWithKey434("9g==");
                tableStrs[i] += AngleMath.FormatRounded(HeightTable[i].Length, 3, false) + StringDecoder.DecryptWithKey434("9g==");
                tableStrs[i] += AngleMath.FormatRounded(HeightTable[i].HeightDifference, 1, false) + StringDecoder.DecryptWithKey434("9g==");
                tableStrs[i] += AngleMath.FormatRounded(HeightTable[i].Correction, 2, false) + StringDecoder.DecryptWithKey434("9g==");
                tableStrs[i] += AngleMath.FormatRounded(HeightTable[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey434("9g==");
                if (i == SegmentCount - 1)
                    tableStrs[i] += End.Value.ToString();
                else
                    tableStrs[i] += AngleMath.FormatRounded(HeightTable[i].Value, 3, false);
                // correctedSum includes every segment row, even the last one, whose height column
                // shows End.Value.
                correctedSum += HeightTable[i].CorrectedHeightDifference;
            }
            // The summary row lists the station count, the total distance, the observed height sum
            // times 1000, -closureError and the corrected sum.
            tableStrs[SegmentCount] = StringDecoder.DecryptWithKey434("L4iROw==") + StationCount.ToString() + StringDecoder.DecryptWithKey434("9g==")
                + AngleMath.FormatRounded(observeAllHorDistance, 2, false) + StringDecoder.DecryptWithKey434("9g==")
                + AngleMath.FormatRounded(observeAllHeightDiff * 1000.0, 2, false) + StringDecoder.DecryptWithKey434("9g==")
                + AngleMath.FormatRounded(-closureError, 1, false) + StringDecoder.DecryptWithKey434("9g==")
                + AngleMath.FormatRounded(correctedSum, 1, true) + StringDecoder.DecryptWithKey434("9g==");
            return tableStrs;
        }

        /// <summary>
        /// 删除测站
        /// </summary>
        /// <param name="number"></param>
        public override void removeStation(int number)
        {
            GeneralStations.RemoveAt(number - 1);
            for (int i = number - 1; i < StationCount; ++i)
            {
                GeneralStations[i].Number--;
            }
        }

        /// <summary>
        /// 修改终点点号
        /// </summary>
        /// <param name="num"></param>
        public override void modifyEndPtNumber(string num)
        {
            if (Type == 1)
            {
                Start.Name = num;
                End.Name = num;
            }
            else
            {
                End.Name = num;
            }
        }

        /// <summary>
        /// 输出观测记录
        /// </summary>
        /// <returns></returns>
        public override string[] ConsoleObservationRecord()
        {
            var consoleStrs = new string[GeneralStations.Count + 1];
            if (IsDigitalLevel)
            {
                if (DigitalRepeatTimes > 1)
                    consoleStrs[0] = Resource1._cs_obrecodnum;
                else consoleStrs[0] = StringDecoder.DecryptWithKey5("/TEpfA==");

                for (int i = 1; i < DigitalRepeatTimes; ++i)
                {
                    consoleStrs[0] += StringDecoder.DecryptWithKey5("/TEt") + (i + 1).ToString() + StringDecoder.DecryptWithKey5("/Hw=");
                }
                if (DigitalRepeatTimes > 1)
                    consoleStrs[0] += Resource1._cs_obrecodnumssend;
                else consoleStrs[0] += StringDecoder.DecryptWithKey5("/TEpfA==");

                for (int i = 1; i < DigitalRepeatTimes; ++i)
                {
                    consoleStrs[0] += StringDecoder.DecryptWithKey5("/TIt") + (i + 1).ToString() + StringDecoder.DecryptWithKey5("/Hw=");
                }
                consoleStrs[0] += Resource1._cs_seqnum;
            }
            else
            {
                consoleStrs[0] = Resource1._cs_seqnum;
            }
            for (int i = 0; i < StationCount; ++i)
            {
                consoleStrs[i + 1] = GeneralStations[i].SerializeDetailed();
            }
            return consoleStrs;
        }

        /// <summary>
        /// 获取测站的显示文本
        /// </summary>
        /// <param name="index"></param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public override string getStationStr(int index, out float fontSize)
        {
            string stationStr = StringDecoder.DecryptWithKey72("nXNpemU9MTU+") + GeneralStations[index - 1].ToString() + StringDecoder.DecryptWithKey72("nS9zaXplPgo=");
            string fromName = "";
            string toName = "";
            if (index == 1)
            {
                fromName = Start.Name;
                toName = GeneralStations[index - 1].Name;
            }
            else if (index == StationCount)
            {
                fromName = GeneralStations[index - 2].Name;
                toName = End.Name;
            }
            else
            {
                fromName = GeneralStations[index - 2].Name;
                toName = GeneralStations[index - 1].Name;
            }
            // The font size depends on the combined name length: BM1 and TP2 (6 characters) keep
            // 1.5, BM12 and TP23 (8) get 1. Names longer than 10 characters in total also get 1,
            // with a different separator.
            if (fromName.Length + toName.Length <= 6)
            {
                stationStr += fromName + StringDecoder.DecryptWithKey72("Q4aS") + toName;
                fontSize = 1.5f;
            }
            else if (fromName.Length + toName.Length <= 10)
            {
                stationStr += fromName + StringDecoder.DecryptWithKey72("") + toName;
                fontSize = 1f;
            }
            else
            {
                stationStr += fromName + StringDecoder.DecryptWithKey72("q+KGkgo=") + toName;
                fontSize = 1f;
            }
            return stationStr;
        }

        /// <summary>
        /// 在终点前插入新测站
        /// </summary>
        /// <param name="station"></param>
        /// <param name="nextStation"></param>
        public override void addNewStation(LevelStation station, LevelStation nextStation = null)
        {
            GeneralStations.Insert(StationCount - 1, station);
            station.Number = StationCount - 1;
            GeneralStations[StationCount - 1].Number = StationCount;
        }

        /// <summary>
        /// 输出路线参数和全部测站记录
        /// </summary>
        /// <returns></returns>
        public override string outputStrs()
        {
            StringBuilder builder = new StringBuilder();
            if (IsDigitalLevel)
                builder.Append(StringDecoder.DecryptWithKey218("AlZNX0bvvJo="));
            else
                builder.Append(StringDecoder.DecryptWithKey218("AlZNX2bvvJo="));
            builder.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(Start.Name + StringDecoder.DecryptWithKey218("ag==") + Start.Value.ToString() + StringDecoder.DecryptWithKey218("LQ==") + End.Name + StringDecoder.DecryptWithKey218("ag==") + End.Value.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(IsDoubleSetLevel.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(Type.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(LevelType.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(Is1CmRule.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(Landforms.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey218("LQ=="));
            builder.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey218("fg=="));
            foreach (LevelStation station in GeneralStations)
            {
                builder.Append(station.SerializeRecord());
            }
            return builder.ToString();
        }
    }
}
