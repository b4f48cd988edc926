/*
 * Checks the levelling calculators and the angle, geometry, line, matrix and label helpers against
 * hand-worked numbers. Each line test sets its calculator's statics, calls setInitialParas, gives
 * the start and end heights, fills stations through Record and Read, runs calculate, and compares
 * misclosure, section differences, lengths and adjusted heights, most of them through AssertLine.
 * Record and the loop test read stations by index after addNewStation, so they depend on where
 * that call inserts. TraverseAdjustment is checked per connection kind on the four-point line from
 * Traverse. The remaining tests call static helpers directly.
 */
using System;
using System.Collections.Generic;
using Algorithm;
using Xunit;

namespace Tests
{
    // The calculators' settings, LevelStation's and AngleMath's are statics: these tests run one at a time.
    [Collection("Algorithm statics")]
    public class AlgorithmTests
    {
        // Double-rod readings in mm: stadia wires ±sight*5 about the black middle reading, red = black + K.
        static void Read(LevelStation s, double back, double fore, double sight, bool firstK)
        {
            // The two rod constants swap with firstK, so the red difference is the black one minus
            // 100 mm when firstK is set and plus 100 mm when it is not. Example: back 1823, fore
            // 1300 gives black 523 and red 6510 - 6087 = 423.
            double kBack = firstK ? 4687 : 4787, kFore = firstK ? 4787 : 4687;
            // The wires sit sight*10 mm apart, which at the usual stadia factor of 100 is sight
            // metres. Example: sight 30 gives 1973 and 1673, 300 mm apart, so 30 m each way and 60
            // m for the station.
            s.FirstReading = back + sight * 5; s.SecondReading = back - sight * 5;
            s.ThirdReading = fore + sight * 5; s.FourthReading = fore - sight * 5;
            s.BackBlackReading = back; s.BackRedReading = back + kBack;
            s.ForeBlackReading = fore; s.ForeRedReading = fore + kFore;
        }

        // A(10.000) -> TP1 -> B (section point) -> C(10.450), as 001 builds it: seed two stations, then "+".
        // Height differences +523, -210, +138 mm: misclosure +1 mm over 60 + 50 + 40 m.
        static void Record(LevelCalculationInDegree calc, List<LevelStation> stations)
        {
            // IsDigital is static and Digital() sets it true, so it is cleared before these
            // stations are made.
            LevelStation.IsDigital = false;
            stations.Add(new LevelStation("TP1", 1, 1));
            stations.Add(new LevelStation("C", 2, 3));
            // The reads below go by index, and the asserts need B's -210 mm station at index 1, so
            // addNewStation has to put B ahead of C rather than after it.
            calc.addNewStation(new LevelStation("B", 0, 2), null);
            Read(stations[0], 1823, 1300, 30, true);
            Read(stations[1], 1200, 1410, 25, false);
            Read(stations[2], 1538, 1400, 20, true);
        }

        // By station count B gets -2/3 mm, C -1/3 mm; by distance B gets -110/150 mm.
        static void AssertLine(double misclosure, List<LevelSegment> sections, bool byDistance)
        {
            // 523 - 210 + 138 = 451 mm measured against 10.450 - 10.000 = 450 mm known gives +1,
            // measured minus known.
            Assert.Equal(1.0, misclosure, 6);
            Assert.Equal(3, sections.Count);
            Assert.Equal("B", sections[1].Name);
            // 313 = 523 - 210, the TP1 and B stations together; the 0.110 below is their 60 + 50 m
            // in km.
            Assert.Equal(313.0, sections[1].HeightDifference, 6);
            Assert.Equal(0.110, sections[1].Length, 6);
            double correctionB = byDistance ? -110.0 / 150 : -2.0 / 3;
            Assert.Equal(313.0 + correctionB, sections[1].CorrectedHeightDifference, 6);
            // Differences are in mm and heights in m. By stations: 10.000 + (313 - 0.6667)/1000 =
            // 10.3123333; by distance: 10.000 + (313 - 0.7333)/1000 = 10.3122667.
            Assert.Equal(10.313 + correctionB / 1000, sections[1].Value, 9);
            // C is the known end, so it must land on 10.450 once the whole -1 mm is spread.
            Assert.Equal(10.450, sections[2].Value, 9);
        }

