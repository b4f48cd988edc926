/*
 * Checks and adjusts a levelling line of stations run from a start point to an end point. The
 * string constructor parses a slash-separated record: sixteen pipe-separated settings, then one
 * station per record. calculate resets the limits and totals and then runs checkStation on every
 * station in list order. That pass derives each station's sight distances, cumulative sight
 * difference, red/black differences and mean height difference, and groups stations into segments
 * that close at marked stations. calculate then computes the misclosure against the two known
 * heights and spreads a correction over the segments. Most settings are static, so every instance
 * shares them and each parse overwrites them; the console tables read AdjustedPoints, which only
 * calculate creates.
 */
using System.Collections.Generic;
using System.Text;

namespace Algorithm
{
    /// <summary>
    /// Supplies the LevelCalculationInDegree overrides for one levelling line; instance fields hold
    /// the limits and results of the last calculate, static fields hold the survey settings.
    /// </summary>
    public class LevelSurvey2 : LevelCalculationInDegree
    {
        /// <summary>
        /// Upper bound for totalDistance, the sum of StationDistance / 1000. setInitialParas sets
        /// it to 750, multiplies it by 1.5 when Landforms is 2, then adds AngleMath.Tolerance.
        /// </summary>
        public double MaxTotalDistance = 750;

        /// <summary>
        /// Upper bound compared with the longer of a station's two sight distances, after the
        /// sights are scaled by ReadingUnit.
        /// </summary>
        public double MaxSightDistance = 50;

        /// <summary>
        /// Lower bound for the shorter sight; only the digital branch of the station checks tests
        /// it.
        /// </summary>
        public double MinSightDistance = 3;

        /// <summary>
        /// Bound on the absolute back-minus-fore sight difference of a single station.
        /// </summary>
        public double MaxSightDifference = 1;

        /// <summary>
        /// Bound on the absolute running sum of sight differences from the first station up to the
        /// current one.
        /// </summary>
        public double MaxCumulativeDifference = 3;

        /// <summary>
        /// Lower bound for the smallest scaled rod reading: all four readings in digital mode,
        /// FirstReading and ThirdReading otherwise. setInitialParas sets it to 0.55 for digital and
        /// 0.3 otherwise, then subtracts the tolerance.
        /// </summary>
        public double MinRodSum = 0.3;

        /// <summary>
        /// Upper bound for the largest of the four scaled rod readings, tested only in digital
        /// mode.
        /// </summary>
        public double MaxRodDifference = 2.8;

        /// <summary>
        /// Bound on the gap between the mean of the two readings on one rod and that rod's black
        /// reading; tested only in non-digital mode.
        /// </summary>
        public double MaxRodMidDeviation = 3;

        /// <summary>
        /// Bound on the back and fore black-minus-red differences; tested only while
        /// IsDoubleSetLevel is false.
        /// </summary>
        public double MaxDoubleSetDifference = 0.4;

        /// <summary>
        /// Bound on the gap between the black and the red height difference of one station.
        /// </summary>
        public double MaxClosureDeviation = 0.6;

        /// <summary>
        /// Misclosure limit. calculateLimitf overwrites it from the total distance, and calculate
        /// compares the absolute Misclosure with it.
        /// </summary>
        public double ClosureLimit = 3;

        /// <summary>
        /// Parsed from the text after the full-width colon in the first setting; calculate adds it
        /// directly to Misclosure.
        /// </summary>
        public double PreCorrection = 0;

        /// <summary>
        /// Known start of the line. Its Value enters the misclosure, and it becomes entry 0 of
        /// AdjustedPoints, so every adjusted height builds on it.
        /// </summary>
        public LevelSegment StartPoint;

        /// <summary>
        /// Known end of the line. calculate copies its Name onto the last station, and its Value
        /// closes the misclosure.
        /// </summary>
        public LevelSegment EndPoint;

        /// <summary>
        /// Stations in observation order. The checks look up the previous station as
        /// Stations[Number - 2], so each Number must equal its list index plus one.
        /// </summary>
        public List<LevelStation> Stations;

        /// <summary>
        /// Null until calculate replaces it with a new list that starts with StartPoint. The
        /// station checks add segments only while it is non-null, so a check called on its own
        /// leaves no segments behind.
        /// </summary>
        public List<LevelSegment> AdjustedPoints;

        /// <summary>
        /// Measured minus known height difference, scaled by 1000, plus PreCorrection. The
        /// correction step spreads its negative over the segments.
        /// </summary>
        public double Misclosure;

        /// <summary>
        /// Sum of every station's MeanHeightDifference after ScaleDownByUnit. The misclosure
        /// multiplies it by 1000, and the detailed table prints it the same way.
        /// </summary>
        private double totalHeightDifference;

        /// <summary>
        /// Sum of StationDistance / 1000 over all stations. It feeds the closure limit, the
        /// total-distance check and distribution by length.
        /// </summary>
        private double totalDistance;

        /// <summary>
        /// Height difference collected since the last segment closed, in the ScaleUpByDigits unit;
        /// calculate divides it by 1000 when it becomes a height.
        /// </summary>
        private double segmentHeightDifference = 0;

        /// <summary>
        /// Stations counted since the last segment closed. This count becomes LevelSegment.Count
        /// and weights distribution by station number.
        /// </summary>
        private int segmentStationCount = 0;

        /// <summary>
        /// Length collected since the last segment closed, in the same unit as totalDistance, so
        /// segment lengths add up to totalDistance.
        /// </summary>
        private double segmentDistance = 0;

        /// <summary>
        /// Static, so it is shared by every instance. When true, every red/black difference check
        /// is skipped; the string constructor also copies it into LevelStation.IsSimplified.
        /// </summary>
        public static bool IsDoubleSetLevel = false;

        /// <summary>
        /// Static flag returned through getIsCheckAndAlert; this class only parses it, serializes
        /// it and returns it.
        /// </summary>
        public static bool IsCheckAndAlert = true;

        /// <summary>
        /// Static route kind. It picks the branch in calculateLimitf and in calculate, and it
        /// decides whether modifyEndPtNumber renames one end point or both.
        /// </summary>
        public static int Type = 1;

        /// <summary>
        /// When true, corrections are weighted by each segment's station count; otherwise by its
        /// length.
        /// </summary>
        public static bool IsStationNumsAdjust = true;

        /// <summary>
        /// A value of 2 makes IsDigital true, and that switches almost every check to the digital
        /// readings.
        /// </summary>
        public static int LevelType = 1;

        /// <summary>
        /// Added to red/black differences and height differences according to station parity in
        /// non-digital mode. The default gives BackRuleK - ForeRuleK = -100.
        /// </summary>
        public static double BackRuleK = 4687.0;

        /// <summary>
        /// Used in pair with BackRuleK; the two swap roles on even and odd stations.
        /// </summary>
        public static double ForeRuleK = 4787.0;

