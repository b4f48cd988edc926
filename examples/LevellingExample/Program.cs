// Runs one fourth-order double-rod levelling line through LevelTraverse and prints the misclosure
// and the adjusted heights. The numbers are read from the calculator and formatted here: the
// calculator's own text lines carry hidden format strings and come out without their numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Algorithm;

class Program
{
    // Per station, in mm: back stadia upper/lower, fore stadia upper/lower,
    // back black, fore black, back red, fore red (red = black + 4687 or 4787, alternating).
    static readonly double[][] Readings =
    {
        new double[] { 1837, 1387, 1420,  980, 1612, 1200, 6299, 5987 },
        new double[] { 1495, 1115, 1630, 1250, 1305, 1440, 6092, 6127 },
        new double[] { 1968, 1468, 1705, 1195, 1718, 1450, 6405, 6237 },
        new double[] { 1553, 1253, 1650, 1350, 1403, 1500, 6190, 6187 },
    };

    static void Main()
    {
        // Settings: connecting line (Type 2), optical level, readings in mm, correction by station count.
        LevelTraverse.Type = 2;
        LevelTraverse.LevelType = 1;
        LevelTraverse.ReadingUnit = 1;
        LevelTraverse.IsStationNumsAdjust = true;
        LevelTraverse.isCaluclateMode = false;
        LevelStation.IsDigital = false;

        var line = new LevelTraverse();
        line.setInitialParas();
        line.StartPoint = new LevelSegment("BM1", 25.000);
        line.EndPoint = new LevelSegment("BM2", 25.452);
        // As the app does: a first station and the closing one, then "+" inserts before the last.
        line.Stations.Add(new LevelStation("TP1", 1, 1));
        line.Stations.Add(new LevelStation("BM2", 2, 3));
        line.addNewStation(new LevelStation("P1", 0, 2));
        line.addNewStation(new LevelStation("TP2", 0, 1));
        for (int i = 0; i < line.StationCount; i++)
        {
            double[] r = Readings[i];
            LevelStation s = line.Stations[i];
            s.FirstReading = r[0]; s.SecondReading = r[1]; s.ThirdReading = r[2]; s.FourthReading = r[3];
            s.BackBlackReading = r[4]; s.ForeBlackReading = r[5]; s.BackRedReading = r[6]; s.ForeRedReading = r[7];
        }

        var summary = new List<string>();
        line.calculate(ref summary, false);

        CultureInfo c = CultureInfo.InvariantCulture;
        double length = 0;
        for (int i = 1; i < line.SegmentCount; i++)
            length += line.Segments[i].Length;
        Console.WriteLine(string.Format(c, "Route length: {0:F3} km, {1} stations", length, line.StationCount));
        Console.WriteLine(string.Format(c, "Misclosure: {0:F1} mm (limit {1:F1} mm)", line.ClosingError, line.AllowableError));
        Console.WriteLine("Point    Stations  Diff(mm)  Corr(mm)  Height(m)");
        Console.WriteLine(string.Format(c, "{0,-8} {1,8} {2,9} {3,9} {4,10:F4}", line.StartPoint.Name, "", "", "", line.StartPoint.Value));
        for (int i = 1; i < line.SegmentCount; i++)
        {
            LevelSegment p = line.Segments[i];
            Console.WriteLine(string.Format(c, "{0,-8} {1,8} {2,9:F1} {3,9:F1} {4,10:F4}", p.Name, p.Count, p.HeightDifference, p.Correction, p.Value));
        }
    }
}