        [Fact]
        public void GeneralCalcuComputeAdjustsByDistance()
        {
            var calc = new GeneralCalcuCompute();
            // These statics stay set for later tests. Here IsStationNumsAdjust false is the case
            // in which AssertLine is told to expect the distance share.
            GeneralCalcuCompute.Type = 2; GeneralCalcuCompute.LevelType = 1; GeneralCalcuCompute.ReadingUnit = 1;
            GeneralCalcuCompute.isCaluclateMode = false; GeneralCalcuCompute.IsDoubleSetLevel = false;
            GeneralCalcuCompute.IsStationNumsAdjust = false; GeneralCalcuCompute.Landforms = 1;
            calc.setInitialParas();
            calc.Start = new LevelSegment("A", 10.000);
            calc.End = new LevelSegment("C", 10.450);
            // Record adds to whichever list it is given, so the test hands it this calculator's
            // list.
            calc.GeneralStations = new List<LevelStation>();
            Record(calc, calc.GeneralStations);
            var lines = new List<string>();
            calc.calculate(ref lines, false);
            AssertLine(calc.closureError, calc.HeightTable, true);
        }

        [Fact]
        public void LevelSurvey2AdjustsByStations()
        {
            var calc = new LevelSurvey2();
            LevelSurvey2.Type = 2; LevelSurvey2.LevelType = 1; LevelSurvey2.ReadingUnit = 1;
            LevelSurvey2.isCaluclateMode = false; LevelSurvey2.IsDoubleSetLevel = false;
            // True here, so AssertLine expects the station-count share, -2/3 mm on B.
            LevelSurvey2.IsStationNumsAdjust = true; LevelSurvey2.Landforms = 1;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            calc.EndPoint = new LevelSegment("C", 10.450);
            Record(calc, calc.Stations);
            var lines = new List<string>();
            calc.calculate(ref lines, false);
            AssertLine(calc.Misclosure, calc.AdjustedPoints, false);
        }

        // Calculate mode keeps the sight distances of the last measuring run and adjusts by them.
        [Fact]
        public void LevelSurvey2CalculateModeAdjustsByDistance()
        {
            var calc = new LevelSurvey2();
            LevelSurvey2.Type = 2; LevelSurvey2.LevelType = 1; LevelSurvey2.ReadingUnit = 1;
            LevelSurvey2.isCaluclateMode = false; LevelSurvey2.IsDoubleSetLevel = false;
            LevelSurvey2.IsStationNumsAdjust = false; LevelSurvey2.Landforms = 1;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            calc.EndPoint = new LevelSegment("C", 10.450);
            Record(calc, calc.Stations);
            var lines = new List<string>();
            calc.calculate(ref lines, false);
            // The second run reuses the first run's sight distances, and the static is cleared
            // again before the asserts, so a failing assert cannot leave calculate mode on for
            // other tests.
            LevelSurvey2.isCaluclateMode = true;
            calc.calculate(ref lines, false);
            LevelSurvey2.isCaluclateMode = false;
            AssertLine(calc.Misclosure, calc.AdjustedPoints, true);
        }

        // A digital-level station: sights in mm, both rod readings within the rules.
        static LevelStation Digital(double backSight, double foreSight)
        {
            LevelStation.IsDigital = true;
            // Black and red readings are set equal, 100 mm apart from back to fore, so in these
            // rows the sight lengths decide the result.
            var s = new LevelStation("B", 1, 3) { BackDistances = new[] { backSight }, ForeDistances = new[] { foreSight } };
            s.BackBlackReading = s.BackRedReading = 1500; s.ForeBlackReading = s.ForeRedReading = 1400;
            return s;
        }

        // The minimum sight length holds for each sight, the shorter one too.
        [Theory]
        [InlineData(4500, 5000, true)]
        [InlineData(3500, 4500, false)]
        public void GeneralCalcuComputeChecksMinimumSight(double backSight, double foreSight, bool valid)
        {
            var calc = new GeneralCalcuCompute();
            GeneralCalcuCompute.LevelType = 2; GeneralCalcuCompute.ReadingUnit = 1;
            GeneralCalcuCompute.isCaluclateMode = false; GeneralCalcuCompute.IsDoubleSetLevel = false;
            calc.setInitialParas();
            calc.Start = new LevelSegment("A", 10.000);
            string summary = "";
            var clues = new List<string>();
            // Each call gets a fresh station, while summary and clues are shared by ref across
            // both calls. The rows bound this calculator's minimum: a 4500 mm sight passes and a
            // 3500 mm one fails, so the limit lies above 3500 and at most 4500 mm.
            Assert.Equal(valid, calc.checkStation(Digital(backSight, foreSight), ref summary, ref clues));
            Assert.Equal(valid, calc.checkSingleStation(Digital(backSight, foreSight), ref summary, ref clues));
            GeneralCalcuCompute.LevelType = 1; LevelStation.IsDigital = false;
        }

