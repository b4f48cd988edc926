/*
 * Holds one levelling run as a list of LevelStation records plus survey-wide settings, checks each
 * station's readings against limits, and adjusts the run between a known start height and a known
 * end height. Every setting is static, so parsing one header with the string constructor changes
 * it for all instances. calculate or CalculateAndReport resets limits and totals, reorders the
 * stations, and runs checkStation on each with isCalculating set so the sections get built. It
 * then forms the misclosure and spreads it over those sections. The table builders read Sections,
 * StartPoint and EndPoint, so they need a finished calculation first.
 */
using System.Collections.Generic;

namespace Algorithm {
    /// <summary>
    /// 水准计算类
    /// </summary>
    public class LevelSurvey : LevelCalculationInDegree {

        /// <summary>
        /// 测站数量
        /// </summary>
        public int StationCount {
            // Reads the live count of Stations, so it changes as soon as a pair is inserted or
            // removed; the insert and remove methods depend on this when they renumber.
            get {
                return this.Stations.Count;
            }
        }

        /// <summary>
        /// Counts section rows including the StartPoint entry that calculation places at index 0.
        /// Sections is null until calculate or CalculateAndReport assigns it, so reading this
        /// earlier throws a NullReferenceException.
        /// </summary>
        public int SectionCount {
            get {
                return this.Sections.Count;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance; the string constructor overwrites it from
        /// header field 3, and both serializers write it back in that same position.
        /// </summary>
        public static bool IsRecordMode = true;

        /// <summary>
        /// 是否数字水准仪
        /// </summary>
        public static bool IsDigitalLevel {
            get {
                // Digital handling depends on LevelType alone. The values 2 and 4 select the
                // averaged-distance, no-constant branches in the station checks; every other
                // value, including the default 1, selects the optical branches.
                if (LevelType == 2 || LevelType == 4)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 是否实时检核
        /// </summary>
        public static bool IsCheckAndAlert = true;

        /// <summary>
        /// Only the value 1 has an effect in the code shown: it makes calculateLimitf recompute
        /// ToleranceLimit from the route length, and it makes calculate report the misclosure
        /// lines.
        /// </summary>
        public static int Type = 1;

        /// <summary>
        /// 是否测站数目调整
        /// </summary>
        public static bool IsStationNumsAdjust = true;

        /// <summary>
        /// Drives IsDigitalLevel and also the MaxSideDistance that setInitialParas picks: 1 or 2
        /// give 100, 3 or 4 give 150, and any other value leaves the current limit in place.
        /// </summary>
        public static int LevelType = 1;

        /// <summary>
        /// 后视觉读数常数
        /// </summary>
        public static double BackRuleK = 4687;

        /// <summary>
        /// 前视觉读数常数
        /// </summary>
        public static double ForeRuleK = 4787;

        /// <summary>
        /// 是否光学测微器
        /// </summary>
        public static bool IsOpticalMicrometer = false;

        /// <summary>
        /// 地形类别，1-平坦地区，2-复杂
        /// </summary>
        public static int Landforms = 1;

        /// <summary>
        /// Passed as the first argument to every AngleMath scaling call, so it sets the conversion
        /// for readings, distances and rule constants alike. A header field that fails to parse
        /// sets it to 0.
        /// </summary>
        public static int ReadingUnit = 1;

        /// <summary>
        /// 数字水准仪重复测量次数
        /// </summary>
        public static int DigitalRepeatTimes = 1;

        /// <summary>
        /// 是否计算模式
        /// </summary>
        public static bool isCaluclateMode = false;

        /// <summary>
        /// Compared with the summed route length in calculate. setInitialParas replaces it with
        /// 100, or 150 when Landforms is 2, plus AngleMath.Tolerance, so a value assigned before a
        /// calculation does not survive it.
        /// </summary>
        public double TotalDistanceLimit = 100;

        /// <summary>
        /// Upper bound for the longer of a station's two sight distances; after setInitialParas it
        /// depends on LevelType, as described at that method.
        /// </summary>
        public double MaxSideDistance = 100;

        /// <summary>
        /// 前后视距离差
        /// </summary>
        public double MaxSideDifference = 3;

        /// <summary>
        /// 前后视距离差累积
        /// </summary>
        public double MaxCumulativeDifference = 10;

        /// <summary>
        /// Bound for each red-black reading difference, back and fore, tested after any rule
        /// constant has been added.
        /// </summary>
        public double MaxStationDifference = 3;

        /// <summary>
        /// 红枞高差之差
        /// </summary>
        public double MaxHeightDiffError = 5;

        /// <summary>
        /// 闭合差限差
        /// </summary>
        public double ToleranceLimit = 3;

        /// <summary>
        /// 检测间歇点限差
        /// </summary>
        public double MaxDoubleDifference = 4;

        /// <summary>
        /// Added to the misclosure after the height sum has been multiplied by 1000, so it is in
        /// that scaled unit. It is parsed from header field 0, after the full-width colon.
        /// </summary>
        public double PreCorrection = 0;

        /// <summary>
        /// 本文件所有测站列表
        /// </summary>
        public System.Collections.Generic.List<LevelStation> Stations;

        /// <summary>
        /// 表格项列表
        /// </summary>
        public System.Collections.Generic.List<LevelSegment> Sections;

        /// <summary>
        /// Running sum of scaled mean height differences for the section being built. A station
        /// with RecordType 2 or 3 turns this, sectionStationCount and sectionDistance into a
        /// LevelSegment and zeroes all three.
        /// </summary>
        private double sectionHeightDifference = 0;

        /// <summary>
        /// Number of stations counted into the open section; it becomes LevelSegment.Count and
        /// later weights the station-count correction.
        /// </summary>
        private int sectionStationCount = 0;

        /// <summary>
        /// Sum of StationDistance divided by 1000 for the open section; it becomes
        /// LevelSegment.Length and weights the distance-based correction.
        /// </summary>
        private double sectionDistance = 0;

        /// <summary>
        /// Known starting benchmark. Its Name labels the first station, calculation inserts it as
        /// Sections[0], and its Value seeds the chain of adjusted heights.
        /// </summary>
        public LevelSegment StartPoint;

        /// <summary>
        /// Known closing benchmark. calculate gives its Name to the last station and subtracts its
        /// Value when forming the misclosure, and the tables print its Value on the final row.
        /// </summary>
        public LevelSegment EndPoint;

        /// <summary>
        /// Set by calculate as (route height sum minus end value plus start value) times 1000 plus
        /// PreCorrection; its negation is what the section corrections distribute.
        /// </summary>
        public double Misclosure;

        /// <summary>
        /// Sum of ScaleDownByUnit of each station's mean height difference over one calculation;
        /// the adjustment tables print it multiplied by 1000.
        /// </summary>
        private double totalHeightDifference;

        /// <summary>
        /// Sum of StationDistance divided by 1000 over one calculation; it feeds the limit formula,
        /// the distance check and the length-based corrections.
        /// </summary>
        private double totalDistance;

        /// <summary>
        /// True only while a calculation loops over the stations. The checks then number stations
        /// by Index rather than Number, keep the cumulative sum in cumulativeDifference, and skip
        /// the labelling and intermediate-point steps that index Stations by Number.
        /// </summary>
        private bool isCalculating = false;

        /// <summary>
        /// Running cumulative sight difference, used only while isCalculating is true because the
        /// reordered list no longer holds the previous station at Number-2.
        /// </summary>
        private double cumulativeDifference = 0;

        /// <summary>
        /// Serializes the survey as one string. It writes a prefix chosen by IsDigitalLevel, then
        /// PreCorrection, both benchmarks and the settings in the order header[0] to header[15]
        /// that the string constructor parses, then each station's SerializeRecord output.
        /// StartPoint and EndPoint must be set, so a survey made with the parameterless constructor
        /// throws here until they are assigned.
        /// </summary>
        public override string outputStrs() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // The prefix differs between digital and optical surveys. On reading, header[0] is
            // only split on the full-width colon to get PreCorrection; digital mode is restored
            // from LevelType.
            if (IsDigitalLevel)
                stringBuilder.Append(StringDecoder.DecryptWithKey2("JlZNX2PvvJo="));
            else
                stringBuilder.Append(StringDecoder.DecryptWithKey2("JlZNX0PvvJo="));
            stringBuilder.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey2("CQ=="));

            // Each benchmark becomes one field, header[1] and header[2] on reading, which the
            // constructor passes whole to the LevelSegment string constructor.
            stringBuilder.Append(StartPoint.Name + StringDecoder.DecryptWithKey2("Tg==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey2("CQ==") + EndPoint.Name + StringDecoder.DecryptWithKey2("Tg==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsRecordMode.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(Type.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(LevelType.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsOpticalMicrometer.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(Landforms.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            // RoundingType closes the header; station records follow with no further header field.
            stringBuilder.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey2("Wg=="));

            // Stations go out in their current list order. After a calculation that is the
            // reordered sequence, with the renamed stations and changed record types.
            foreach (LevelStation station in Stations) {
                stringBuilder.Append(station.SerializeRecord());
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sets ToleranceLimit for a route of the given length and returns the formula text shown
        /// beside it. Only Type 1 recomputes the limit, as 14 times the square root of the
        /// distance: 2.25 gives 21. AngleMath.Tolerance is added in every case, so with another
        /// Type each call raises the current value again.
        /// </summary>
        public virtual string CalculateLimitText(double distance) {
            string result = "";
            if (Type == 1) {
                result = StringDecoder.DecryptWithKey201("qLExNOKImkw=");
                this.ToleranceLimit = 14 * System.Math.Sqrt(distance);
            }
            this.ToleranceLimit += AngleMath.Tolerance;
            return result;
        }

        /// <summary>
        /// Builds the adjustment table from the Sections left by the last calculation. Row 0 holds
        /// the start point, rows 1 to SectionCount-1 hold one section each, and a summary row sits
        /// at index SectionCount, so the array has SectionCount+1 entries.
        /// </summary>
        public override string[] ConsoleDetailedAdjustmentTable() {
            double sumDif = 0;
            string[] strings = new string[this.SectionCount + 1];
            // Row 0 names Sections[0], which calculation sets to StartPoint, and shows
            // StartPoint.Value. It throws if Sections is null or empty.
            strings[0] = Sections[0].Name + StringDecoder.DecryptWithKey273("fTs7Ozs7") + StartPoint.Value.ToString();
            for (int i = 1; i < this.SectionCount; i++) {
                strings[i] = Sections[i].Name + StringDecoder.DecryptWithKey273("fQ==");
                strings[i] += Sections[i].Count.ToString() + StringDecoder.DecryptWithKey273("fQ==");
                // Length is printed to 3 decimals, the height differences to 1 and the correction
                // to 2; the boolean argument is false on these columns.
                strings[i] += AngleMath.FormatRounded(Sections[i].Length, 3, false) + StringDecoder.DecryptWithKey273("fQ==");
                strings[i] += AngleMath.FormatRounded(Sections[i].HeightDifference, 1, false) + StringDecoder.DecryptWithKey273("fQ==");
                strings[i] += AngleMath.FormatRounded(Sections[i].Correction, 2, false) + StringDecoder.DecryptWithKey273("fQ==");
                strings[i] += AngleMath.FormatRounded(Sections[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey273("fQ==");
                // The last section shows EndPoint.Value, the known closing height, instead of the
                // Value that the correction chain computed for it.
                if (i == this.SectionCount - 1)
                    strings[i] += EndPoint.Value.ToString();
                else
                    strings[i] += AngleMath.FormatRounded(Sections[i].Value, 3, false);
                // sumDif totals the corrected height differences for the summary row.
                sumDif += Sections[i].CorrectedHeightDifference;
            }
            // Summary row: station count, total distance to 2 decimals, totalHeightDifference
            // times 1000, the negated misclosure, and the corrected sum. Because the corrections
            // are shares of -Misclosure that add up to the whole, the fourth column also equals
            // the total correction.
            strings[this.SectionCount] = StringDecoder.DecryptWithKey273("pIiROw==") + this.StationCount.ToString() + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(totalHeightDifference * 1000, 1, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(-Misclosure, 1, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(sumDif, 1, true) + StringDecoder.DecryptWithKey273("fQ==");
            return strings;
        }

        /// <summary>
        /// Returns the list object itself, not a copy, so callers that add or remove items change
        /// this survey's Stations directly.
        /// </summary>
        public virtual List<LevelStation> GetStations() {
            return this.Stations;
        }

        /// <summary>
        /// Gives the same name to the last two stations. With fewer than two stations the index
        /// becomes negative and the list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public override void modifyEndPtNumber(string name) {
            Stations[this.StationCount - 1].Name = name;
            Stations[this.StationCount - 2].Name = name;
        }

        /// <summary>
        /// Clears every total and partial sum a calculation builds. calculate calls it first, so a
        /// second run neither adds to the first run's totals nor carries a half-built section into
        /// the new Sections list.
        /// </summary>
        private void ResetAccumulators() {
            Misclosure = 0;
            totalHeightDifference = 0;
            totalDistance = 0;

            sectionHeightDifference = 0;
            sectionStationCount = 0;
            sectionDistance = 0;

            isCalculating = false;
            cumulativeDifference = 0;
        }

        /// <summary>
        /// Same test as IsDigitalLevel: true only for LevelType 2 or 4.
        /// </summary>
        public static bool IsCompoundLevelType() {
            if (LevelType == 2 || LevelType == 4)
                return true;
            return false;
        }

        /// <summary>
        /// 检查测站限差是否全部满足校核条件
        /// </summary>
        /// <param name="station">测站数据</param>
        /// <param name="alerts">警报信息</param>
        /// <param name="alert_datas">警报信息详细数据</param>
        /// <returns>是否满足要求</returns>
        public override bool checkStation(LevelStation station, ref string alerts, ref List<string> alert_datas) {
            // isOk starts true and each failing limit sets it false, but no check returns early.
            // Every test runs and appends one entry to alerts and one to alert_datas, plain when
            // within its limit and passed through ValueMath.WrapString when not.
            bool isOk = true;
            string strAlert = "";
            double maxSight = 0, sightSum = 0;
            // When isCaluclateMode is set, the distance, sight-difference and cumulative checks
            // are skipped. StationDistance, SightDifference and CumulativeSightDifference then
            // keep whatever the station already holds, and that StationDistance still feeds the
            // section length below.
            if (!isCaluclateMode) {

                // A digital level supplies repeated distance readings, which are averaged here. An
                // optical level gets each distance from the absolute difference of two readings:
                // First and Second for the back sight, Third and Fourth for the fore sight.
                if (IsDigitalLevel) {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                } else {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // Optical distances are scaled up by ReadingUnit and divided by 10. For a digital
                // level these values are then replaced by ScaleDownByUnit of the averaged
                // distances, so the two instrument types use different conversions of the same
                // fields.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigitalLevel) {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                // Only the longer sight is tested against MaxSideDistance; the sum becomes the
                // station length used for section and route distances.
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (maxSight <= MaxSideDistance) {
                    alerts += StringDecoder.DecryptWithKey87("Zj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("Zj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                station.StationDistance = sightSum;

                // Back minus fore, so a positive value means the back sight was longer. It is
                // stored before testing so the cumulative step below can use it.
                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (System.Math.Abs(sightDifference) <= MaxSideDifference) {
                    alerts += StringDecoder.DecryptWithKey87("bj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("bj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                // Station 1 starts the cumulative sum. During calculation the running total sits
                // in cumulativeDifference. Otherwise it is read from Stations[Number-2], which
                // must be the previous station and must already have been checked, or its stored
                // value is stale.
                if (station.Number == 1) {
                    station.CumulativeSightDifference = sightDifference;
                    if (isCalculating) {
                        cumulativeDifference = station.CumulativeSightDifference;
                    }
                } else {
                    if (isCalculating) {
                        station.CumulativeSightDifference = cumulativeDifference + sightDifference;
                        cumulativeDifference = station.CumulativeSightDifference;
                    } else
                        station.CumulativeSightDifference = sightDifference + Stations[station.Number - 2].CumulativeSightDifference;
                }
                // Worked example: sight differences of 1.2, -0.5 and 2.0 on stations 1 to 3 give
                // cumulative values 1.2, 0.7 and 2.7. Each is tested against
                // MaxCumulativeDifference, which is 10 plus tolerance after setInitialParas.
                double cumulativeSightDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeSightDifference) <= MaxCumulativeDifference) {
                    alerts += StringDecoder.DecryptWithKey87("6IiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("6IiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            // A digital level compares black and red readings directly, so their scaled difference
            // must itself lie within MaxStationDifference; no rule constant is involved.
            if (IsDigitalLevel) {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            } else {
                // For an optical level, BackRuleK or ForeRuleK is added to the scaled
                // black-minus-red difference before the test. A red reading offset by that
                // constant then leaves a small residual: a scaled difference of -4686.6 plus 4687
                // gives 0.4.
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);

                // During calculation the choice follows Index parity: an even Index adds ForeRuleK
                // and an odd Index adds BackRuleK.
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                } else {
                    // Outside calculation the choice follows Number in blocks of two, computed
                    // with integer division. Numbers 1 and 2 give block 1, which is odd, so
                    // BackRuleK; Numbers 3 and 4 give block 2, which is even, so ForeRuleK.
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    }
                }

                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                // The fore side takes the constant the back side did not. With the defaults,
                // station 1 adds 4687 to its back difference and 4787 to its fore difference.
                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                } else {
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    }
                }
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            // Height differences are formed from the raw readings and stored unscaled on the
            // station; the scaled copies are used only for the deviation test.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string strAlert2 = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // For an optical level the red height difference is shifted by the signed gap
            // BackRuleK - ForeRuleK, which is -100 with the defaults. The sign follows the same
            // blocks of two: Numbers 1 and 2 use (-1)^1 and give +100, Numbers 3 and 4 give -100.
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    redHeightDifference += System.Math.Pow(-1, station.Index) * (BackRuleK- ForeRuleK);
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        redHeightDifference += System.Math.Pow(-1, (station.Number + 1) / 2) * (BackRuleK - ForeRuleK);
                    } else {
                        redHeightDifference += System.Math.Pow(-1, station.Number / 2) * (BackRuleK - ForeRuleK);
                    }
                }
                strAlert2 = "";
            }
            // The black-red deviation uses the shifted red value, while the RedHeightDifference
            // stored on the station stays as read.
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxHeightDiffError) {
                alerts += StringDecoder.DecryptWithKey87("xJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z207");
                alert_datas.Add(strAlert2 + StringDecoder.DecryptWithKey87("xJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
            } else {
                isOk = false;
                alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z207"));

                strAlert = strAlert2 + StringDecoder.DecryptWithKey87("xJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + "" + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                alert_datas.Add(ValueMath.WrapString(strAlert));
            }

            // The mean is taken in raw reading units. A digital level uses a plain average; an
            // optical level adds the same alternating gap, converted back with ScaleDownByDigits
            // so it matches the unscaled differences.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Index) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, (station.Number + 1) / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    } else {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    }
                }
            }

            // Labels are set here only outside calculation, from StartPoint for station 1 or from
            // the previous station's Name; calculation sets labels itself while it reorders.
            if (!isCalculating) {
                if (station.Number == 1) {
                    station.Label = StartPoint.Name;
                } else {
                    station.Label = Stations[station.Number - 2].Name;
                }
            }

            // Runs for even Numbers from 4 upward. It compares the fore readings of the pair
            // before, Stations[Number-4] and [Number-3], with the back readings of the current
            // pair, [Number-2] and [Number-1]. This assumes list position equals Number-1, so
            // Number 4 reads positions 0 to 3.
            if (!isCalculating) {
                if (AngleMath.IsEvenNumber(station.Number) && station.Number != 2) {
                    // d_box stays 0 for a digital level. For an optical level it is minus
                    // BackRuleK when Number/2 is even and minus ForeRuleK when odd: Number 6 gives
                    // 3, which is odd, so -ForeRuleK.
                    double d_box = 0;
                    if (!IsDigitalLevel) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            d_box = -BackRuleK;
                        } else {
                            d_box = -ForeRuleK;
                        }
                    }

                    // Each step sums a black and a red reading, adds d_box, scales, adds d_box
                    // again and halves. All four steps use the same d_box.
                    double step1 = Stations[station.Number - 4].ForeBlackReading + Stations[station.Number - 4].ForeRedReading + d_box;
                    step1 = AngleMath.ScaleUpByDigits(ReadingUnit, step1);
                    step1 = (step1 + d_box) / 2;

                    double step2 = Stations[station.Number - 3].ForeBlackReading + Stations[station.Number - 3].ForeRedReading + d_box;
                    step2 = AngleMath.ScaleUpByDigits(ReadingUnit, step2);
                    step2 = (step2 + d_box) / 2;

                    double step3 = Stations[station.Number - 2].BackBlackReading + Stations[station.Number - 2].BackRedReading + d_box;
                    step3 = AngleMath.ScaleUpByDigits(ReadingUnit, step3);
                    step3 = (step3 + d_box) / 2;

                    double step4 = Stations[station.Number - 1].BackBlackReading + Stations[station.Number - 1].BackRedReading + d_box;
                    step4 = AngleMath.ScaleUpByDigits(ReadingUnit, step4);
                    step4 = (step4 + d_box) / 2;

                    // Worked example: steps of 1500.2, 1498.0, 1600.5 and 1599.1 give 2.2 minus
                    // 1.4, so d_inte is 0.8, within the default 4 plus tolerance.
                    double d_inte = step1 - step2 - (step3 - step4);
                    if (System.Math.Abs(d_inte) <= MaxDoubleDifference) {
                        alerts += StringDecoder.DecryptWithKey87("xJR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z207");
                        alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                    } else {
                        isOk = false;
                        alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z207"));

                        strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + "" + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                        alert_datas.Add(ValueMath.WrapString(strAlert));
                    }
                }
            }
            // Sections exists only once a calculation has assigned it, and it stays assigned
            // afterwards, so later checks also append to it. Each station adds its scaled mean
            // height, one count and StationDistance divided by 1000 to the open section.
            if (this.Sections != null) {
                sectionHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                sectionStationCount++;
                sectionDistance += station.StationDistance / 1000;
                // A RecordType of 2 or 3 closes the section under this station's Name. For
                // example, six stations with RecordType 2 on stations 3 and 6 add two
                // three-station sections after Sections[0].
                if (station.RecordType == 2 || station.RecordType == 3) {
                    LevelSegment tableItem = new LevelSegment(station.Name, sectionStationCount, sectionDistance, sectionHeightDifference);
                    this.Sections.Add(tableItem);
                    sectionHeightDifference = 0;
                    sectionStationCount = 0;
                    sectionDistance = 0;
                }
            }

            // True only if every limit tested above held.
            return isOk;
        }

        /// <summary>
        /// Same effect as modifyEndPtNumber: the final two stations share the given name, and fewer
        /// than two stations makes the indexer throw.
        /// </summary>
        public virtual void SetEndStationNumber(string name) {
            Stations[this.StationCount - 1].Name = name;
            Stations[this.StationCount - 2].Name = name;
        }

        /// <summary>
        /// Returns false at the first station with RecordType 2 and true otherwise, including for
        /// an empty list; calculate then marks every station 2, so each becomes its own section.
        /// </summary>
        public bool HasNoBackSightStations() {
            for (int i = 0; i < this.StationCount; i++) {
                if (Stations[i].RecordType == 2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Produces the same text as outputStrs, field for field. A new setting has to go into both
        /// and into the matching header index in the string constructor.
        /// </summary>
        public virtual string ToFileString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (IsDigitalLevel)
                stringBuilder.Append(StringDecoder.DecryptWithKey2("JlZNX2PvvJo="));
            else
                stringBuilder.Append(StringDecoder.DecryptWithKey2("JlZNX0PvvJo="));
            stringBuilder.Append(PreCorrection.ToString() + StringDecoder.DecryptWithKey2("CQ=="));

            stringBuilder.Append(StartPoint.Name + StringDecoder.DecryptWithKey2("Tg==") + StartPoint.Value.ToString() + StringDecoder.DecryptWithKey2("CQ==") + EndPoint.Name + StringDecoder.DecryptWithKey2("Tg==") + EndPoint.Value.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsRecordMode.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsCheckAndAlert.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(Type.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsStationNumsAdjust.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(LevelType.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(BackRuleK.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(ForeRuleK.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(IsOpticalMicrometer.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(Landforms.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(ReadingUnit.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(DigitalRepeatTimes.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(isCaluclateMode.ToString() + StringDecoder.DecryptWithKey2("CQ=="));
            stringBuilder.Append(AngleMath.RoundingType.ToString() + StringDecoder.DecryptWithKey2("Wg=="));

            foreach (LevelStation station in Stations) {
                stringBuilder.Append(station.SerializeRecord());
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns IsDigitalLevel, which depends only on the static LevelType, so every instance
        /// answers the same.
        /// </summary>
        public virtual bool IsDigitalMode() {
            return IsDigitalLevel;
        }

        /// <summary>
        /// Returns a header line followed by one SerializeDetailed line per station, in current
        /// list order, so the array has Stations.Count + 1 entries. The header gets content only
        /// for a digital level and grows with DigitalRepeatTimes; an optical survey gets an empty
        /// header line.
        /// </summary>
        public virtual string[] BuildObservationLines() {
            string[] strings = new string[Stations.Count + 1];
            if (IsDigitalLevel) {
                // With more than one repeat the first title is a fixed literal; with a single
                // reading a different fixed StringDecoder text is used.
                if (DigitalRepeatTimes > 1)
                    strings[0] = "重测次数K1";
                else
                    strings[0] = StringDecoder.DecryptWithKey470("KzEpfA==");
                // Adds one column per extra repeat, numbered from 2: DigitalRepeatTimes 3 adds
                // columns 2 and 3, while 0 or 1 adds none.
                for (int i = 1; i < DigitalRepeatTimes; i++) {
                    strings[0] += StringDecoder.DecryptWithKey470("KzEt") + (i + 1).ToString() + StringDecoder.DecryptWithKey470("Knw=");
                }
                if (DigitalRepeatTimes > 1)
                    strings[0] += "(K1<_{拾背_^页両西)";
                else
                    strings[0] += StringDecoder.DecryptWithKey470("KzIpfA==");
                // The second group repeats the same numbering after its own title, so both groups
                // have DigitalRepeatTimes columns.
                for (int i = 1; i < DigitalRepeatTimes; i++) {
                    strings[0] += StringDecoder.DecryptWithKey470("KzIt") + (i + 1).ToString() + StringDecoder.DecryptWithKey470("Knw=");
                }
                strings[0] += "";
            } else {
                strings[0] = "";
            }

            // Station i goes to position i+1, after the header.
            for (int i = 0; i < this.StationCount; i++) {
                strings[i + 1] = Stations[i].SerializeDetailed();
            }

            return strings;
        }

        /// <summary>
        /// The version calculate uses. For Type 1 the limit becomes 14 times the square root of the
        /// route length, so a distance of 4 gives 28 before AngleMath.Tolerance is added; the
        /// returned text appears in the misclosure line.
        /// </summary>
        public override string calculateLimitf(double distance) {
            string strFormula = "";
            if (Type == 1) {
                strFormula = StringDecoder.DecryptWithKey201("qLExNOKImkw=");
                ToleranceLimit = 14 * System.Math.Sqrt(distance);
            }
            ToleranceLimit += AngleMath.Tolerance;
            return strFormula;
        }

        /// <summary>
        /// Reports the static isCaluclateMode flag, under which the station checks skip the
        /// distance tests.
        /// </summary>
        public virtual bool IsCalculateModeEnabled() {
            return isCaluclateMode;
        }

        /// <summary>
        /// Builds the same lines as BuildObservationLines: a header that depends on
        /// DigitalRepeatTimes for a digital level, then one detailed line per station.
        /// </summary>
        public override string[] ConsoleObservationRecord() {
            string[] strings = new string[Stations.Count + 1];
            if (IsDigitalLevel) {
                if (DigitalRepeatTimes > 1)
                    strings[0] = "重测次数K1";
                else
                    strings[0] = StringDecoder.DecryptWithKey470("KzEpfA==");
                // DigitalRepeatTimes 4 adds three columns, numbered 2 to 4.
                for (int i = 1; i < DigitalRepeatTimes; i++) {
                    strings[0] += StringDecoder.DecryptWithKey470("KzEt") + (i + 1).ToString() + StringDecoder.DecryptWithKey470("Knw=");
                }
                if (DigitalRepeatTimes > 1)
                    strings[0] += "(K1<_{拾背_^页両西)";
                else
                    strings[0] += StringDecoder.DecryptWithKey470("KzIpfA==");
                for (int i = 1; i < DigitalRepeatTimes; i++) {
                    strings[0] += StringDecoder.DecryptWithKey470("KzIt") + (i + 1).ToString() + StringDecoder.DecryptWithKey470("Knw=");
                }
                strings[0] += "";
            } else {
                strings[0] = "";
            }

            // The station lines follow the header in current list order, which after a calculation
            // is the reordered sequence.
            for (int i = 0; i < this.StationCount; i++) {
                strings[i + 1] = Stations[i].SerializeDetailed();
            }
            return strings;
        }

        public virtual bool IsCheckAndAlertEnabled() {
            return IsCheckAndAlert;
        }

        /// <summary>
        /// Same table as ConsoleDetailedAdjustmentTable, SectionCount+1 rows ending in the summary
        /// row. It throws if Sections is null or empty, because row 0 reads Sections[0].
        /// </summary>
        public virtual string[] BuildAdjustmentTable() {
            double correctionSum = 0;
            string[] result = new string[this.SectionCount + 1];
            result[0] = Sections[0].Name + StringDecoder.DecryptWithKey273("fTs7Ozs7") + StartPoint.Value.ToString();
            for (int i = 1; i < this.SectionCount; i++) {
                result[i] = Sections[i].Name + StringDecoder.DecryptWithKey273("fQ==");
                result[i] += Sections[i].Count.ToString() + StringDecoder.DecryptWithKey273("fQ==");
                result[i] += AngleMath.FormatRounded(Sections[i].Length, 3, false) + StringDecoder.DecryptWithKey273("fQ==");
                result[i] += AngleMath.FormatRounded(Sections[i].HeightDifference, 1, false) + StringDecoder.DecryptWithKey273("fQ==");
                result[i] += AngleMath.FormatRounded(Sections[i].Correction, 2, false) + StringDecoder.DecryptWithKey273("fQ==");
                result[i] += AngleMath.FormatRounded(Sections[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey273("fQ==");
                // The last row prints EndPoint.Value rather than the chained Value of that
                // section.
                if (i == SectionCount- 1)
                    result[i] += EndPoint.Value.ToString();
                else
                    result[i] += AngleMath.FormatRounded(Sections[i].Value, 3, false);
                // Accumulates CorrectedHeightDifference, which appears as the last summary column
                // next to the negated misclosure.
                correctionSum += Sections[i].CorrectedHeightDifference;
            }
            // Totals row: station count, route length, raw height sum times 1000, total correction
            // as -Misclosure, and the corrected sum.
            result[this.SectionCount] = StringDecoder.DecryptWithKey273("pIiROw==") + this.StationCount.ToString() + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(totalHeightDifference * 1000, 1, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(-Misclosure, 1, false) + StringDecoder.DecryptWithKey273("fQ==") + AngleMath.FormatRounded(correctionSum, 1, true) + StringDecoder.DecryptWithKey273("fQ==");
            return result;
        }

        public override bool getIsCaluclateMode() => isCaluclateMode;

        /// <summary>
        /// Height list with one line per Sections entry: the start point with its known height,
        /// then each section's corrected height difference and adjusted height, the last showing
        /// EndPoint.Value. It has no summary row, so the array length is SectionCount.
        /// </summary>
        public override string[] ConsoleHeightTable() {
            string[] strings = new string[this.SectionCount];
            strings[0] = Sections[0].Name + StringDecoder.DecryptWithKey354("7Ts=");
            strings[0] += StartPoint.Value.ToString();
            for (int i = 1; i < this.SectionCount; i++) {
                strings[i] = Sections[i].Name + StringDecoder.DecryptWithKey354("7Q==");
                strings[i] += AngleMath.FormatRounded(Sections[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey354("7Q==");
                if (i == this.SectionCount - 1)
                    strings[i] += EndPoint.Value.ToString();
                else
                    strings[i] += AngleMath.FormatRounded(Sections[i].Value, 3, false);
            }
            return strings;
        }

        /// <summary>
        /// 添加一个测站（前视后视）到倒数第二个测站处
        /// </summary>
        /// <param name="first">后视测站数据</param>
        /// <param name="later">前视测站数据</param>
        public virtual void InsertStationPair(LevelStation first, LevelStation later) {
            // Places the new pair in front of the last two stations. With n stations before the
            // call, first goes to position n-2 and later to n-1, pushing the old final pair to n
            // and n+1. Fewer than two stations makes Insert throw ArgumentOutOfRangeException.
            int n = this.StationCount;
            this.Stations.Insert(n - 2, first);
            this.Stations.Insert(n - 1, later);
            // StationCount is already n+2 here. With four stations before the call, the new pair
            // becomes Numbers 3 and 4 and the old pair 5 and 6; earlier stations keep their
            // Numbers.
            first.Number = this.StationCount - 3;
            later.Number = this.StationCount - 2;
            this.Stations[this.StationCount - 2].Number = this.StationCount - 1;
            this.Stations[this.StationCount - 1].Number = this.StationCount - 0;
        }

        public override bool getIsCheckAndAlert() => IsCheckAndAlert;

        /// <summary>
        /// 不带参数的构造
        /// </summary>
        public LevelSurvey() {
            // Leaves StartPoint, EndPoint and Sections null; they must be assigned before
            // serializing or building tables. LevelStation.Mode gets the same value as in the
            // string constructor.
            Stations = new List<LevelStation>();
            LevelStation.Mode = 41;
        }

        /// <summary>
        /// Parses a survey from text: parts separated by '/', the first holding header fields
        /// separated by '|', each later part one station. Fields are read by position, so a header
        /// with fewer than 16 fields throws IndexOutOfRangeException, as does a header[0] with no
        /// full-width colon.
        /// </summary>
        public LevelSurvey(string content) {
            Stations = new List<LevelStation>();
            LevelStation.Mode = 41;
            string[] parts = content.Split('/');
            string[] header = parts[0].Split('|');
            // Parse failures are not reported: TryParse stores 0, so a corrupt numeric field
            // yields 0 for PreCorrection, Type, LevelType, a rule constant and so on.
            double.TryParse(header[0].Split('：')[1], out PreCorrection);
            StartPoint = new LevelSegment(header[1]);
            EndPoint = new LevelSegment(header[2]);
            // Each boolean setting is true only when its field equals one fixed string exactly;
            // any other text gives false.
            IsRecordMode = header[3] == StringDecoder.DecryptWithKey316("EXJ1ZQ==");
            IsCheckAndAlert = header[4] == StringDecoder.DecryptWithKey316("EXJ1ZQ==");
            int.TryParse(header[5], out Type);
            IsStationNumsAdjust = header[6] == StringDecoder.DecryptWithKey316("EXJ1ZQ==");
            // LevelType is parsed before IsDigitalLevel is read below, so the digital flag copied
            // to LevelStation follows this header.
            int.TryParse(header[7], out LevelType);
            double.TryParse(header[8], out BackRuleK);
            double.TryParse(header[9], out ForeRuleK);
            IsOpticalMicrometer = header[10] == StringDecoder.DecryptWithKey316("EXJ1ZQ==");
            int.TryParse(header[11], out Landforms);
            int.TryParse(header[12], out ReadingUnit);
            int.TryParse(header[13], out DigitalRepeatTimes);
            isCaluclateMode = header[14] == StringDecoder.DecryptWithKey316("EXJ1ZQ==");
            int.TryParse(header[15], out AngleMath.RoundingType);
            // These statics are set before any station part is parsed, so any use of them while
            // the stations are built sees this header's values.
            LevelStation.IsDigital = IsDigitalLevel;
            LevelStation.DigitalRepeatTimes = DigitalRepeatTimes;
            // Parts of length 0 or 1, such as the empty text after a trailing '/', are skipped. i
            // is still the part position, so a skipped part leaves a gap in the numbers passed to
            // LevelStation.
            for (int i = 1; i < parts.Length; i++) {
                if (parts[i].Length > 1)
                    Stations.Add(new LevelStation(i, parts[i]));
            }
        }

        /// <summary>
        /// 检查测站限差是否全部满足校核条件
        /// </summary>
        /// <param name="station">测站数据</param>
        /// <param name="alerts">警报信息</param>
        /// <param name="alert_datas">警报信息详细数据</param>
        /// <returns>是否满足要求</returns>
        public virtual bool CheckStationRecord(LevelStation station, ref string alerts, ref System.Collections.Generic.List<string> alert_datas) {
            // Follows the same steps as checkStation, including its writes to the station and to
            // the section accumulators, so both give the same result and side effects for the same
            // input and state.
            bool isOk = true;
            string strAlert = "";
            double maxSight = 0, sightSum = 0;
            // The distance block is skipped in calculate mode, so StationDistance keeps its
            // earlier value and that value still goes into the section length.
            if (!isCaluclateMode) {
                if (IsDigitalLevel) {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                } else {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }

                // The optical value divided by 10 is replaced entirely when the level is digital;
                // only one conversion applies.
                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigitalLevel) {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                // The limit is inclusive: a longer sight equal to MaxSideDistance passes.
                if (maxSight <= MaxSideDistance) {
                    alerts += StringDecoder.DecryptWithKey87("Zj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("Zj0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                station.StationDistance = sightSum;

                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (System.Math.Abs(sightDifference) <= MaxSideDifference) {
                    alerts += StringDecoder.DecryptWithKey87("bj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("bj0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                if (station.Number == 1) {
                    //新的视距差累积=前一视距差累积+(本站前视視距-本站后距距视距)
                    station.CumulativeSightDifference = sightDifference;
                    // In calculation the total stays in the field, because Stations[Number-2] is
                    // no longer the previous visited station once the list has been reordered.
                    if (isCalculating) {
                        cumulativeDifference = station.CumulativeSightDifference;
                    }
                } else {
                    // Outside calculation, checking stations out of order gives a sum built from
                    // whatever the previous station last stored.
                    if (isCalculating) {
                        station.CumulativeSightDifference = cumulativeDifference + sightDifference;
                        cumulativeDifference = station.CumulativeSightDifference;
                    } else
                        station.CumulativeSightDifference = sightDifference + Stations[station.Number - 2].CumulativeSightDifference;
                }
                double cumulativeSightDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeSightDifference) <= MaxCumulativeDifference) {
                    alerts += StringDecoder.DecryptWithKey87("6IiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("6IiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey87("Zzs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey87("Zzs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            // The digital branch stores each scaled difference unchanged and tests it as is.
            if (IsDigitalLevel) {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            } else {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                // Example under calculation: Index 4 is even, so the back difference adds
                // ForeRuleK and the fore difference adds BackRuleK.
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                } else {
                    // Example outside calculation: Number 5 gives (5+1)/2 = 3, odd, so BackRuleK;
                    // Number 8 gives 8/2 = 4, even, so ForeRuleK.
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    }
                }

                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                // The fore side always takes the opposite constant of the back side chosen above
                // for the same station.
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                } else {
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    }
                }

                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey87("Z207"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey87("QSvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + "" + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }
            //检查计算出的高差之差
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string strAlert2 = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // During calculation Index is the exponent, so the sign flips on every station of the
            // reordered sequence instead of every second Number: Index 1 gives +100 and Index 2
            // gives -100 with the defaults.
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    redHeightDifference += System.Math.Pow(-1, station.Index) * (BackRuleK - ForeRuleK);
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        redHeightDifference += System.Math.Pow(-1, (station.Number + 1) / 2) * (BackRuleK - ForeRuleK);
                    } else {
                        redHeightDifference += System.Math.Pow(-1, station.Number / 2) * (BackRuleK - ForeRuleK);
                    }
                }
                strAlert2 = "";
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxHeightDiffError) {
                alerts += StringDecoder.DecryptWithKey87("xJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z207");
                alert_datas.Add(strAlert2 + StringDecoder.DecryptWithKey87("xJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
            } else {
                isOk = false;
                alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey87("Z207"));

                strAlert = strAlert2 + StringDecoder.DecryptWithKey87("xJRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + "" + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                alert_datas.Add(ValueMath.WrapString(strAlert));
            }

            // The stored mean is in raw reading units; the section sum below scales it up with
            // ScaleUpByDigits.
            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Index) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, (station.Number + 1) / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    } else {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    }
                }
            }

            // Station 1 takes StartPoint.Name, so StartPoint must be set before any station is
            // checked outside calculation.
            if (!isCalculating) {
                if (station.Number == 1) {
                    station.Label = StartPoint.Name;
                } else {
                    station.Label = Stations[station.Number - 2].Name;
                }
            }

            // Stations numbered 2 or odd have no earlier pair to compare, so the
            // intermediate-point test starts at Number 4.
            if (!isCalculating) {
                if (AngleMath.IsEvenNumber(station.Number) && station.Number != 2) {
                    double d_box = 0;
                    if (!IsDigitalLevel) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            d_box = -BackRuleK;
                        } else {
                            d_box = -ForeRuleK;
                        }
                    }

                    // Worked index example for Number 6: positions 2 and 3 give the fore readings,
                    // and positions 4 and 5 the back readings.
                    double step1 = Stations[station.Number - 4].ForeBlackReading + Stations[station.Number - 4].ForeRedReading + d_box;
                    step1 = AngleMath.ScaleUpByDigits(ReadingUnit, step1);
                    step1 = (step1 + d_box) / 2;

                    double step2 = Stations[station.Number - 3].ForeBlackReading + Stations[station.Number - 3].ForeRedReading + d_box;
                    step2 = AngleMath.ScaleUpByDigits(ReadingUnit, step2);
                    step2 = (step2 + d_box) / 2;

                    double step3 = Stations[station.Number - 2].BackBlackReading + Stations[station.Number - 2].BackRedReading + d_box;
                    step3 = AngleMath.ScaleUpByDigits(ReadingUnit, step3);
                    step3 = (step3 + d_box) / 2;

                    double step4 = Stations[station.Number - 1].BackBlackReading + Stations[station.Number - 1].BackRedReading + d_box;
                    step4 = AngleMath.ScaleUpByDigits(ReadingUnit, step4);
                    step4 = (step4 + d_box) / 2;

                    // The test passes when |d_inte| is at most MaxDoubleDifference, 4 plus
                    // AngleMath.Tolerance after setInitialParas.
                    double d_inte = step1 - step2 - (step3 - step4);
                    if (System.Math.Abs(d_inte) <= MaxDoubleDifference) {
                        alerts += StringDecoder.DecryptWithKey87("xJR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z207");
                        alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z23iiaQ=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207"));
                    } else {
                        isOk = false;
                        alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey87("xJR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey87("Z207"));

                        strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + "" + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey87("Z207");
                        alert_datas.Add(ValueMath.WrapString(strAlert));
                    }
                }
            }

            // Sections is null on a fresh instance, so stations checked before the first
            // calculation add no sections.
            if (this.Sections != null) {
                sectionHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                sectionStationCount++;
                sectionDistance += station.StationDistance / 1000;
                // The closed section is named after the closing station, and its accumulators
                // restart at zero for the next one.
                if (station.RecordType == 2 || station.RecordType == 3) {
                    LevelSegment tableItem = new LevelSegment(station.Name, sectionStationCount, sectionDistance, sectionHeightDifference);
                    this.Sections.Add(tableItem);
                    sectionHeightDifference = 0;
                    sectionStationCount = 0;
                    sectionDistance = 0;
                }
            }
            // The outcome reflects all the limits together; the per-limit detail lives only in
            // alerts and alert_datas.
            return isOk;
        }


        /// <summary>
        /// 检查测站限差是否全部满足校核条件
        /// </summary>
        /// <param name="station">测站数据</param>
        /// <param name="alerts">警报信息</param>
        /// <param name="alert_datas">警报信息详细数据</param>
        /// <returns>是否满足要求</returns>
        public override bool checkSingleStation(LevelStation station, ref string alerts, ref List<string> alert_datas) {
            // Differs from checkStation in the cumulative step. There the sum is rebuilt from
            // scratch over Stations[0] to Stations[Number-2] plus this station, ignoring
            // isCalculating and stored cumulative values, so earlier stations need not have been
            // checked first. Its message strings come from a different StringDecoder call than
            // checkStation's.
            bool isOk = true;
            string strAlert = "";
            double maxSight = 0, sightSum = 0;
            if (!isCaluclateMode) {

                if (IsDigitalLevel) {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                } else {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }

                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigitalLevel) {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (maxSight <= MaxSideDistance) {
                    // The passing entry for each limit is formatted as in checkStation; the
                    // failing entry inserts one more fixed string between the value and the limit.
                    alerts += StringDecoder.DecryptWithKey475("UD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("UD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                // The station length is stored before the cumulative loop, which recomputes
                // distances only for earlier stations.
                station.StationDistance = sightSum;

                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (System.Math.Abs(sightDifference) <= MaxSideDifference) {
                    alerts += StringDecoder.DecryptWithKey475("WD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("WD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                //新的视距差累积=前一视距差累积+(本站前视視距-本站后距距视距)
                station.CumulativeSightDifference = sightDifference;

                double cumulativeSightDifference;
                // Covers positions 0 to Number-2 and does not run for Number 1. Each earlier
                // station's BackDistance and ForeDistance are recomputed and written back, and the
                // work grows with Number.
                for (int i = 0; i <= station.Number - 2; i++) {
                    LevelStation previous = Stations[i];
                    if (IsDigitalLevel) {
                        previous.BackDistance = AngleMath.AverageOfValues(previous.BackDistances);
                        previous.ForeDistance = AngleMath.AverageOfValues(previous.ForeDistances);
                    } else {
                        previous.BackDistance = System.Math.Abs(previous.FirstReading - previous.SecondReading);
                        previous.ForeDistance = System.Math.Abs(previous.ThirdReading - previous.FourthReading);
                    }

                    double previousFirst = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10;
                    double previousSecond = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10;
                    if (IsDigitalLevel) {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }

                    // sightDifference is reused for the earlier station's value; this station's
                    // own value is already in SightDifference and in the starting sum.
                    sightDifference = previousFirst - previousSecond;
                    station.CumulativeSightDifference += sightDifference;
                }

                // Worked example: earlier differences of 1.2 and -0.5 plus this station's 2.0 give
                // 2.7, the same value the running sum would give.
                cumulativeSightDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeSightDifference) <= MaxCumulativeDifference) {
                    alerts += StringDecoder.DecryptWithKey475("3oiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("3oiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            // The red-black tests match checkStation's branch for branch; only the message strings
            // differ.
            if (IsDigitalLevel) {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            } else {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                // Parity follows Index during calculation and the Number blocks otherwise, exactly
                // as in the other check methods.
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                } else {
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    }
                }

                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                } else {
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    }
                }

                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

            }

            // The height-difference and mean steps below match checkStation's, so stored values
            // agree whichever method checked the station.
            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string strAlert2 = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    redHeightDifference += System.Math.Pow(-1, station.Index) * (BackRuleK - ForeRuleK);
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        redHeightDifference += System.Math.Pow(-1, (station.Number + 1) / 2) * (BackRuleK - ForeRuleK);
                    } else {
                        redHeightDifference += System.Math.Pow(-1, station.Number / 2) * (BackRuleK - ForeRuleK);
                    }
                }
                strAlert2 = "";
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxHeightDiffError) {
                alerts += StringDecoder.DecryptWithKey475("8pRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW07");
                alert_datas.Add(strAlert2 + StringDecoder.DecryptWithKey475("8pRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
            } else {
                isOk = false;
                alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW07"));

                strAlert = strAlert2 + StringDecoder.DecryptWithKey475("8pRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                alert_datas.Add(ValueMath.WrapString(strAlert));
            }

            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Index) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, (station.Number + 1) / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    } else {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    }
                }
            }

            if (!isCalculating) {
                if (station.Number == 1) {
                    station.Label = StartPoint.Name;
                } else {
                    station.Label = Stations[station.Number - 2].Name;
                }
            }

            // Same condition as the nested tests in checkStation: outside calculation, even
            // Numbers from 4 upward.
            if (!isCalculating && AngleMath.IsEvenNumber(station.Number) && station.Number != 2) {
                double d_box = 0;
                if (!IsDigitalLevel) {
                    if (AngleMath.IsEvenNumber(station.Number / 2)) {
                        d_box = -BackRuleK;
                    } else {
                        d_box = -ForeRuleK;
                    }
                }

                double step1 = Stations[station.Number - 4].ForeBlackReading + Stations[station.Number - 4].ForeRedReading + d_box;
                step1 = AngleMath.ScaleUpByDigits(ReadingUnit, step1);
                step1 = (step1 + d_box) / 2;

                double step2 = Stations[station.Number - 3].ForeBlackReading + Stations[station.Number - 3].ForeRedReading + d_box;
                step2 = AngleMath.ScaleUpByDigits(ReadingUnit, step2);
                step2 = (step2 + d_box) / 2;

                double step3 = Stations[station.Number - 2].BackBlackReading + Stations[station.Number - 2].BackRedReading + d_box;
                step3 = AngleMath.ScaleUpByDigits(ReadingUnit, step3);
                step3 = (step3 + d_box) / 2;

                double step4 = Stations[station.Number - 1].BackBlackReading + Stations[station.Number - 1].BackRedReading + d_box;
                step4 = AngleMath.ScaleUpByDigits(ReadingUnit, step4);
                step4 = (step4 + d_box) / 2;

                // Worked example: steps of 10, 8, 12 and 11 give 2 - 1, so d_inte is 1.
                double d_inte = step1 - step2 - (step3 - step4);
                if (System.Math.Abs(d_inte) <= MaxDoubleDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            // Appends to Sections whenever it exists, as the other check methods do.
            if (this.Sections != null) {
                sectionHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                sectionStationCount++;
                sectionDistance += station.StationDistance / 1000;
                if (station.RecordType == 2 || station.RecordType == 3) {
                    LevelSegment tableItem = new LevelSegment(station.Name, sectionStationCount, sectionDistance, sectionHeightDifference);
                    this.Sections.Add(tableItem);
                    sectionHeightDifference = 0;
                    sectionStationCount = 0;
                    sectionDistance = 0;
                }
            }

            // True only if every limit held.
            return isOk;
        }

        /// <summary>
        /// Returns the live list, not a copy, as GetStations does.
        /// </summary>
        public override System.Collections.Generic.List<LevelStation> getStations() => Stations;

        public override double getPreCorrection() => PreCorrection;

        /// <summary>
        /// Returns the value parsed from header field 0 or assigned directly.
        /// </summary>
        public virtual double ReadPreCorrection() => PreCorrection;

        public override bool getIsDigitalLevel() => IsDigitalLevel;

        /// <summary>
        /// Same value as StationCount.
        /// </summary>
        public int GetStationTotal() {
            return this.Stations.Count;
        }

        /// <summary>
        /// Same lines as ConsoleHeightTable: SectionCount entries, needing a finished calculation.
        /// </summary>
        public virtual string[] BuildHeightLines() {
            string[] strings = new string[this.SectionCount];
            strings[0] = Sections[0].Name + StringDecoder.DecryptWithKey354("7Ts=");
            strings[0] += StartPoint.Value.ToString();
            for (int i = 1; i < this.SectionCount; i++) {
                strings[i] = Sections[i].Name + StringDecoder.DecryptWithKey354("7Q==");
                strings[i] += AngleMath.FormatRounded(Sections[i].CorrectedHeightDifference, 1, false) + StringDecoder.DecryptWithKey354("7Q==");
                if (i == this.SectionCount - 1)
                    strings[i] += EndPoint.Value.ToString();
                else
                    strings[i] += AngleMath.FormatRounded(Sections[i].Value, 3, false);
            }
            return strings;
        }

        /// <summary>
        /// Removes the pair at positions stationNumber-1 and stationNumber, then lowers by 2 the
        /// Number of every later station. Six stations with stationNumber 3 lose Numbers 3 and 4,
        /// and old 5 and 6 become 3 and 4. A negative index throws ArgumentOutOfRangeException; a
        /// range past the end throws ArgumentException.
        /// </summary>
        public virtual void RemoveStationPair(int stationNumber) {
            Stations.RemoveRange(stationNumber - 1, 2);
            for (int i = stationNumber - 1; i < this.StationCount; i++) {
                Stations[i].Number -= 2;
            }
        }

        /// <summary>
        /// Restores every limit to its default and widens each by AngleMath.Tolerance, the same as
        /// setInitialParas, which every calculation runs first.
        /// </summary>
        public virtual void ResetTolerances() {
            // Both branches assign 100, so Type has no effect on this limit.
            if (Type == 1) TotalDistanceLimit = 100; else TotalDistanceLimit = 100;
            // Landforms 2 multiplies the limit by 1.5, giving 150 before the tolerance is added.
            if (Landforms == 2)
                TotalDistanceLimit *= 1.5;

            // A LevelType outside 1 to 4 leaves MaxSideDistance unchanged; tolerance is still
            // added below, so repeated calls with such a type keep raising it.
            switch (LevelType) {
                case 1:
                case 2:
                    MaxSideDistance = 100;
                    break;
                case 3:
                case 4:
                    MaxSideDistance = 150;
                    break;
            }

            MaxSideDifference = 3;
            MaxCumulativeDifference = 10;
            MaxStationDifference = 3;
            MaxHeightDiffError = 5;
            MaxDoubleDifference = 4;

            // Each limit is widened once per call; a Tolerance of 0.5 gives MaxSideDifference 3.5
            // and TotalDistanceLimit 100.5.
            TotalDistanceLimit += AngleMath.Tolerance;
            MaxSideDistance += AngleMath.Tolerance;
            MaxSideDifference += AngleMath.Tolerance;
            MaxCumulativeDifference += AngleMath.Tolerance;
            MaxStationDifference += AngleMath.Tolerance;
            MaxHeightDiffError += AngleMath.Tolerance;
            MaxDoubleDifference += AngleMath.Tolerance;
        }

        /// <summary>
        /// Called at the start of every calculation, so limits assigned to the fields beforehand
        /// are replaced by these defaults plus AngleMath.Tolerance.
        /// </summary>
        public override void setInitialParas() {
            if (Type == 1) TotalDistanceLimit = 100; else TotalDistanceLimit = 100;
            if (Landforms == 2)
                TotalDistanceLimit *= 1.5;

            // LevelType 3 or 4 allows 150 per sight and 1 or 2 allow 100; other values keep the
            // previous limit.
            switch (LevelType) {
                case 1:
                case 2:
                    MaxSideDistance = 100;
                    break;
                case 3:
                case 4:
                    MaxSideDistance = 150;
                    break;
            }

            MaxSideDifference = 3;
            MaxCumulativeDifference = 10;
            MaxStationDifference = 3;
            MaxHeightDiffError = 5;
            MaxDoubleDifference = 4;

            // Tolerance is added after the defaults, so a run always starts from the same widened
            // limits whatever the previous run left.
            TotalDistanceLimit += AngleMath.Tolerance;
            MaxSideDistance += AngleMath.Tolerance;
            MaxSideDifference += AngleMath.Tolerance;
            MaxCumulativeDifference += AngleMath.Tolerance;
            MaxStationDifference += AngleMath.Tolerance;
            MaxHeightDiffError += AngleMath.Tolerance;
            MaxDoubleDifference += AngleMath.Tolerance;
        }

        /// <summary>
        /// Builds display text for the station at 1-based position sid: its ToString between two
        /// fixed strings, then the from and to names of its segment. Stations 1 and 2 start from
        /// StartPoint; later ones start from the station two positions back, Stations[sid-3].
        /// lineHeight returns the spacing chosen for the name layout.
        /// </summary>
        public virtual string GetStationLabel(int sid, out float lineHeight) {
            string str = StringDecoder.DecryptWithKey120("BXNpemU9MTU+") + Stations[sid - 1].ToString() + StringDecoder.DecryptWithKey120("BS9zaXplPgo=");
            string fromName = "", toName = "";
            if (sid == 1 || sid == 2) {
                fromName = StartPoint.Name;
                toName = Stations[sid - 1].Name;
            } else {
                fromName = Stations[sid - 3].Name;
                toName = Stations[sid - 1].Name;
            }

            // A combined name length up to 6 stays on one line with lineHeight 1.5, up to 10
            // splits with an HTML line break, and longer uses another separator, both with
            // lineHeight 1. Example: "BM1" and "P2" total 5, so one line.
            if (fromName.Length + toName.Length <= 6) {
                str = str + fromName + StringDecoder.DecryptWithKey120("24aS") + toName;
                lineHeight = 1.5f;
            } else if (fromName.Length + toName.Length <= 10) {
                str = str + fromName + "<br>" + toName;
                lineHeight = 1f;
            } else {
                str = str + fromName + StringDecoder.DecryptWithKey120("M+KGkgo=") + toName;
                lineHeight = 1f;
            }
            return str;
        }

        /// <summary>
        /// Performs the same checks as checkSingleStation, including the cumulative sum rebuilt
        /// from Stations[0] onwards and the distances it writes back on earlier stations.
        /// </summary>
        public virtual bool CheckStationDetailed(LevelStation station, ref string alerts, ref System.Collections.Generic.List<string> alert_datas) {
            bool isOk = true;
            string strAlert = "";
            double maxSight = 0, sightSum = 0;
            if (!isCaluclateMode) {
                if (IsDigitalLevel) {
                    station.BackDistance = AngleMath.AverageOfValues(station.BackDistances);
                    station.ForeDistance = AngleMath.AverageOfValues(station.ForeDistances);
                } else {
                    station.BackDistance = System.Math.Abs(station.FirstReading - station.SecondReading);
                    station.ForeDistance = System.Math.Abs(station.ThirdReading - station.FourthReading);
                }

                double firstSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackDistance) / 10;
                double secondSight = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeDistance) / 10;
                if (IsDigitalLevel) {
                    firstSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.BackDistance);
                    secondSight = AngleMath.ScaleDownByUnit(ReadingUnit, station.ForeDistance);
                }
                maxSight = System.Math.Max(firstSight, secondSight);
                sightSum = firstSight + secondSight;
                if (maxSight <= MaxSideDistance) {
                    alerts += StringDecoder.DecryptWithKey475("UD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(maxSight, 1) + "" + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("UD0=") + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(maxSight, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxSideDistance, 1, true) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                station.StationDistance = sightSum;

                double sightDifference = firstSight - secondSight;
                station.SightDifference = sightDifference;

                if (System.Math.Abs(sightDifference) <= MaxSideDifference) {
                    alerts += StringDecoder.DecryptWithKey475("WD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(sightDifference, 1) + "" + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("WD0=") + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(sightDifference, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxSideDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                //新的视距差累积=前一视距差累积+(本站前视視距-本站后距距视距)
                station.CumulativeSightDifference = sightDifference;

                // For Number 3 the loop reads positions 0 and 1 and adds their differences to this
                // station's.
                for (int i = 0; i <= station.Number - 2; i++) {
                    LevelStation previous = Stations[i];
                    if (IsDigitalLevel) {
                        previous.BackDistance = AngleMath.AverageOfValues(previous.BackDistances);
                        previous.ForeDistance = AngleMath.AverageOfValues(previous.ForeDistances);
                    } else {
                        previous.BackDistance = System.Math.Abs(previous.FirstReading - previous.SecondReading);
                        previous.ForeDistance = System.Math.Abs(previous.ThirdReading - previous.FourthReading);
                    }

                    double previousFirst = AngleMath.ScaleUpByDigits(ReadingUnit, previous.BackDistance) / 10;
                    double previousSecond = AngleMath.ScaleUpByDigits(ReadingUnit, previous.ForeDistance) / 10;
                    if (IsDigitalLevel) {
                        previousFirst = AngleMath.ScaleDownByUnit(ReadingUnit, previous.BackDistance);
                        previousSecond = AngleMath.ScaleDownByUnit(ReadingUnit, previous.ForeDistance);
                    }

                    // The earlier station's difference is kept in its own local, leaving
                    // sightDifference as this station's value.
                    double previousDifference = previousFirst - previousSecond;

                    station.CumulativeSightDifference += previousDifference;
                }
                // The rebuilt total is tested against the same limit as in the other methods.
                double cumulativeSightDifference = station.CumulativeSightDifference;
                if (System.Math.Abs(cumulativeSightDifference) <= MaxCumulativeDifference) {
                    alerts += StringDecoder.DecryptWithKey475("3oiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add("" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + "" + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs="));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("3oiRZD0=") + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("UTs="));

                    strAlert = "" + AngleMath.FormatRoundedDigits(cumulativeSightDifference, 1) + StringDecoder.DecryptWithKey475("Ue+8ng==") + AngleMath.FormatRounded(MaxCumulativeDifference, 1, false) + StringDecoder.DecryptWithKey475("UTs=");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            }

            if (IsDigitalLevel) {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5YmNID0g") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }
            } else {
                double backRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BackBlackReading - station.BackRedReading);
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        backRedBlackDifference += ForeRuleK;
                    else
                        backRedBlackDifference += BackRuleK;
                } else {
                    // Blocks of two by Number, integer division as elsewhere: Number 6 gives 3,
                    // odd, so BackRuleK on the back side.
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            backRedBlackDifference += ForeRuleK;
                        } else {
                            backRedBlackDifference += BackRuleK;
                        }
                    }
                }

                station.BackRedBlackDifference = backRedBlackDifference;
                if (System.Math.Abs(backRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5ZCOPQ==") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyArIOm7kS3nuqI9") + AngleMath.FormatRoundedDigits(backRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

                double foreRedBlackDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.ForeBlackReading - station.ForeRedReading);
                if (isCalculating) {
                    if (AngleMath.IsEvenNumber(station.Index))
                        foreRedBlackDifference += BackRuleK;
                    else
                        foreRedBlackDifference += ForeRuleK;
                } else {
                    if (AngleMath.IsEvenNumber(station.Number)) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    } else {
                        if (AngleMath.IsEvenNumber((station.Number + 1) / 2)) {
                            foreRedBlackDifference += BackRuleK;
                        } else {
                            foreRedBlackDifference += ForeRuleK;
                        }
                    }
                }

                station.ForeRedBlackDifference = foreRedBlackDifference;
                if (System.Math.Abs(foreRedBlackDifference) <= MaxStationDifference) {
                    alerts += StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add("" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                } else {
                    isOk = false;
                    alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRS5YmNPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW07"));

                    strAlert = "" + LevelStation.Delimiter + StringDecoder.DecryptWithKey475("dyvpu5Et57qiPQ==") + AngleMath.FormatRoundedDigits(foreRedBlackDifference, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxStationDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                    alert_datas.Add(ValueMath.WrapString(strAlert));
                }

            }

            station.BlackHeightDifference = station.BackBlackReading - station.ForeBlackReading;
            double blackHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.BlackHeightDifference);
            string strAlert2 = "";
            station.RedHeightDifference = station.BackRedReading - station.ForeRedReading;
            double redHeightDifference = AngleMath.ScaleUpByDigits(ReadingUnit, station.RedHeightDifference);
            // The alternating gap keeps the red height comparable to the black one before the
            // deviation test.
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    redHeightDifference += System.Math.Pow(-1, station.Index) * (BackRuleK - ForeRuleK);
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        redHeightDifference += System.Math.Pow(-1, (station.Number + 1) / 2) * (BackRuleK - ForeRuleK);
                    } else {
                        redHeightDifference += System.Math.Pow(-1, station.Number / 2) * (BackRuleK - ForeRuleK);
                    }
                }
                strAlert2 = "";
            }
            double heightDeviation = blackHeightDifference - redHeightDifference;
            station.HeightDeviation = heightDeviation;
            if (System.Math.Abs(heightDeviation) <= MaxHeightDiffError) {
                alerts += StringDecoder.DecryptWithKey475("8pRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW07");
                alert_datas.Add(strAlert2 + StringDecoder.DecryptWithKey475("8pRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
            } else {
                isOk = false;
                alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pRoPQ==") + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW07"));

                strAlert = strAlert2 + StringDecoder.DecryptWithKey475("8pRoPQ==") + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(heightDeviation, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxHeightDiffError, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                alert_datas.Add(ValueMath.WrapString(strAlert));
            }

            station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference) / 2;
            if (!IsDigitalLevel) {
                if (isCalculating) {
                    station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Index) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                } else {
                    if (!AngleMath.IsEvenNumber(station.Number)) {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, (station.Number + 1) / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    } else {
                        station.MeanHeightDifference = (station.BlackHeightDifference + station.RedHeightDifference + System.Math.Pow(-1, station.Number / 2) * AngleMath.ScaleDownByDigits(ReadingUnit, BackRuleK - ForeRuleK)) / 2;
                    }
                }
            }

            if (!isCalculating) {
                if (station.Number == 1) {
                    station.Label = StartPoint.Name;
                } else {
                    station.Label = Stations[station.Number - 2].Name;
                }
            }

            // The intermediate-point test reads four list positions ending at Number-1, so it
            // assumes the list is in recorded order.
            if (!isCalculating) {
                if (AngleMath.IsEvenNumber(station.Number) && station.Number != 2) {
                    double d_box = 0;
                    if (!IsDigitalLevel) {
                        if (AngleMath.IsEvenNumber(station.Number / 2)) {
                            d_box = -BackRuleK;
                        } else {
                            d_box = -ForeRuleK;
                        }
                    }

                    double step1 = Stations[station.Number - 4].ForeBlackReading + Stations[station.Number - 4].ForeRedReading + d_box;
                    step1 = AngleMath.ScaleUpByDigits(ReadingUnit, step1);
                    step1 = (step1 + d_box) / 2;

                    double step2 = Stations[station.Number - 3].ForeBlackReading + Stations[station.Number - 3].ForeRedReading + d_box;
                    step2 = AngleMath.ScaleUpByDigits(ReadingUnit, step2);
                    step2 = (step2 + d_box) / 2;

                    double step3 = Stations[station.Number - 2].BackBlackReading + Stations[station.Number - 2].BackRedReading + d_box;
                    step3 = AngleMath.ScaleUpByDigits(ReadingUnit, step3);
                    step3 = (step3 + d_box) / 2;

                    double step4 = Stations[station.Number - 1].BackBlackReading + Stations[station.Number - 1].BackRedReading + d_box;
                    step4 = AngleMath.ScaleUpByDigits(ReadingUnit, step4);
                    step4 = (step4 + d_box) / 2;

                    double d_inte = step1 - step2 - (step3 - step4);
                    if (System.Math.Abs(d_inte) <= MaxDoubleDifference) {
                        alerts += StringDecoder.DecryptWithKey475("8pR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW07");
                        alert_datas.Add("" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW3iiaQ=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07"));
                    } else {
                        isOk = false;
                        alerts = alerts + ValueMath.WrapString(StringDecoder.DecryptWithKey475("8pR0PQ==") + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW07"));

                        strAlert = "" + LevelStation.Delimiter + AngleMath.FormatRoundedDigits(d_inte, 1) + StringDecoder.DecryptWithKey475("UW3vvJ4=") + AngleMath.FormatRounded(MaxDoubleDifference, 1, false) + StringDecoder.DecryptWithKey475("UW07");
                        alert_datas.Add(ValueMath.WrapString(strAlert));
                    }
                }
            }

            // Section totals close on RecordType 2 or 3, as in the other check methods.
            if (this.Sections != null) {
                sectionHeightDifference += AngleMath.ScaleUpByDigits(ReadingUnit, station.MeanHeightDifference);
                sectionStationCount++;
                sectionDistance += station.StationDistance / 1000;
                if (station.RecordType == 2 || station.RecordType == 3) {
                    LevelSegment tableItem = new LevelSegment(station.Name, sectionStationCount, sectionDistance, sectionHeightDifference);
                    this.Sections.Add(tableItem);
                    sectionHeightDifference = 0;
                    sectionStationCount = 0;
                    sectionDistance = 0;
                }
            }
            // A single failing limit makes the whole station fail.
            return isOk;
        }

        /// <summary>
        /// Throws a NullReferenceException before any calculation, because Sections is still null.
        /// </summary>
        public int GetSectionTotal() {
            return this.Sections.Count;
        }

        /// <summary>
        /// Same test as HasNoBackSightStations.
        /// </summary>
        public bool NoBackSightStationsFound() {
            for (int i = 0; i < this.StationCount; i++) {
                if (Stations[i].RecordType == 2)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs a full adjustment and appends report lines to result. Limits and totals are reset,
        /// stations are reordered and renamed, each is checked with isCalculating on so sections
        /// get built, then the misclosure is formed and spread. Stations is replaced by a new list,
        /// and names, labels and record types change in place, so a second call reorders the
        /// already reordered list.
        /// </summary>
        public override void calculate(ref List<string> result, bool isShowDetail = false) {
            this.setInitialParas();
            this.ResetAccumulators();

            // If no station closes a section with RecordType 2, every station is marked 2, so each
            // becomes its own section.
            if (this.HasNoBackSightStations()) {
                for (int i = 0; i < this.StationCount; i++) {
                    Stations[i].RecordType = 2;
                }
            }

            // New order: every station at an even position going forward, then every station at an
            // odd position going backward. Six stations at positions 0 to 5 become 0, 2, 4, 5, 3,
            // 1, with Index 1 to 6. With an odd count the last station is left out of the new
            // list.
            List<LevelStation> newStations = new List<LevelStation>();
            int pairCount = this.StationCount / 2;
            for (int i = 0; i < pairCount; i++) {
                newStations.Add(Stations[i * 2]);
                Stations[i * 2].Index = newStations.Count;
                // Each forward station after the first is labelled with the name of the forward
                // station before it; position 0 gets StartPoint.Name below.
                if (i != 0)
                    Stations[i * 2].Label = Stations[i * 2 - 2].Name;
            }
            // Backward stations take their own name as label and the name from two positions
            // earlier. Descending order lets each read that name before it is overwritten:
            // position 5 takes position 3's original name, then position 3 takes position 1's.
            for (int i = pairCount; i > 0; i--) {
                newStations.Add(Stations[i * 2 - 1]);
                Stations[i * 2 - 1].Index = newStations.Count;
                Stations[i * 2 - 1].Label = Stations[i * 2 - 1].Name;
                if (i != 1)
                    Stations[i * 2 - 1].Name = Stations[i * 2 - 3].Name;
            }
            this.Stations = newStations;

            // The last station is forced to RecordType 3 under EndPoint's name, so the final
            // section closes at the end benchmark and every station falls into some section.
            Stations[0].Label = StartPoint.Name;
            Stations[this.StationCount - 1].RecordType = 3;
            Stations[this.StationCount - 1].Name = EndPoint.Name;
            // SwapHeights is applied by Number, which the reordering leaves unchanged, so it
            // follows the recorded numbering, not Index.
            for (int i = 0; i < this.StationCount; i++) {
                if (AngleMath.IsEvenNumber(Stations[i].Number)) {
                    Stations[i].SwapHeights();
                }
            }

            // Sections starts with StartPoint so that Sections[i-1].Value seeds the first real
            // section's height.
            isCalculating = true;
            Sections = new System.Collections.Generic.List<LevelSegment>();
            Sections.Add(StartPoint);
            for (int i = 0; i < this.StationCount; i++) {
                string alerts = "";
                // With details, each station's Remarks is replaced and filled with the alert
                // entries; otherwise they go to a discarded list. The alerts string and the pass
                // or fail result are not used here.
                if (isShowDetail) {
                    Stations[i].Remarks = new System.Collections.Generic.List<string>();
                    this.checkStation(Stations[i], ref alerts, ref Stations[i].Remarks);
                } else {
                    System.Collections.Generic.List<string> alert_datas = new System.Collections.Generic.List<string>();
                    this.checkStation(Stations[i], ref alerts, ref alert_datas);
                }
                // The route total converts each mean with ScaleDownByUnit, whereas checkStation
                // adds ScaleUpByDigits of it to the section sums.
                totalHeightDifference += AngleMath.ScaleDownByUnit(ReadingUnit, Stations[i].MeanHeightDifference);
                totalDistance += Stations[i].StationDistance / 1000;
            }
            // Cleared right after the loop, so later checks outside calculation use Number-based
            // lookups and a fresh running sum.
            isCalculating = false;
            cumulativeDifference = 0;
            string strFormula = this.calculateLimitf(totalDistance);
            // Worked example: a height sum of 1.2345 with start 100.0 and end 101.23 gives (1.2345
            // - 101.23 + 100.0) times 1000, about 4.5, plus PreCorrection.
            Misclosure = (totalHeightDifference - EndPoint.Value + StartPoint.Value) * 1000 + this.PreCorrection;

            // Misclosure lines appear only for Type 1; IsStationNumsAdjust picks one of two fixed
            // grade texts.
            if (Type == 1) {
                result.Add("计算限差公式");
                if (IsStationNumsAdjust)
                    result.Add("四等水准");
                else
                    result.Add("等级：国标一等");
                string s = "" + AngleMath.FormatRounded(Misclosure, 1, true) + StringDecoder.DecryptWithKey334("PW0=");
                // The line is wrapped like a failing check when |Misclosure| exceeds
                // ToleranceLimit; 4.5 against 28 passes.
                if (System.Math.Abs(Misclosure) <= ToleranceLimit) {
                    s += StringDecoder.DecryptWithKey334("somkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey334("bQ==") + strFormula + StringDecoder.DecryptWithKey334("bcKx") + AngleMath.FormatRounded(ToleranceLimit, 1, false) + StringDecoder.DecryptWithKey334("PW0=");
                } else {
                    s += StringDecoder.DecryptWithKey334("v7yeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey334("bQ==") + strFormula + StringDecoder.DecryptWithKey334("bcKx") + AngleMath.FormatRounded(ToleranceLimit, 1, false) + StringDecoder.DecryptWithKey334("PW0=");
                    s = ValueMath.WrapString(s);
                }
                result.Add(s);
            }

            string distanceLine = "" + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey334("O20=");
            // A route longer than TotalDistanceLimit gets the wrapped failing text; the limit is
            // inclusive.
            if (totalDistance <= TotalDistanceLimit) {
                distanceLine += StringDecoder.DecryptWithKey334("somkW0xdPQ==") + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey334("O20=");
            } else {
                distanceLine += StringDecoder.DecryptWithKey334("v7yeW0xdPQ==") + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey334("O20=");
                distanceLine = ValueMath.WrapString(distanceLine);
            }
            result.Add(distanceLine);

            // Each section after Sections[0] receives a share of -Misclosure, by station count
            // when IsStationNumsAdjust is set and by length otherwise. A misclosure of 4.5 over
            // six stations gives a three-station section -2.25. Counts add up to StationCount and
            // lengths to totalDistance, so the shares sum to -Misclosure; a zero totalDistance
            // gives NaN, not an exception.
            for (int i = 1; i < Sections.Count; i++) {
                LevelSegment tableItem = Sections[i];
                if (IsStationNumsAdjust) {
                    tableItem.Correction = (-Misclosure) * tableItem.Count / this.StationCount;
                } else {
                    //各段测站的路线长不同时，则改正数与其路线长成正比
                    tableItem.Correction = (-Misclosure) * tableItem.Length / totalDistance;
                }
                //新的高程改正数
                tableItem.CorrectedHeightDifference = tableItem.HeightDifference + tableItem.Correction;
                // Heights chain from the previous entry, dividing by 1000 to return from the
                // misclosure scaling to the unit of Value.
                tableItem.Value = Sections[i - 1].Value + tableItem.CorrectedHeightDifference / 1000;
            }
        }

        /// <summary>
        /// Performs the same steps as calculate in the same order, writing its lines to report; all
        /// the rules noted there apply here too.
        /// </summary>
        public virtual void CalculateAndReport(ref List<string> report, bool withDetails = false) {
            setInitialParas();
            ResetAccumulators();

            // Every station becomes its own section when none has RecordType 2.
            if (HasNoBackSightStations()) {
                for (int i = 0; i < this.StationCount; i++) {
                    Stations[i].RecordType = 2;
                }
            }

            // Forward pass over even positions, then backward over odd ones; four stations become
            // 0, 2, 3, 1.
            List<LevelStation> ordered = new List<LevelStation>();
            int half = this.StationCount / 2;
            for (int i = 0; i < half; i++) {
                ordered.Add(Stations[i * 2]);
                Stations[i * 2].Index = ordered.Count;
                if (i != 0)
                    Stations[i * 2].Label = Stations[i * 2 - 2].Name;
            }
            // Names are shifted from two positions back while walking down, so each read happens
            // before that source is overwritten.
            for (int i = half; i > 0; i--) {
                ordered.Add(Stations[i * 2 - 1]);
                Stations[i * 2 - 1].Index = ordered.Count;
                Stations[i * 2 - 1].Label = Stations[i * 2 - 1].Name;
                if (i != 1)
                    Stations[i * 2 - 1].Name = Stations[i * 2 - 3].Name;
            }
            Stations = ordered;

            // The run is anchored at StartPoint and closed by a RecordType 3 station named after
            // EndPoint.
            Stations[0].Label = StartPoint.Name;
            Stations[this.StationCount - 1].RecordType = 3;
            Stations[this.StationCount - 1].Name = EndPoint.Name;
            for (int i = 0; i < this.StationCount; i++) {
                if (AngleMath.IsEvenNumber(Stations[i].Number)) {
                    Stations[i].SwapHeights();
                }
            }

            // The Index-based branches of checkStation apply only while this flag is set.
            isCalculating = true;
            Sections = new List<LevelSegment>();
            Sections.Add(StartPoint);
            for (int i = 0; i < this.StationCount; i++) {
                string stationAlerts = "";
                if (withDetails) {
                    Stations[i].Remarks = new List<string>();
                    checkStation(Stations[i], ref stationAlerts, ref Stations[i].Remarks);
                } else {
                    List<string> details = new List<string>();
                    checkStation(Stations[i], ref stationAlerts, ref details);
                }
                // Totals follow the reordered visiting order; sums are unaffected by order.
                totalHeightDifference += AngleMath.ScaleDownByUnit(ReadingUnit, Stations[i].MeanHeightDifference);
                totalDistance += Stations[i].StationDistance / 1000;
            }
            isCalculating = false;
            cumulativeDifference = 0;
            string formula = calculateLimitf(totalDistance);
            // Scaled by 1000 to match the section height differences the corrections are applied
            // to.
            Misclosure = (totalHeightDifference - EndPoint.Value + StartPoint.Value) * 1000 + PreCorrection;

            if (Type == 1) {
                report.Add("计算限差公式");
                if (IsStationNumsAdjust)
                    report.Add("四等水准");
                else
                    report.Add("等级：国标一等");
                string line = "" + AngleMath.FormatRounded(Misclosure, 1, true) + StringDecoder.DecryptWithKey334("PW0=");
                if (System.Math.Abs(Misclosure) <= ToleranceLimit) {
                    line += StringDecoder.DecryptWithKey334("somkW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey334("bQ==") + formula + StringDecoder.DecryptWithKey334("bcKx") + AngleMath.FormatRounded(ToleranceLimit, 1, false) + StringDecoder.DecryptWithKey334("PW0=");
                } else {
                    line += StringDecoder.DecryptWithKey334("v7yeW2Zd") + LevelStation.Delimiter + StringDecoder.DecryptWithKey334("bQ==") + formula + StringDecoder.DecryptWithKey334("bcKx") + AngleMath.FormatRounded(ToleranceLimit, 1, false) + StringDecoder.DecryptWithKey334("PW0=");
                    line = ValueMath.WrapString(line);
                }
                report.Add(line);
            }

            string distanceLine = "" + AngleMath.FormatRounded(totalDistance, 2, false) + StringDecoder.DecryptWithKey334("O20=");
            if (totalDistance <= TotalDistanceLimit) {
                distanceLine += StringDecoder.DecryptWithKey334("somkW0xdPQ==") + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey334("O20=");
            } else {
                distanceLine += StringDecoder.DecryptWithKey334("v7yeW0xdPQ==") + AngleMath.FormatRounded(TotalDistanceLimit, 1, true) + StringDecoder.DecryptWithKey334("O20=");
                distanceLine = ValueMath.WrapString(distanceLine);
            }
            report.Add(distanceLine);

            // Corrections are applied in section order, each height built on the one before, so
            // Sections[0] must hold StartPoint.
            for (int i = 1; i < Sections.Count; i++) {
                LevelSegment section = Sections[i];
                if (IsStationNumsAdjust) {
                    section.Correction = (-Misclosure) * section.Count / this.StationCount;
                } else {
                    section.Correction = (-Misclosure) * section.Length / totalDistance;
                }
                section.CorrectedHeightDifference = section.HeightDifference + section.Correction;
                section.Value = Sections[i - 1].Value + section.CorrectedHeightDifference / 1000;
            }
        }

        /// <summary>
        /// Removes two stations starting at position sid-1 and lowers later Numbers by 2, as
        /// RemoveStationPair does; an out-of-range sid throws.
        /// </summary>
        public override void removeStation(int sid) {
            this.Stations.RemoveRange(sid - 1, 2);
            for (int i = sid - 1; i < this.StationCount; i++) {
                Stations[i].Number -= 2;
            }
        }

        /// <summary>
        /// Same layout as GetStationLabel; the two-line case uses "&lt;BR&gt;" instead of
        /// "&lt;br&gt;".
        /// </summary>
        public override string getStationStr(int sid, out float lineHeight) {
            string str = StringDecoder.DecryptWithKey120("BXNpemU9MTU+") + Stations[sid - 1].ToString() + StringDecoder.DecryptWithKey120("BS9zaXplPgo=");
            string fromName = "", toName = "";
            if (sid == 1 || sid == 2) {
                fromName = StartPoint.Name;
                toName = Stations[sid - 1].Name;
            } else {
                fromName = Stations[sid - 3].Name;
                toName = Stations[sid - 1].Name;
            }

            if (fromName.Length + toName.Length <= 6) {
                str = str + fromName + StringDecoder.DecryptWithKey120("24aS") + toName;
                lineHeight = 1.5f;
            } else if (fromName.Length + toName.Length <= 10) {
                str = str + fromName + "<BR>" + toName;
                lineHeight = 1f;
            } else {
                str = str + fromName + StringDecoder.DecryptWithKey120("M+KGkgo=") + toName;
                lineHeight = 1f;
            }
            return str;
        }

        /// <summary>
        /// Same insertion as InsertStationPair: the new pair goes before the final two stations,
        /// which are renumbered to the last two Numbers.
        /// </summary>
        public override void addNewStation(LevelStation first, LevelStation later) {
            int n = this.StationCount;
            this.Stations.Insert(n - 2, first);
            this.Stations.Insert(n - 1, later);
            first.Number = this.StationCount - 3;
            later.Number = this.StationCount - 2;
            this.Stations[this.StationCount - 2].Number = this.StationCount - 1;
            this.Stations[this.StationCount - 1].Number = this.StationCount - 0;
        }

    }
}