        /// <summary>
        /// When false, setInitialParas resets MaxRodMidDeviation to 1.5. When true, the field keeps
        /// whatever value it already holds.
        /// </summary>
        public static bool Is1CmRule = false;

        /// <summary>
        /// A value of 2 scales MaxTotalDistance by 1.5 before the tolerance is added.
        /// </summary>
        public static int Landforms = 1;

        /// <summary>
        /// Passed as the unit argument to every AngleMath scaling call, so it fixes the scale of
        /// every reading compared against the limits.
        /// </summary>
        public static int ReadingUnit = 1;

        /// <summary>
        /// Sets how many repeat columns ConsoleObservationRecord adds to the digital header; the
        /// string constructor also copies it into LevelStation.DigitalRepeatTimes.
        /// </summary>
        public static int DigitalRepeatTimes = 1;

        /// <summary>
        /// When true, the station checks skip the whole sight-distance block, so StationDistance,
        /// SightDifference and CumulativeSightDifference keep the values the stations already hold.
        /// </summary>
        public static bool isCaluclateMode = false;

        /// <summary>
        /// LevelStation.Mode is static, so building any instance of this class switches the mode
        /// for every LevelStation.
        /// </summary>
        public LevelSurvey2()
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 2;
        }

        /// <summary>
        /// Expects records split by '/'. Record 0 must hold at least sixteen '|' settings, or
        /// indexing throws IndexOutOfRangeException. Every later record longer than one character
        /// becomes a station whose number is its record index.
        /// </summary>
        public LevelSurvey2(string data)
        {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 2;
            string[] records = data.Split(new char[] { '/' });
            string[] settings = records[0].Split(new char[] { '|' });
            // TryParse writes 0 to its out argument when the text does not parse, so a malformed
            // value sets PreCorrection to 0. The same holds for every TryParse below: a bad
            // BackRuleK entry makes it 0, not 4687.
            double.TryParse(settings[0].Split(new char[] { '：' })[1], out PreCorrection);
            // settings[1] and settings[2] are handed to the LevelSegment string constructor for
            // the start and end points.
            StartPoint = new LevelSegment(settings[1]);
            EndPoint = new LevelSegment(settings[2]);
            // Each boolean setting is true only when its text equals the string StringDecoder
            // returns for this literal; any other text, including an empty one, gives false.
            IsDoubleSetLevel = settings[3] == StringDecoder.DecryptWithKey309Alt("bXJ1ZQ==");
            IsCheckAndAlert = settings[4] == StringDecoder.DecryptWithKey309Alt("bXJ1ZQ==");
            int.TryParse(settings[5], out Type);
            IsStationNumsAdjust = settings[6] == StringDecoder.DecryptWithKey309Alt("bXJ1ZQ==");
            int.TryParse(settings[7], out LevelType);
            double.TryParse(settings[8], out BackRuleK);
            double.TryParse(settings[9], out ForeRuleK);
            Is1CmRule = settings[10] == StringDecoder.DecryptWithKey309Alt("bXJ1ZQ==");
            int.TryParse(settings[11], out Landforms);
            int.TryParse(settings[12], out ReadingUnit);
            int.TryParse(settings[13], out DigitalRepeatTimes);
            isCaluclateMode = settings[14] == StringDecoder.DecryptWithKey309Alt("bXJ1ZQ==");
            // Writes straight into the static AngleMath.RoundingType, so the parsed rounding mode
            // applies to every later formatting call in the program.
            int.TryParse(settings[15], out AngleMath.RoundingType);
            // These LevelStation statics are set after all settings are parsed and before any
            // station record is handed to the LevelStation constructor.
            LevelStation.IsDigital = IsDigital;
            LevelStation.DigitalRepeatTimes = DigitalRepeatTimes;
            LevelStation.IsSimplified = IsDoubleSetLevel;
            for (int index = 1; index < records.Length; index++)
            {
                // Records of length 0 or 1 are skipped, which drops the empty piece after a
                // trailing '/'. The index still counts skipped records.
                if (records[index].Length > 1) Stations.Add(new LevelStation(index, records[index]));
            }
        }

        /// <summary>
        /// Live count of Stations; the checks and the correction step use it as the total number of
        /// stations.
        /// </summary>
        public int StationCount
        {
            get
            {
                return Stations.Count;
            }
        }

        /// <summary>
        /// Throws NullReferenceException before calculate has created AdjustedPoints.
        /// </summary>
        public int AdjustedPointCount
        {
            get { return AdjustedPoints.Count; }
        }