        [Theory]
        [InlineData(3500, 4000, true)]
        [InlineData(2500, 3500, false)]
        public void LevelSurvey2ChecksMinimumSight(double backSight, double foreSight, bool valid)
        {
            var calc = new LevelSurvey2();
            LevelSurvey2.LevelType = 2; LevelSurvey2.ReadingUnit = 1;
            LevelSurvey2.isCaluclateMode = false; LevelSurvey2.IsDoubleSetLevel = false;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            string summary = "";
            var details = new List<string>();
            // For LevelSurvey2, 3500 mm passes and 2500 mm fails, so its minimum lies above 2500
            // and at most 3500 mm, lower than GeneralCalcuCompute's.
            Assert.Equal(valid, calc.checkStation(Digital(backSight, foreSight), ref summary, ref details));
            Assert.Equal(valid, calc.checkSingleStation(Digital(backSight, foreSight), ref summary, ref details));
            LevelSurvey2.LevelType = 1; LevelStation.IsDigital = false;
        }

        [Fact]
        public void LevelSurveyCalculatorAdjustsByStations()
        {
            var calc = new LevelSurveyCalculator();
            LevelSurveyCalculator.Type = 2; LevelSurveyCalculator.LevelType = 1; LevelSurveyCalculator.ReadingUnit = 1;
            LevelSurveyCalculator.isCaluclateMode = false; LevelSurveyCalculator.IsStationNumsAdjust = true;
            LevelSurveyCalculator.Landforms = 1;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            calc.EndPoint = new LevelSegment("C", 10.450);
            Record(calc, calc.Stations);
            var lines = new List<string>();
            // Only this test passes true, and with it the first station must come back with
            // remarks.
            calc.calculate(ref lines, true);
            AssertLine(calc.ClosureError, calc.SegmentPoints, false);
            Assert.NotEmpty(calc.Stations[0].Remarks);
        }

        [Fact]
        public void LevelTraverseAdjustsByStations()
        {
            var calc = new LevelTraverse();
            LevelTraverse.Type = 2; LevelTraverse.LevelType = 1; LevelTraverse.ReadingUnit = 1;
            LevelTraverse.isCaluclateMode = false; LevelTraverse.IsStationNumsAdjust = true;
            LevelTraverse.Landforms = 1;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            calc.EndPoint = new LevelSegment("C", 10.450);
            Record(calc, calc.Stations);
            var lines = new List<string>();
            calc.calculate(ref lines, false);
            // This calculator uses its own names for the misclosure and the sections, but the line
            // and the expected numbers are the same.
            AssertLine(calc.ClosingError, calc.Segments, false);
        }

        // Out-and-back loop from A in station pairs (out, back), as GameManager64 seeds and adds them.
        // The back stations are entered in the out direction; calculate() re-orders and reverses them.
        [Fact]
        public void LevelSurveyClosesLoopOfPairs()
        {
            var calc = new LevelSurvey();
            LevelSurvey.Type = 1; LevelSurvey.LevelType = 1; LevelSurvey.ReadingUnit = 1;
            LevelSurvey.isCaluclateMode = false; LevelSurvey.IsStationNumsAdjust = true; LevelSurvey.Landforms = 1;
            LevelStation.IsDigital = false;
            calc.setInitialParas();
            calc.StartPoint = new LevelSegment("A", 10.000);
            // The end is the start itself, so the loop must close on A's 10.000.
            calc.EndPoint = calc.StartPoint;
            calc.Stations.Add(new LevelStation("P1out", 1, 1));
            calc.Stations.Add(new LevelStation("P1back", 2, 1));
            calc.Stations.Add(new LevelStation("TP", 3, 4));
            calc.Stations.Add(new LevelStation("TP", 4, 4));
            // The reads below need P1out, P1back, P2out, P2back, TP, TP at indexes 0 to 5, so the
            // new pair has to go in ahead of the two TP stations.
            calc.addNewStation(new LevelStation("P2out", 0, 1), new LevelStation("P2back", 0, 1));
            // out: A->P1 +300, P1->P2 +200, P2->TP +100; back (as entered): +302, +198, +101.
            double[] black = { 300, 302, 200, 198, 100, 101 };
            for (int i = 0; i < 6; i++)
                Read(calc.Stations[i], 1500 + black[i], 1500, 40, (calc.Stations[i].Number + 1) / 2 % 2 == 1);
            var lines = new List<string>();
            calc.calculate(ref lines, false);

            Assert.Equal(-1.0, calc.Misclosure, 6); // 600 - 601 mm
            Assert.Equal(7, calc.Sections.Count);
            double[] offsets = { 300, 200, 100, -101, -198, -302 };
            double height = 10.000;
            for (int i = 0; i < 6; i++)
            {
                // The back stations come out reversed and negated: +101, +198, +302 as entered
                // become -101, -198, -302 from TP back to A. Each of the six sections gets +1/6
                // mm, so after the three out sections the height is 10.000 + 600.5/1000 = 10.6005.
                Assert.Equal(offsets[i], calc.Sections[i + 1].HeightDifference, 6);
                height += (offsets[i] + 1.0 / 6) / 1000;
                Assert.Equal(height, calc.Sections[i + 1].Value, 9);
            }
            Assert.Equal("A", calc.Sections[6].Name);
            // The offsets sum to -1 mm and the corrections to +1 mm, so the loop returns exactly
            // to 10.000.
            Assert.Equal(10.000, calc.Sections[6].Value, 9);
        }

        static LevelPoint[] Traverse()
        {
            // P0 carries back readings and the known 100.000, and P3 carries fore readings and the
            // known 100.010. The middle points carry both, giving 1600 - 1100 = +500, 1400 - 1700
            // = -300 and 1300 - 1495 = -195 mm, summing to +0.005 m. The distance test shows each
            // point's distance weighting the section that leaves it.
            var p0 = new LevelPoint(new double[] { 1600, 1600 }, 100.000, "P0") { distance = 100 };
            var p1 = new LevelPoint(new double[] { 1400, 1400 }, new double[] { 1100, 1100 }, "P1") { distance = 200 };
            var p2 = new LevelPoint(new double[] { 1300, 1300 }, new double[] { 1700, 1700 }, "P2") { distance = 100 };
            var p3 = new LevelPoint(100.010, new double[] { 1494, 1496 }, "P3");
            return new[] { p0, p1, p2, p3 }; // means +0.500, -0.300, -0.195 m
        }

        /// <summary>
        /// Close and ReturnBranch take the sum, +0.005 m, as misclosure, and Connexio takes the sum
        /// against 100.010 - 100.000, giving -0.005. Spread by count, Close gives h1 = 100.5 -
        /// 0.005/3 and h2 = 100.2 - 2 × 0.005/3. P3 keeps its 100.010 in every row except
        /// BranchNumber, which corrects nothing and gives P3 100.000 + 0.005. Every row also
        /// expects a 5 mm misclosure to be acceptable on this line.
        /// </summary>
        [Theory]
        [InlineData(ConnectionKind.Close, 0.005, 100.49833333, 100.19666667, 100.010)]
        [InlineData(ConnectionKind.ReturnBranch, 0.005, 100.49833333, 100.19666667, 100.010)]
        [InlineData(ConnectionKind.Connexio, -0.005, 100.50166667, 100.20333333, 100.010)]
        [InlineData(ConnectionKind.BranchNumber, 0.0, 100.5, 100.2, 100.005)]
        public void TraverseAdjustmentPerConnectionKind(ConnectionKind kind, double misclosure, double h1, double h2, double h3)
        {
            var adjustment = new TraverseAdjustment(kind, Traverse());
            adjustment.AdjustHeights();
            Assert.Equal(misclosure, adjustment.Misclosure, 9);
            Assert.Equal(h1, adjustment.Points[1].height, 8);
            Assert.Equal(h2, adjustment.Points[2].height, 8);
            Assert.Equal(h3, adjustment.Points[3].height, 9);
            Assert.True(adjustment.IsMisclosureAcceptable());
        }