        /// <summary>
        /// Derived from the static LevelType on every read, so changing LevelType takes effect at
        /// once for all instances.
        /// </summary>
        public static bool IsDigital
        {
            get
            {
                if (LevelType == 2) return true;
                else return false;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made by a caller show up in the next
        /// calculate.
        /// </summary>
        public override List<LevelStation> getStations()
        {
            return Stations;
        }

        public override bool getIsDigitalLevel()
        {
            return IsDigital;
        }

        public override bool getIsCheckAndAlert()
        {
            return IsCheckAndAlert;
        }

        public override bool getIsCaluclateMode()
        {
            return isCaluclateMode;
        }

        /// <summary>
        /// Returns the raw value that calculate adds to Misclosure.
        /// </summary>
        public override double getPreCorrection()
        {
            return PreCorrection;
        }

        /// <summary>
        /// Clears the results of the previous run and the segment accumulators, so a new calculate
        /// does not mix in totals from earlier runs. AdjustedPoints is replaced separately in
        /// calculate.
        /// </summary>
        private void ResetTotals()
        {
            Misclosure = 0; totalHeightDifference = 0; totalDistance = 0; segmentHeightDifference = 0; segmentStationCount = 0; segmentDistance = 0;
        }

        /// <summary>
        /// True when no station has RecordType 2, which also holds for an empty list. calculate
        /// then marks every station so that each station forms its own segment.
        /// </summary>
        public bool AreStationsUnmarked()
        {
            for (int index = 0; index < StationCount; index++)
            {
                if (Stations[index].RecordType == 2) return false;
            }
            return true;
        }

        /// <summary>
        /// Restores the base limits for the current mode and then widens each one by
        /// AngleMath.Tolerance: upper bounds go up and lower bounds go down. For example, a
        /// non-digital run gets MaxSightDifference = 1 + Tolerance and MinRodSum = 0.3 - Tolerance.
        /// </summary>
        public override void setInitialParas()
        {
            if (Type == 1) MaxTotalDistance = 750; else MaxTotalDistance = 750;
            // The 1.5 factor is applied before the tolerance, so with Landforms 2 the limit is 750
            // * 1.5 = 1125 plus Tolerance, and the tolerance itself is not scaled.
            if (Landforms == 2) MaxTotalDistance *= 1.5;
            if (IsDigital)
            {
                MinSightDistance = 3;
                MinRodSum = 0.55;
                MaxSightDifference = 1.5;
                MaxCumulativeDifference = 6;
            }
            else
            {
                MinSightDistance = 3;
                MinRodSum = 0.3;
                MaxSightDifference = 1;
                MaxCumulativeDifference = 3;
            }
            // MaxRodMidDeviation is reset only here. With Is1CmRule true it keeps its current
            // value and still receives the tolerance below.
            if (!Is1CmRule)
            {
                MaxRodMidDeviation = 1.5;
            }
            MaxSightDistance = 50;
            MaxRodDifference = 2.8;
            MaxDoubleSetDifference = 0.4;
            MaxClosureDeviation = 0.6;
            // The tolerance is added last and on every call, so each limit must be reset above
            // before this block runs.
            MaxTotalDistance += AngleMath.Tolerance;
            MaxSightDistance += AngleMath.Tolerance;
            MinSightDistance -= AngleMath.Tolerance;
            MaxSightDifference += AngleMath.Tolerance;
            MaxCumulativeDifference += AngleMath.Tolerance;
            MinRodSum -= AngleMath.Tolerance;
            MaxRodDifference += AngleMath.Tolerance;
            MaxRodMidDeviation += AngleMath.Tolerance;
            MaxDoubleSetDifference += AngleMath.Tolerance;
            MaxClosureDeviation += AngleMath.Tolerance;
        }

        /// <summary>
        /// Runs every check on one station and keeps going after a failure, so details lists every
        /// result and the returned value is false if any check failed. Passing values are appended
        /// to summary as they are; failing ones go through ValueMath.WrapString. It also stores the
        /// derived values on the station. It reads the previous station's stored cumulative sight
        /// difference, so stations must be checked in ascending order.
        /// </summary>
        public override bool checkStation(LevelStation station, ref string summary, ref List<string> details)
        {
            bool passed = true;
            string message = "";
            double maxSight = 0;
            double sightSum = 0;
            // In calculate mode the distance checks are skipped, and the StationDistance and sight
            // fields stored on the station are used unchanged.
            if (!isCaluclateMode)
            {
                if (IsDigital)
                {
                    // Digital stations average their repeated distance readings; non-digital
                    // stations take each sight from the gap between the two readings on one rod.
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }
                // Non-digital sights are ScaleUpByDigits divided by 10. Digital mode overwrites
                // both values just below with ScaleDownByUnit of the averaged distances.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigital)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (IsDigital)
                {
                    // minimumMet keeps the summary to one sight entry: when the shorter sight
                    // fails, the failure replaces the usual max-sight summary entry, whether the
                    // longer sight passes or not.
                    bool minimumMet = true;
                    double minSight = System.Math.Min(firstSight, secondSight);
                    if (minSight >= MinSightDistance)
                    {
                        minimumMet = true;
                        details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MinSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs="));
                    }
                    else
                    {
                        passed = false;
                        minimumMet = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("jD0=") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey378("jTs="));
                        message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey378("je+8nA==") + AngleMath.FormatRounded(MinSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                    // If the minimum already failed, a failing maximum is still added to details
                    // but not to summary.
                    if (maxSight <= MaxSightDistance)
                    {
                        if (minimumMet) summary = summary + StringDecoder.DecryptWithKey378("jD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("jTs=");
                        details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs="));
                    }
                    else
                    {
                        passed = false;
                        if (minimumMet) summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("jD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("jTs="));
                        message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
                else
                {
                    // Non-digital mode has no minimum-sight check; only the longer sight is
                    // tested.
                    if (maxSight <= MaxSightDistance)
                    {
                        summary = summary + StringDecoder.DecryptWithKey378("jD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("jTs=");
                        details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs="));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("jD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("jTs="));
                        message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey378("jTs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
                // StationDistance is the sum of both sights in the scaled unit. calculate divides
                // it by 1000 for the route length.
                station.StationDistance = sightSum;
                // The sign is back minus fore. For example, sights of 32.4 and 31.1 give 1.3,
                // which fails the non-digital limit of 1 + Tolerance when the tolerance is below
                // 0.3.
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (System.Math.Abs(sightDifference) <= MaxSightDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("hD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxSightDifference, 1, false) + StringDecoder.DecryptWithKey378("jTs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("hD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey378("jTs="));
                    message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MaxSightDifference, 1, false) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(ValueMath.WrapString(message));
                }
                // The running sum builds on the previous station's stored value, so that station
                // must already have been checked in this pass. For example, differences 0.8, -0.3
                // and 1.1 give running sums 0.8, 0.5 and 1.6.
                if (station.Number == 1)
                    station.CumulativeSightDifference = sightDifference;
                else
                    station.CumulativeSightDifference = sightDifference + Stations[station.Number - 2].CumulativeSightDifference;
                double cumulativeDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeDifference) <= MaxCumulativeDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("AoiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey378("jTs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("AoiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey378("jTs="));
                    message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(ValueMath.WrapString(message));
                }
            }
            // In digital mode all four scaled rod readings must lie between MinRodSum and
            // MaxRodDifference. On a pass the summary shows the largest reading. On a failure it
            // shows the smallest reading if that one is too low, and the largest otherwise.
            if (IsDigital)
            {
                double firstRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackBlackReading);
                double secondRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackRedReading);
                double thirdRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeBlackReading);
                double fourthRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeRedReading);
                var minReading = AngleMath.MinimumOfValues(new double[] { firstRod, secondRod, thirdRod, fourthRod });
                var maxReading = AngleMath.MaximumOfValues(new double[] { firstRod, secondRod, thirdRod, fourthRod });
                if (minReading >= MinRodSum && maxReading <= MaxRodDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("iD0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MinRodSum, 2, false) + StringDecoder.DecryptWithKey378("jTs="));
                    details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxRodDifference, 2, false) + StringDecoder.DecryptWithKey378("jTs="));
                }
                else
                {
                    passed = false;
                    if (minReading < MinRodSum)
                    {
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("iD0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("jTs="));
                        message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("je+8nA==") + AngleMath.FormatRounded(MinRodSum, 2, false) + StringDecoder.DecryptWithKey378("jTs=");
                    }
                    else
                    {
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("iD0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey378("jTs="));
                        message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MaxRodDifference, 2, false) + StringDecoder.DecryptWithKey378("jTs=");
                    }
                    details.Add(ValueMath.WrapString(message));
                }
            }
            else
            {
                // Non-digital mode checks only FirstReading and ThirdReading against the lower
                // bound; no upper bound applies.
                var firstRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.FirstReading);
                var secondRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ThirdReading);
                var minReading = AngleMath.MinimumOfValues(new double[] { firstRod, secondRod });
                if (minReading >= MinRodSum)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("iD0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MinRodSum, 1, false) + StringDecoder.DecryptWithKey378("jTs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("iD0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("jTs="));
                    message = StringDecoder.DecryptWithKey378("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey378("je+8ng==") + AngleMath.FormatRounded(MinRodSum, 1, false) + StringDecoder.DecryptWithKey378("jTs=");
                    details.Add(ValueMath.WrapString(message));
                }
            }
            // Compares the mean of the two readings on one rod with that rod's black reading. For
            // example, 1.520 and 1.200 average to 1.360; against a black reading of 1.358 the gap
            // is 0.002 before ScaleUpByDigits.
            if (!IsDigital)
            {
                double backDeviation = AngleMath.ScaleUpByDigits(ReadingUnit, (station.SecondReading + station.FirstReading) / 2 - station.BackBlackReading);
                if (System.Math.Abs(backDeviation) <= MaxRodMidDeviation)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("LpRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey378("jW07");
                    details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRy5ZCOPQ==") + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey378("jW07"));
                    message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                    details.Add(ValueMath.WrapString(message));
                }
                // The same test for the fore rod, using ThirdReading, FourthReading and
                // ForeBlackReading.
                double foreDeviation = AngleMath.ScaleUpByDigits(ReadingUnit, (station.FourthReading + station.ThirdReading) / 2 - station.ForeBlackReading);
                if (System.Math.Abs(foreDeviation) <= MaxRodMidDeviation)
                {
                    summary = summary + StringDecoder.DecryptWithKey378("LpRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey378("jW07");
                    details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRy5YmNPQ==") + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey378("jW07"));
                    message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                    details.Add(ValueMath.WrapString(message));
                }
            }

            // The red/black difference checks run only when IsDoubleSetLevel is false; otherwise
            // BackRedBlackDifference and ForeRedBlackDifference keep their earlier values.
            if (!IsDoubleSetLevel)
            {
                if (IsDigital)
                {
                    // Digital mode compares the black and red readings directly, with no constant
                    // added.
                    double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    station.BackRedBlackDifference = backRedBlackDifference;
                    if (System.Math.Abs(backRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey378("LpRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07"));
                        message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(ValueMath.WrapString(message));
                    }

                    double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    station.ForeRedBlackDifference = foreRedBlackDifference;
                    if (System.Math.Abs(foreRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey378("LpRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07"));
                        message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
                else
                {
                    // Non-digital mode adds a constant that depends on station parity. Odd
                    // stations add BackRuleK on the back rod and ForeRuleK on the fore rod, and
                    // even stations swap them. For example, a scaled back difference of -4687.2 on
                    // station 1 becomes -0.2.
                    double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    if (AngleMath.IsEvenNumber(station.Number))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                    station.BackRedBlackDifference = backRedBlackDifference;
                    if (System.Math.Abs(backRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey378("LpRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey378("qyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07"));
                        message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey378("qyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(ValueMath.WrapString(message));
                    }

                    // The fore rod uses the opposite constant to the back rod on the same station,
                    // so the pair alternates from station to station.
                    double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    if (AngleMath.IsEvenNumber(station.Number))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                    station.ForeRedBlackDifference = foreRedBlackDifference;
                    if (System.Math.Abs(foreRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey378("LpRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey378("qyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("jW07"));
                        message = StringDecoder.DecryptWithKey378("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey378("qyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
            }
            // The raw black height difference is stored on the station before scaling. The mean
            // height difference below is built from these raw values.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;

            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string prefix = StringDecoder.DecryptWithKey378("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // Non-digital mode adds (-1)^Number * (BackRuleK - ForeRuleK), which is +100 on odd
            // stations and -100 on even ones with the defaults. For example, black 512.3 and red
            // 412.5 on station 1 give 512.5, so the deviation is -0.2.
            if (!IsDigital)
            {
                redHeightDifference += System.Math.Pow(-1, station.Number) * (BackRuleK - ForeRuleK);
                prefix = StringDecoder.DecryptWithKey378("qyArIOWJjeinhiDopbTorr0g");
            }
            // Positive when the scaled black height difference exceeds the scaled red one. The
            // value is stored on the station as well as checked.
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxClosureDeviation)
            {
                summary = summary + StringDecoder.DecryptWithKey378("LpRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey378("jW07");
                details.Add(prefix + StringDecoder.DecryptWithKey378("LpRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey378("jW3iiaQ=") + AngleMath.FormatRounded(MaxClosureDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07"));
            }
            else
            {
                passed = false;
                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey378("LpRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey378("jW07"));
                message = prefix + StringDecoder.DecryptWithKey378("LpRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey378("") + AngleMath.FormatRounded(MaxClosureDeviation, 1, false) + StringDecoder.DecryptWithKey378("jW07");
                details.Add(ValueMath.WrapString(message));
            }

            // The digital mean is the plain average of the raw black and red differences. The
            // non-digital version below first adds the same parity constant, scaled down by
            // ScaleDownByDigits so it matches the raw readings.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigital)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
            }

            // The label names the point this station starts from: the start point for station 1,
            // otherwise the previous station's Name.
            if (station.Number == 1)
            {
                station.Label = StartPoint.Name;
            }
            else
            {
                station.Label = Stations[station.Number - 2].Name;
            }

            // Segments are collected only during calculate, when AdjustedPoints exists. A station
            // with RecordType 2 or 3 closes the running segment into a LevelSegment and clears the
            // accumulators. Because calculate forces the last station to type 3, every station
            // ends up in exactly one segment.
            if (AdjustedPoints != null)
            {
                segmentHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistance += station.StationDistance / 1000;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistance, segmentHeightDifference);
                    AdjustedPoints.Add(segment);
                    segmentHeightDifference = 0.0;
                    segmentStationCount = 0;
                    segmentDistance = 0.0;
                }
            }
            return passed;
        }

        /// <summary>
        /// 单站平差，计算限差
        /// </summary>
        public override bool checkSingleStation(LevelStation station, ref string summary, ref List<string> details)
        {
            // Runs the same checks as checkStation with one difference: the cumulative sight
            // difference is rebuilt from the readings of every earlier station. It therefore works
            // on a single station without the others having been checked, and it writes recomputed
            // BackDistance and ForeDistance onto those earlier stations.
            bool passed = true;
            string message = "";
            double maxSight = 0;
            double sightSum = 0;

            if (!isCaluclateMode)
            {
                // Distances are derived as in checkStation: averaged repeats for digital mode,
                // reading gaps for non-digital mode.
                if (IsDigital)
                {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                }
                else
                {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // Same scaling as checkStation; in digital mode both sights are overwritten with
                // ScaleDownByUnit.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigital)
                {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (IsDigital)
                {
                    // As in checkStation, a failing shorter sight keeps the max-sight entry out of
                    // summary.
                    bool minimumMet = true;
                    double minSight = System.Math.Min(firstSight, secondSight);
                    if (minSight >= MinSightDistance)
                    {
                        minimumMet = true;
                        details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey112("AOKJpQ==") + AngleMath.FormatRounded(MinSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs="));
                    }
                    else
                    {
                        passed = false;

                        minimumMet = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("AT0=") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey112("ADs="));

                        message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minSight, 1) + StringDecoder.DecryptWithKey112("AO+8nA==") + AngleMath.FormatRounded(MinSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                    if (maxSight <= MaxSightDistance)
                    {
                        if (minimumMet) summary = summary + StringDecoder.DecryptWithKey112("AT0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("ADs=");
                        details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("AOKJpA==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs="));
                    }
                    else
                    {
                        passed = false;

                        if (minimumMet) summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("AT0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("ADs="));
                        message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
                else
                {

                    if (maxSight <= MaxSightDistance)
                    {
                        summary = summary + StringDecoder.DecryptWithKey112("AT0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("ADs=");
                        details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("AOKJpA==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs="));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("AT0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("ADs="));
                        message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MaxSightDistance, 1, true) + StringDecoder.DecryptWithKey112("ADs=");
                        details.Add(ValueMath.WrapString(message));
                    }
                }

                // The combined sight length is stored just as in checkStation, so segment lengths
                // accumulate the same way.
                station.StationDistance = sightSum;

                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;
                if (System.Math.Abs(sightDifference) <= MaxSightDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("CT0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey112("AOKJpA==") + AngleMath.FormatRounded(MaxSightDifference, 1, false) + StringDecoder.DecryptWithKey112("ADs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("CT0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey112("ADs="));
                    message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MaxSightDifference, 1, false) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(ValueMath.WrapString(message));
                }

                // Starts from this station's own difference and adds back-minus-fore for stations
                // 1 to Number - 1. For example, on station 3 with earlier differences 0.8 and -0.3
                // and its own 1.1, the result is 1.6.
                station.CumulativeSightDifference = sightDifference;
                for (int index = 0; index <= station.Number - 2; index++)
                {
                    LevelStation previous = Stations[index];
                    // Each earlier station's distances are re-derived from its raw readings, using
                    // the same rules as the current station.
                    if (IsDigital)
                    {
                        previous.BackDistance = AngleMath.AverageOfValues(previous.BackDistances);
                        previous.ForeDistance = AngleMath.AverageOfValues(previous.ForeDistances);
                    }
                    else
                    {
                        previous.BackDistance = System.Math.Abs(previous.FirstReading - previous.SecondReading);
                        previous.ForeDistance = System.Math.Abs(previous.ThirdReading - previous.FourthReading);
                    }
                    double previousFirst = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10;
                    double previousSecond = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10;
                    if (IsDigital)
                    {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }
                    station.CumulativeSightDifference += previousFirst - previousSecond;
                }

                // Checked against the same bound as in checkStation; only the way the sum is built
                // differs.
                double cumulativeDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeDifference) <= MaxCumulativeDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("j4iRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey112("AOKJpA==") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey112("ADs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("j4iRZD0=") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey112("ADs="));
                    message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(cumulativeDifference, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(ValueMath.WrapString(message));
                }
            }

            // The rod-reading range checks match checkStation: four readings in digital mode, two
            // in non-digital mode.
            if (IsDigital)
            {
                double firstRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackBlackReading);
                double secondRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackRedReading);
                double thirdRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeBlackReading);
                double fourthRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeRedReading);
                var minReading = AngleMath.MinimumOfValues(new[] { firstRod, secondRod, thirdRod, fourthRod });
                var maxReading = AngleMath.MaximumOfValues(new[] { firstRod, secondRod, thirdRod, fourthRod });
                if (minReading >= MinRodSum && maxReading <= MaxRodDifference)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("BT0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("AOKJpQ==") + AngleMath.FormatRounded(MinRodSum, 2, false) + StringDecoder.DecryptWithKey112("ADs="));
                    details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey112("AOKJpA==") + AngleMath.FormatRounded(MaxRodDifference, 2, false) + StringDecoder.DecryptWithKey112("ADs="));
                }
                else
                {
                    passed = false;

                    if (minReading < MinRodSum)
                    {
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("BT0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("ADs="));
                        message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("AO+8nA==") + AngleMath.FormatRounded(MinRodSum, 2, false) + StringDecoder.DecryptWithKey112("ADs=");
                    }
                    else
                    {
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("BT0=") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey112("ADs="));
                        message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(maxReading, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MaxRodDifference, 2, false) + StringDecoder.DecryptWithKey112("ADs=");
                    }

                    details.Add(ValueMath.WrapString(message));
                }
            }
            else
            {
                var firstRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.FirstReading);
                var secondRod = AngleMath.ScaleDownByUnit(ReadingUnit, station.ThirdReading);

                var minReading = AngleMath.MinimumOfValues(new[] { firstRod, secondRod });
                if (minReading >= MinRodSum)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("BT0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("AOKJpQ==") + AngleMath.FormatRounded(MinRodSum, 1, false) + StringDecoder.DecryptWithKey112("ADs="));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("BT0=") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("ADs="));
                    message = StringDecoder.DecryptWithKey112("") + AngleMath.FormatRoundedDigits(minReading, 1) + StringDecoder.DecryptWithKey112("AO+8ng==") + AngleMath.FormatRounded(MinRodSum, 1, false) + StringDecoder.DecryptWithKey112("ADs=");
                    details.Add(ValueMath.WrapString(message));
                }
            }

            // The mid-rod deviation checks apply only in non-digital mode, as in checkStation.
            if (!IsDigital)
            {
                double backDeviation = AngleMath.ScaleUpByDigits(ReadingUnit, (station.SecondReading + station.FirstReading) / 2 - station.BackBlackReading);

                if (System.Math.Abs(backDeviation) <= MaxRodMidDeviation)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("o5Ry5ZCOPQ==") + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey112("AG07");
                    details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                }
                else
                {
                    passed = false;

                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5Ry5ZCOPQ==") + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey112("AG07"));
                    message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backDeviation, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                    details.Add(ValueMath.WrapString(message));
                }
                double foreDeviation = AngleMath.ScaleUpByDigits(ReadingUnit, (station.FourthReading + station.ThirdReading) / 2 - station.ForeBlackReading);

                if (System.Math.Abs(foreDeviation) <= MaxRodMidDeviation)
                {
                    summary = summary + StringDecoder.DecryptWithKey112("o5Ry5YmNPQ==") + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey112("AG07");
                    details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                }
                else
                {
                    passed = false;
                    summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5Ry5YmNPQ==") + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey112("AG07"));
                    message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreDeviation, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxRodMidDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                    details.Add(ValueMath.WrapString(message));
                }
            }
            // The red/black checks and their parity constants follow the same rules as
            // checkStation.
            if (!IsDoubleSetLevel)
            {
                if (IsDigital)
                {
                    double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    station.BackRedBlackDifference = backRedBlackDifference;
                    if (System.Math.Abs(backRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey112("o5RS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                    }
                    else
                    {
                        passed = false;

                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5RS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07"));
                        message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(ValueMath.WrapString(message));
                    }

                    double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    station.ForeRedBlackDifference = foreRedBlackDifference;
                    if (System.Math.Abs(foreRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey112("o5RS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                    }
                    else
                    {
                        passed = false;
                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5RS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07"));
                        message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
                else
                {
                    double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                    if (AngleMath.IsEvenNumber(station.Number))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                    station.BackRedBlackDifference = backRedBlackDifference;
                    if (System.Math.Abs(backRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey112("o5RS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey112("JiArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                    }
                    else
                    {
                        passed = false;

                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5RS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07"));
                        message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey112("JiArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(ValueMath.WrapString(message));
                    }

                    double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                    if (AngleMath.IsEvenNumber(station.Number))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                    station.ForeRedBlackDifference = foreRedBlackDifference;
                    if (System.Math.Abs(foreRedBlackDifference) <= MaxDoubleSetDifference)
                    {
                        summary = summary + StringDecoder.DecryptWithKey112("o5RS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey112("Jivpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
                    }
                    else
                    {
                        passed = false;

                        summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5RS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG07"));
                        message = StringDecoder.DecryptWithKey112("") + LevelStation.Delimiter + StringDecoder.DecryptWithKey112("Jivpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxDoubleSetDifference, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                        details.Add(ValueMath.WrapString(message));
                    }
                }
            }

            // The height differences, their deviation check and the mean are computed exactly as
            // in checkStation.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;

            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);

            string prefix = StringDecoder.DecryptWithKey112("");
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;

            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigital)
            {
                redHeightDifference += System.Math.Pow(-1, station.Number) * (BackRuleK - ForeRuleK);

                prefix = StringDecoder.DecryptWithKey112("qyArIOWJjeinhiDopbTorr0g");
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxClosureDeviation)
            {
                summary = summary + StringDecoder.DecryptWithKey112("o5RoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey112("AG07");
                details.Add(prefix + StringDecoder.DecryptWithKey112("o5RoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey112("AG3iiaQ=") + AngleMath.FormatRounded(MaxClosureDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07"));
            }
            else
            {
                passed = false;

                summary = summary + ValueMath.WrapString(StringDecoder.DecryptWithKey112("o5RoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey112("AG07"));
                message = prefix + StringDecoder.DecryptWithKey112("o5RoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey112("AG3vvJ4=") + AngleMath.FormatRounded(MaxClosureDeviation, 1, false) + StringDecoder.DecryptWithKey112("AG07");
                details.Add(ValueMath.WrapString(message));
            }

            // Non-digital mode adds the scaled-down parity constant before averaging, as in
            // checkStation.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigital)
            {
                station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
            }

            // The label is the previous station's Name, so earlier stations must carry their names
            // for this to be meaningful.
            if (station.Number == 1)
            {
                station.Label = StartPoint.Name;
            }
            else
            {
                station.Label = Stations[station.Number - 2].Name;
            }

            // If calculate has already created AdjustedPoints, this call also adds to the segment
            // accumulators and may append another segment to that list.
            if (AdjustedPoints != null)
            {
                segmentHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                segmentStationCount++;
                segmentDistance += station.StationDistance / 1000;
                if (station.RecordType == 2 || station.RecordType == 3)
                {
                    LevelSegment segment = new LevelSegment(station.Name, segmentStationCount, segmentDistance, segmentHeightDifference);
                    AdjustedPoints.Add(segment);
                    segmentHeightDifference = 0.0;
                    segmentStationCount = 0;
                    segmentDistance = 0.0;
                }
            }
            return passed;
        }

        /// <summary>
        /// Returns the label text for the limit formula and, as a side effect, sets ClosureLimit to
        /// 4 times the square root of distance plus Tolerance. For example, 2.25 gives 4 * 1.5 =
        /// 6.0 before the tolerance is added.
        /// </summary>
        public override string calculateLimitf(double distance)
        {
            string formula = "";
            if (Type == 1)
            {
                // Type 1 clamps short routes to 0.1, so its limit never drops below 4 * sqrt(0.1),
                // about 1.26, plus Tolerance.
                if (distance < 0.1) distance = 0.1;
                formula = StringDecoder.DecryptWithKey444("GbE04oiaTA==");
                ClosureLimit = 4.0 * System.Math.Sqrt(distance);
            }
            else if (Type == 2)
            {
                formula = StringDecoder.DecryptWithKey444("GbE04oiaTA==");
                ClosureLimit = 4.0 * System.Math.Sqrt(distance);
            }
            // For Type values other than 1 and 2, the formula stays empty and ClosureLimit is not
            // recomputed before the tolerance is added.
            ClosureLimit += AngleMath.Tolerance;
            return formula;
        }

        /// <summary>
        /// The order of steps matters: limits and totals are reset, segment marks are settled, and
        /// every station is checked in order. Only then are the closure limit and misclosure
        /// computed and the corrections distributed down AdjustedPoints. Results go to report, and
        /// detail lines are either kept on each station or dropped.
        /// </summary>
        public override void calculate(ref List<string> report, bool keepDetails = false)
        {
            setInitialParas();

            ResetTotals();
            // With no station marked, every station is marked type 2, so each station becomes its
            // own segment and its own adjusted point.
            if (AreStationsUnmarked())
            {
                for (int index = 0; index < StationCount; index++)
                {
                    Stations[index].RecordType = 2;
                }
            }
            // The last station is forced to type 3 and given the end point's name so that the
            // final segment closes at the end point. An empty Stations list throws here.
            Stations[StationCount - 1].RecordType = 3;
            Stations[StationCount - 1].Name = EndPoint.Name;
            AdjustedPoints = new List<LevelSegment>();
            // Entry 0 holds the known start, so the correction loop can build each height on the
            // entry before it.
            AdjustedPoints.Add(StartPoint);
            for (int index = 0; index < StationCount; index++)
            {
                string summary = "";

                // With keepDetails, each station receives a fresh Remarks list that collects its
                // detail lines; otherwise the details go into a throwaway list.
                if (keepDetails)
                {
                    Stations[index].Remarks = new List<string>();
                    checkStation(Stations[index], ref summary, ref Stations[index].Remarks);
                }
                else
                {
                    List<string> details = new List<string>();
                    checkStation(Stations[index], ref summary, ref details);
                }

                // The total uses ScaleDownByUnit, while segment heights use ScaleUpByDigits; the
                // multiplication by 1000 in the misclosure brings the total to the segment scale.
                totalHeightDifference += AngleMath.ScaleDownByUnit(ReadingUnit, Stations[index].MeanHeightDifference);

                totalDistance += Stations[index].StationDistance / 1000;
            }
            // Called only after the loop, because the limit depends on the final totalDistance.
            string limitFormula = calculateLimitf(totalDistance);//方法加入了控制限差赋值

            // For example, a measured total of 1.2345 with start 100.0000 and end 101.2300 gives
            // (1.2345 - 1.2300) * 1000 = 4.5, plus PreCorrection.
            Misclosure = (totalHeightDifference - EndPoint.Value + StartPoint.Value) * 1000 + PreCorrection;

            // Both branches compare the absolute Misclosure with ClosureLimit; they differ only in
            // the fixed report lines and the closure label.
            if (Type == 1)
            {
                report.Add(StringDecoder.DecryptWithKey376Alt(""));
                if (IsStationNumsAdjust) report.Add(StringDecoder.DecryptWithKey376Alt("")); else report.Add(StringDecoder.DecryptWithKey376Alt(""));
                string closureLine = StringDecoder.DecryptWithKey376Alt("") + AngleMath.FormatRounded(Misclosure, 1, true) + StringDecoder.DecryptWithKey376Alt("nm0=");
                // A misclosure within the limit is reported as it is; one beyond the limit is
                // wrapped by ValueMath.WrapString, the same way failed station checks are.
                if (System.Math.Abs(Misclosure) <= ClosureLimit)
                {
                    closureLine += StringDecoder.DecryptWithKey376Alt("EYmkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey376Alt("zg==") + limitFormula + StringDecoder.DecryptWithKey376Alt("zsKx") + AngleMath.FormatRounded(ClosureLimit, 1, false) + StringDecoder.DecryptWithKey376Alt("nm0=");
                }
                else
                {
                    closureLine += StringDecoder.DecryptWithKey376Alt("HLyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey376Alt("zg==") + limitFormula + StringDecoder.DecryptWithKey376Alt("zsKx") + AngleMath.FormatRounded(ClosureLimit, 1, false) + StringDecoder.DecryptWithKey376Alt("nm0=");
                    closureLine = ValueMath.WrapString(closureLine);
                }
                report.Add(closureLine);
            }
            else
            {
                report.Add(StringDecoder.DecryptWithKey376Alt(""));
                if (IsStationNumsAdjust) report.Add(StringDecoder.DecryptWithKey376Alt("")); else report.Add(StringDecoder.DecryptWithKey376Alt(""));

                string closureLine = StringDecoder.DecryptWithKey376Alt("Gpet5ZCI5beuZj0=") + AngleMath.FormatRounded(Misclosure, 1, true) + StringDecoder.DecryptWithKey376Alt("nm0=");

                if (System.Math.Abs(Misclosure) <= ClosureLimit)
                {
                    closureLine += StringDecoder.DecryptWithKey376Alt("EYmkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey376Alt("zg==") + limitFormula + StringDecoder.DecryptWithKey376Alt("zsKx") + AngleMath.FormatRounded(ClosureLimit, 1, false) + StringDecoder.DecryptWithKey376Alt("nm0=");
                }
                else
                {
                    closureLine += StringDecoder.DecryptWithKey376Alt("HLyeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey376Alt("zg==") + limitFormula + StringDecoder.DecryptWithKey376Alt("zsKx") + AngleMath.FormatRounded(ClosureLimit, 1, false) + StringDecoder.DecryptWithKey376Alt("nm0=");
                    closureLine = ValueMath.WrapString(closureLine);
                }
                report.Add(closureLine);
            }
            string distanceLine = StringDecoder.DecryptWithKey376Alt("") + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey376Alt("mG0=");
            // The route length is compared with MaxTotalDistance, which already includes the
            // terrain factor and tolerance; an over-long route is wrapped the same way.
            if (totalDistance <= MaxTotalDistance)
            {
                distanceLine += StringDecoder.DecryptWithKey376Alt("EYmkW0xdPQ==") + AngleMath.FormatRounded(MaxTotalDistance, 1, true) + StringDecoder.DecryptWithKey376Alt("mG0=");
            }
            else
            {
                distanceLine += StringDecoder.DecryptWithKey376Alt("HLyeW0xdPQ==") + AngleMath.FormatRounded(MaxTotalDistance, 1, true) + StringDecoder.DecryptWithKey376Alt("mG0=");
                distanceLine = ValueMath.WrapString(distanceLine);
            }
            report.Add(distanceLine);
            // Each segment gets -Misclosure times its share of stations or of length. Because the
            // segments split all stations, the corrections add up to -Misclosure. For example, 4
            // of 10 stations with a misclosure of 4.5 gives -1.8.
            for (int i = 1; i < AdjustedPoints.Count; i++)
            {
                if (IsStationNumsAdjust)
                {
                    AdjustedPoints[i].Correction = -Misclosure * AdjustedPoints[i].Count / StationCount;
                }
                else
                {
                    // Distribution by length uses the same share rule. For example, a 0.6 segment
                    // on a 1.5 route with a misclosure of 4.5 gives -1.8.
                    AdjustedPoints[i].Correction = -Misclosure * AdjustedPoints[i].Length / totalDistance;
                }
                AdjustedPoints[i].CorrectedHeightDifference = AdjustedPoints[i].HeightDifference + AdjustedPoints[i].Correction;
                // Heights chain from the previous point; dividing by 1000 returns the segment's
                // scaled difference to the unit of the point values.
                AdjustedPoints[i].Value = AdjustedPoints[i - 1].Value + AdjustedPoints[i].CorrectedHeightDifference / 1000;
            }
        }

        /// <summary>
        /// Writes PreCorrection, the two end points and the flags in the same order the string
        /// constructor reads them, closes the settings with its own separator, and then appends
        /// each station's SerializeRecord text.
        /// </summary>
        public override string outputStrs()
        {
            StringBuilder builder = new StringBuilder();
            // The leading label depends on IsDigital; it sits in front of PreCorrection in the
            // first setting.
            if (IsDigital) builder.Append(StringDecoder.DecryptWithKey209("41ZNX1PvvJo=")); else builder.Append(StringDecoder.DecryptWithKey209("41ZNX3PvvJo="));
            builder.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(StartPoint.Name + StringDecoder.DecryptWithKey209("iw==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey209("zA==") + EndPoint.Name + StringDecoder.DecryptWithKey209("iw==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(IsDoubleSetLevel.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(Type.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(LevelType.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(Is1CmRule.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(Landforms.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            builder.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey209("zA=="));
            // RoundingType is written from the static AngleMath field, so it reflects the current
            // global setting rather than a value stored with this survey.
            builder.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey209("nw=="));
            foreach (LevelStation station in Stations)
            {
                builder.Append(station.SerializeRecord());
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns one header line followed by one line per station from SerializeDetailed, so the
        /// array holds Stations.Count + 1 entries.
        /// </summary>
        public override string[] ConsoleObservationRecord()
        {
            string[] lines = new string[Stations.Count + 1];
            if (IsDigital)
            {
                // In digital mode the header takes one extra column per additional repeat on each
                // side. For example, DigitalRepeatTimes 3 adds columns numbered 2 and 3 twice.
                if (DigitalRepeatTimes > 1)
                    lines[0] = StringDecoder.DecryptWithKey422("");
                else
                    lines[0] = StringDecoder.DecryptWithKey422("nzEpfA==");
                for (int i = 1; i < DigitalRepeatTimes; i++)
                {
                    lines[0] += StringDecoder.DecryptWithKey422("nzEt") + (i + 1).ToString() + StringDecoder.DecryptWithKey422("nnw=");
                }
                if (DigitalRepeatTimes > 1)
                    lines[0] += StringDecoder.DecryptWithKey422("");
                else
                    lines[0] += StringDecoder.DecryptWithKey422("nzEpfA==");
                for (int i = 1; i < DigitalRepeatTimes; i++)
                {
                    lines[0] += StringDecoder.DecryptWithKey422("nzIt") + (i + 1).ToString() + StringDecoder.DecryptWithKey422("nnw=");
                }
                lines[0] += StringDecoder.DecryptWithKey422("");
            }
            else
            {
                lines[0] = StringDecoder.DecryptWithKey422("");
            }
            for (int i = 0; i < StationCount; i++)
            {
                lines[i + 1] = Stations[i].SerializeDetailed();
            }
            return lines;
        }

        /// <summary>
        /// One line per adjusted point. calculate must run first, since AdjustedPointCount reads
        /// AdjustedPoints.
        /// </summary>
        public override string[] ConsoleHeightTable()
        {
            string[] lines = new string[AdjustedPointCount];
            lines[0] = AdjustedPoints[0].Name + StringDecoder.DecryptWithKey476("fzs=") + StartPoint.Value.ToString();
            for (int index = 1; index < AdjustedPointCount; index++)
            {
                lines[index] = AdjustedPoints[index].Name + StringDecoder.DecryptWithKey476("fw==");
                lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey476("fw==");
                // The last line prints EndPoint.Value as stored instead of the computed Value of
                // the final segment.
                if (index == AdjustedPointCount - 1) lines[index] += EndPoint.Value.ToString();
                else lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].Value, 3, false);
            }

            return lines;
        }

        /// <summary>
        /// One line per adjusted point plus a totals line. correctionSum adds up the corrected
        /// height differences, not the corrections.
        /// </summary>
        public override string[] ConsoleDetailedAdjustmentTable()
        {
            double correctionSum = 0.0;
            string[] lines = new string[AdjustedPointCount + 1];
            lines[0] = AdjustedPoints[0].Name + StringDecoder.DecryptWithKey504("ejs7Ozs7") + StartPoint.Value.ToString();
            for (int index = 1; index < AdjustedPointCount; index++)
            {
                lines[index] = AdjustedPoints[index].Name + StringDecoder.DecryptWithKey504("eg==");
                lines[index] += AdjustedPoints[index].Count.ToString() + StringDecoder.DecryptWithKey504("eg==");
                lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].Length, 3, false) + StringDecoder.DecryptWithKey504("eg==");
                lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].HeightDifference, 1, false) + StringDecoder.DecryptWithKey504("eg==");
                lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].Correction, 2, false) + StringDecoder.DecryptWithKey504("eg==");
                lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey504("eg==");
                if (index == AdjustedPointCount - 1) lines[index] += EndPoint.Value.ToString();
                else lines[index] += AngleMath.FormatRounded(AdjustedPoints[index].Value, 3, false);
                correctionSum += AdjustedPoints[index].CorrectedHeightDifference;
            }
            // The totals line shows the station count, route length, total height difference times
            // 1000, -Misclosure (which equals the sum of all corrections), and the corrected sum.
            lines[AdjustedPointCount] = StringDecoder.DecryptWithKey504("o4iROw==") + StationCount.ToString() + StringDecoder.DecryptWithKey504("eg==") + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey504("eg==") + AngleMath.FormatRounded(totalHeightDifference * 1000, 2, false) + StringDecoder.DecryptWithKey504("eg==") + AngleMath.FormatRounded(-Misclosure, 1, false) + StringDecoder.DecryptWithKey504("eg==") + AngleMath.FormatRounded(correctionSum, 1, true) + StringDecoder.DecryptWithKey504("eg==");
            return lines;
        }

        /// <summary>
        /// number is 1-based. The text wraps the station's own ToString and then names the
        /// segment's from and to points. scale is 1.5 when the two names together have at most six
        /// characters and 1 otherwise, and the three cases use different joining strings.
        /// </summary>
        public override string getStationStr(int number, out float scale)
        {
            string text = StringDecoder.DecryptWithKey424("L3NpemU9MTU+") + Stations[number - 1].ToString() + StringDecoder.DecryptWithKey424("Ly9zaXplPgo=");
            string fromName = "";
            string toName = "";
            // With a single station, number 1 takes the first branch, so the to-name is that
            // station's Name rather than EndPoint.Name.
            if (number == 1)
            {
                fromName = StartPoint.Name;
                toName = Stations[number - 1].Name;
            }
            else if (number == StationCount)
            {
                fromName = Stations[number - 2].Name;
                toName = EndPoint.Name;
            }
            else
            {
                fromName = Stations[number - 2].Name;
                toName = Stations[number - 1].Name;
            }

            // For example, names of 3 and 2 characters total 5, which gives the compact form and
            // scale 1.5; a total of 8 takes the middle form.
            if (fromName.Length + toName.Length <= 6)
            {
                text = text + fromName + StringDecoder.DecryptWithKey424("8YaS") + toName;
                scale = 1.5f;
            }
            else if (fromName.Length + toName.Length <= 10)
            {
                text = text + fromName + StringDecoder.DecryptWithKey424("8YaSCg==") + toName;
                scale = 1;
            }
            else
            {
                text = text + fromName + StringDecoder.DecryptWithKey424("GeKGkgo=") + toName;
                scale = 1;
            }

            return text;
        }

        /// <summary>
        /// 修改附合路线两端点名
        /// </summary>
        public override void modifyEndPtNumber(string name)
        {
            // Only the names change. The last station's Name, which calculate copies from
            // EndPoint, keeps its old value until the next calculate.
            if (Type == 1)//单双面水准测量附合路线，修改端点即修改任一端点号
            {
                StartPoint.Name = name;
                EndPoint.Name = name;
            }
            else//观测路线，则修改终点
            {
                EndPoint.Name = name;
            }
        }

        /// <summary>
        /// 移除站点
        /// </summary>
        public override void removeStation(int number)
        {
            // number is 1-based. Every station after the removed one is renumbered down by one,
            // which keeps Number equal to index plus one as the station checks require.
            Stations.RemoveAt(number - 1);
            for (int k = number - 1; k < StationCount; k++)
            {
                Stations[k].Number--;
            }
        }

        /// <summary>
        /// 增加站点
        /// </summary>
        public override void addNewStation(LevelStation station, LevelStation reference = null)
        {
            // The new station goes in just before the last one, so the end station stays last. For
            // example, with 5 stations the new one becomes number 5 and the old last becomes
            // number 6.
            Stations.Insert(StationCount - 1, station);
            station.Number = StationCount - 1;
            Stations[StationCount - 1].Number = StationCount;
        }
    }
}