        [Fact]
        public void TraverseAdjustmentByDistanceGivesSameHeightsTwice()
        {
            // With true the shares go by distance: 100 + 200 + 100 = 400 m in total.
            var adjustment = new TraverseAdjustment(ConnectionKind.Connexio, Traverse(), true);
            adjustment.AdjustHeights();
            // Running ApplyHeightAdjustment after AdjustHeights must still leave one correction,
            // not two, on the heights below.
            adjustment.ApplyHeightAdjustment();
            Assert.Equal(400, adjustment.TotalDistance, 9);
            Assert.Equal(-0.2975, adjustment.Sections[1].CorrectedDifference, 9); // -0.300 + 0.005 * 200/400
            // 100.5 + 0.005 × 100/400 = 100.50125, and then h2 = 100.50125 - 0.2975 = 100.20375.
            Assert.Equal(100.50125, adjustment.Points[1].height, 9);
            Assert.Equal(100.20375, adjustment.Points[2].height, 9);
        }

        // Two readings each way; the check holds on the fore readings as on the back ones.
        [Theory]
        [InlineData(1496, true)]
        [InlineData(1510, false)]
        public void LevelSectionChecksBothReadings(double secondFore, bool valid)
        {
            // With 1496 both pairs are 2 mm apart and both differences are 106 mm. With 1510 the
            // fore pair is 16 mm apart and the second difference is 92 mm, which must fail in both
            // checks.
            var section = new LevelSection(new double[] { 1600, 1602 }, new[] { 1494, secondFore });
            Assert.Equal(valid, section.IsWithinTolerance());
            Assert.Equal(valid, section.CheckTolerance());
        }

        [Fact]
        public void CorrectionsCalculate()
        {
            var gravity = new GravityReduction(100, 90, 0, 0, 0, 0, 0);
            gravity.calculation();
            // The expected values match 978032(1 + 0.0053024 sin²φ) taken at 90° and at 0°.
            Assert.Equal(978032.0 * 1.0053024, gravity.GravityStart, 6);
            Assert.Equal(978032.0, gravity.GravityEnd, 6);
            Assert.Equal((978032.0 * 1.0053024 + 978032.0) / 2 - 15.43, gravity.MeanGravity, 6);
            // The numerator 978032 × 0.0053024 is exactly GravityStart - GravityEnd, scaled by 100
            // over the mean.
            Assert.Equal(978032.0 * 0.0053024 * 100 / gravity.MeanGravity, gravity.Correction, 9);

            var drift = new SeaLevelDrift(500, 45, 0, -3);
            drift.calculation();
            Assert.Equal(1.5371E-06, drift.Amplitude, 12);
            Assert.Equal(2.30565, drift.Correction, 9);

            var load = new ThicknessLoad(35, 20, 0.012, 5);
            load.calculation();
            // 0.9 equals (35 - 20) × 0.012 × 5.
            Assert.Equal(0.9, load.Correction, 12);

            var offset = new OffsetCalculation(1000.15, 2);
            offset.calculation();
            // 0.15 is the fractional part of 1000.15, and the scaled value is that part times 2.
            Assert.Equal(0.15, offset.Offset, 9);
            Assert.Equal(0.30, offset.ScaledOffset, 9);
        }

        [Fact]
        public void AngleMathConverts()
        {
            // 30 + 30/60 + 30/3600 = 30.508333.
            Assert.Equal(30.508333, AngleMath.DmsToDecimal(30, 30, 30), 6);
            // The sign sits on the first non-zero part, here the minutes.
            Assert.Equal(-0.5, AngleMath.DmsToDecimal(0, -30, 0), 12);
            Assert.Equal(new[] { 30, 30, 30 }, AngleMath.DegreesToDms(30.508333333));
            // 10.99999° is 10°59'59.964", which rounds to 60 seconds and carries up to 11°0'0".
            Assert.Equal(new[] { 11, 0, 0 }, AngleMath.DegreesToDms(10.99999));
            Assert.Equal(new[] { 0, -30, 0 }, AngleMath.DegreesToDms(-0.5));
            double seconds; // under one arcminute the sign goes on the seconds, the printed ones too
            // The array truncates -30.5 s to -30, while the out value keeps the full -30.5.
            Assert.Equal(new[] { 0, 0, -30 }, AngleMath.DegreesToDmsWithSeconds(-30.5 / 3600, out seconds));
            Assert.Equal(-30.5, seconds, 9);
            Assert.Equal(new[] { 0, 0, -30 }, AngleMath.DecimalToDms(-30.5 / 3600, out seconds));
            Assert.Equal(-30.5, seconds, 9);
            Assert.Equal(new[] { 0, -30, 0 }, AngleMath.DegreesToDmsWithSeconds(-0.5, out seconds));
            Assert.Equal(0, seconds, 9);
            Assert.Equal(Math.PI, AngleMath.DmsToRadians(180, 0, 0), 12);
            Assert.Equal(90, AngleMath.RadiansToDegrees(Math.PI / 2), 12);
            // Results fall in 0 to 360: -30 + 360 = 330 and 725 - 720 = 5.
            Assert.Equal(330, AngleMath.NormalizeDegrees(-30), 12);
            Assert.Equal(5, AngleMath.NormalizeDegrees(725), 12);
            Assert.Equal(1.5 * Math.PI, AngleMath.NormalizeRadians(-Math.PI / 2), 8);
            // RoundingType is static, so it is saved first and put back. Type 1 rounds 2.5 away
            // from zero to 3; type 2 rounds it to the even 2.
            int rounding = AngleMath.RoundingType;
            AngleMath.RoundingType = 1;
            Assert.Equal(3, AngleMath.RoundToDigits(2.5, 0));
            AngleMath.RoundingType = 2;
            Assert.Equal(2, AngleMath.RoundToDigits(2.5, 0));
            AngleMath.RoundingType = rounding;
        }

        [Fact]
        public void GeometryAreas()
        {
            // Heron's formula with s = 6: √(6 · 3 · 2 · 1) = 6.
            Assert.Equal(6, Geometry.TriangleAreaHeron(3, 4, 5), 12);
            Assert.Equal(6 * Math.PI, Geometry.EllipseArea(2, 3), 12);
            Assert.Equal(Math.PI, Geometry.SectorArea(2, Math.PI / 2), 12);
            // π/2 fits only radius 1 with chord 2, a half disc, so SectorAreaFromChord takes the
            // radius first, while ChordSegmentArea on the next line takes the chord first.
            Assert.Equal(Math.PI / 2, Geometry.SectorAreaFromChord(1, 2), 12);
            Assert.Equal(Math.PI / 2, Geometry.ChordSegmentArea(2, 1), 12); // a half disc
            var square = new[] { new Coordinate(0, 0), new Coordinate(2, 0), new Coordinate(2, 2), new Coordinate(0, 2) };
            Assert.Equal(4, Geometry.PolygonArea(square), 12);
            Array.Reverse(square); // clockwise
            // The area is positive in either winding.
            Assert.Equal(4, Geometry.PolygonArea(square), 12);
            Assert.Equal(4, Geometry.PolygonAreaFromPoints(square), 12);
            // 1 + 2 = 3 is a degenerate triangle, and it counts as invalid.
            Assert.False(Geometry.IsValidTriangle(1, 2, 3));
        }

        [Fact]
        public void PolarGeometryRotatesOffsetsAndBears()
        {
            var origin = new Coordinate(1, 1);
            // The second point works as an offset from the origin: (1, 0) turns 90° to (0, 1),
            // plus (1, 1) gives (1, 2). RotateBack subtracts the origin and turns the offset back.
            Coordinate rotated = PolarGeometry.RotateAbout(origin, new Coordinate(1, 0), 90);
            Assert.Equal(1, rotated.x, 12);
            Assert.Equal(2, rotated.y, 12);
            Coordinate back = PolarGeometry.RotateBack(origin, rotated, 90);
            Assert.Equal(1, back.x, 12);
            Assert.Equal(0, back.y, 12);
            // Angle 0 runs along +x, so distance 2 from (1, 1) gives (3, 1).
            Coordinate polar = PolarGeometry.PolarOffsetFrom(origin, 0, 2);
            Assert.Equal(3, polar.x, 12);
            Assert.Equal(1, polar.y, 12);
            double[] bearing = PolarGeometry.BearingAndDistance(new Coordinate(0, 0), new Coordinate(0, -2));
            // Pointing along -y gives 1.5π, so bearings fall in 0 to 2π rather than -π to π.
            Assert.Equal(1.5 * Math.PI, bearing[0], 12);
            Assert.Equal(2, bearing[1], 12);
            Assert.Equal(5, AngleMath.PointDistance(new Coordinate(3, 4), new Coordinate(0, 0)), 12);
        }

        [Fact]
        public void LineUtilsIntersectsAndFindsCircumcircle()
        {
            double angle;
            // The two diagonals of the 2 × 2 square cross at (1, 1), and the out angle is the π/2
            // between them.
            Coordinate cross = LineUtils.LineIntersectionPoints(new Coordinate(0, 0), new Coordinate(2, 2), new Coordinate(0, 2), new Coordinate(2, 0), out angle);
            Assert.Equal(1, cross.x, 12);
            Assert.Equal(1, cross.y, 12);
            Assert.Equal(Math.PI / 2, angle, 12);
            // The vertical x = 1 meets y = x at (1, 1) at 45°.
            cross = LineUtils.LineIntersectionPoints(new Coordinate(1, 0), new Coordinate(1, 5), new Coordinate(0, 0), new Coordinate(2, 2), out angle);
            Assert.Equal(1, cross.x, 12);
            Assert.Equal(1, cross.y, 12);
            Assert.Equal(Math.PI / 4, angle, 12);
            // Both lines have slope 1, so they never meet and the result is null.
            Assert.Null(LineUtils.LineIntersectionPoints(new Coordinate(0, 0), new Coordinate(1, 1), new Coordinate(0, 1), new Coordinate(1, 2), out angle));

            double radius;
            // The right angle is at (0, 0), so the centre is the hypotenuse midpoint (2, 1), with
            // radius √(4² + 2²)/2 = √5.
            Coordinate centre = LineUtils.CircumcircleCenter(new Coordinate(0, 0), new Coordinate(4, 0), new Coordinate(0, 2), out radius);
            Assert.Equal(2, centre.x, 9);
            Assert.Equal(1, centre.y, 9);
            Assert.Equal(Math.Sqrt(5), radius, 9);
            // Collinear points have no circle, giving null and a radius of -1.
            Assert.Null(LineUtils.Circumcenter(new Coordinate(0, 0), new Coordinate(1, 1), new Coordinate(2, 2), out radius));
            Assert.Equal(-1, radius);
        }

        [Fact]
        public void MatrixRankCounts()
        {
            var m = new Matrix(3);
            double[] values = { 1, 2, 3, 4, 5, 6, 7, 8, 10 };
            for (int i = 0; i < 9; i++)
                m[i / 3, i % 3] = values[i];
            // The determinant is 1(50 - 48) - 2(40 - 42) + 3(32 - 35) = -3, which is non-zero, so
            // the rank is 3.
            Assert.Equal(3, MatrixRank.RankOf(m));
            m[2, 2] = 9;
            // With 9, row 3 = 2 × row 2 - row 1, so the rank falls to 2.
            Assert.Equal(2, MatrixRank.ComputeRank(m));
            Assert.Equal(1, MatrixRank.ComputeRankOfArray(new[] { new double[] { 1, 2 }, new double[] { 2, 4 } }));
            // Row 3 is row 1 + row 2, and the first entry is 0, so elimination must swap rows to
            // find its first pivot.
            Assert.Equal(2, MatrixRank.ComputeRankCopy(new[] { new double[] { 0, 1, 1 }, new double[] { 1, 0, 1 }, new double[] { 1, 1, 2 } }));
            // Row 3 = row 1 + 1.5 * row 2: elimination leaves a rounding residue that is no pivot.
            var decimals = new[] { new double[] { 0.6, 0.3, 0.1 }, new double[] { 0.2, 0.1, 0.1 }, new double[] { 0.9, 0.45, 0.25 } };
            Assert.Equal(2, MatrixRank.ComputeRankOfArray(decimals));
            Assert.Equal(2, MatrixRank.ComputeRankCopy(decimals));
        }

        [Fact]
        public void NumberedLabelGivesNextName()
        {
            var label = new NumberedLabel("BM", "");
            // A fresh label with prefix BM and an empty suffix starts at 1.
            Assert.Equal("BM1", label.Next());
            label.ParseLabel("C12a");
            // The label splits into prefix C, number 12 and suffix a. Next and Advance then step
            // the number 12 to 13 to 14.
            Assert.Equal("C13a", label.Next());
            Assert.Equal("C14a", label.Advance());
        }
    }
}
