/*
 * Fills a row of UI Text labels with levelling data. The constructor collects the labels from
 * numbered children of a root object. Each Set method then writes a point's id and height, a
 * section's height difference or back and fore readings, or pre-split text into fixed label slots.
 * Heights and differences go through the AngleMath formatters with Preferences.UnitLabel appended,
 * and reading lists go through the private FormatValues helper. The numbered-row methods use a
 * mode value to choose which columns to fill or blank, and every method assumes the panel was
 * built with enough labels for the highest slot it writes.
 */
using Algorithm;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
namespace InterfaceClass
{
    public class LevelInfoPanel
    {
        /// <summary>
        /// Labels in slot order: slot k-1 holds the child whose name ends in k, as the constructor
        /// sets it. The field is public and reassignable, so the fixed slot indexes below depend on
        /// any replacement array being long enough.
        /// </summary>
        public Text[] infoTexts;
        /// <summary>
        /// The second label shows data.MeanDifference. SetDetailedInfo and SetInfoWithMultiplier show data.CorrectedDifference
        /// instead.
        /// </summary>
        public void SetFullInfo(LevelPoint point, LevelSection data)
        {
            infoTexts[0].text = point.id;
            infoTexts[1].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
            infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        /// <summary>
        /// Writes only slots 0 and 2, so slot 1 keeps whatever difference text an earlier call left
        /// there. SetBasicInfo produces the same output.
        /// </summary>
        public void SetIdAndHeight(LevelPoint point)
        {
            infoTexts[0].text = point.id;
            infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        public void SetDetailedInfo(LevelPoint point, LevelSection data)
        {
            infoTexts[0].text = point.id;
            infoTexts[1].text = AngleMath.FormatSignedValue(data.CorrectedDifference, false) + Preferences.UnitLabel;
            infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        public void SetBasicInfo(LevelPoint point)
        {
            infoTexts[0].text = point.id;
            infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        /// <summary>
        /// Table row for at least six labels. Slot 0 shows the 1-based row number (index 0 shows
        /// "1") and slot 1 shows the point id. Modes 0 and 2 show back readings with the difference
        /// columns blanked, and mode 0 also shows the height. Modes 1, 3 and 4 show fore readings,
        /// mean difference and height.
        /// </summary>
        public void SetNumberedRow(int mode, int index, LevelPoint point, LevelSection data)
        {
            this.infoTexts[0].text = string.Concat(index + 1);
            this.infoTexts[1].text = point.id;
            switch (mode)
            {
                case 0:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    // Labels are reused from call to call, so columns this mode does not use are
                    // cleared explicitly; otherwise text from an earlier row's mode would remain.
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 1:
                case 3:
                case 4:
                    this.infoTexts[2].text = "";
                    this.infoTexts[3].text = LevelInfoPanel.FormatValues(data.ForeReadings);
                    this.infoTexts[4].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
                    this.infoTexts[5].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 2:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = "";
                    return;
                // An unlisted mode writes only slots 0 and 1 and leaves slots 2–5 unchanged.
                default:
                    return;
            }
        }
        /// <summary>
        /// Writes the same three slots and values as SetDetailedInfo, showing the corrected
        /// difference; no multiplier is applied in this method.
        /// </summary>
        public void SetInfoWithMultiplier(LevelPoint point, LevelSection data)
        {
            this.infoTexts[0].text = point.id;
            this.infoTexts[1].text = AngleMath.FormatSignedValue(data.CorrectedDifference, false) + Preferences.UnitLabel;
            this.infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        /// <summary>
        /// Joins readings in array order, each followed by Preferences.ShortUnitLabel, with the
        /// string from StringDecoder.dgo placed between consecutive entries. For example, {1.5, 2}
        /// gives "1.5" + unit + dgo string + "2" + unit. Numbers use double's default ToString
        /// under the current culture, and an empty array returns "".
        /// </summary>
        private static string FormatValues(double[] values)
        {
            string text = "";
            for (int i = 0; i < values.Length; i++)
            {
                // Only the last entry skips the dgo string, so the result never ends with it.
                if (i != values.Length - 1)
                {
                    text = text + values[i] + Preferences.ShortUnitLabel + StringDecoder.dgo("1g==");
                }
                else
                {
                    text = text + values[i] + Preferences.ShortUnitLabel;
                }
            }
            return text;
        }
        /// <summary>
        /// Splits on ';' and copies the first three parts into slots 0–2. Extra parts are ignored,
        /// and fewer than three parts throws IndexOutOfRangeException. Adjacent semicolons produce
        /// an empty part, which shows as an empty label.
        /// </summary>
        public void SetThreeFieldsFromSplit(string text)
        {
            string[] parts = text.Split(new char[] { ';' });
            infoTexts[0].text = parts[0];
            infoTexts[1].text = parts[1];
            infoTexts[2].text = parts[2];
        }
        /// <summary>
        /// Gives the same result as SetThreeFieldsFromSplit, including the rule that at least three
        /// parts are needed.
        /// </summary>
        public void SetThreeFieldsFromText(string text)
        {
            string[] array = text.Split(new char[]
            {
                ';'
            });
            this.infoTexts[0].text = array[0];
            this.infoTexts[1].text = array[1];
            this.infoTexts[2].text = array[2];
        }
        /// <summary>
        /// Writes the same slots as SetFullInfo and uses the mean difference, not the corrected
        /// one.
        /// </summary>
        public void SetInfoWithBase(LevelPoint point, LevelSection data)
        {
            this.infoTexts[0].text = point.id;
            this.infoTexts[1].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
            this.infoTexts[2].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
        }
        /// <summary>
        /// Seven-column form of SetNumberedRow. Slot 5 holds the corrected difference next to the
        /// mean difference in slot 4, and the height moves to slot 6. Modes 0 and 2 also blank the
        /// corrected column.
        /// </summary>
        public void SetNumberedRowExtended(int mode, int index, LevelPoint point, LevelSection data)
        {
            infoTexts[0].text = (index + 1).ToString();
            infoTexts[1].text = point.id;
            switch (mode)
            {
                case 0:
                    infoTexts[2].text = FormatValues(data.BackReadings);
                    infoTexts[3].text = "";
                    infoTexts[4].text = "";
                    infoTexts[5].text = "";
                    infoTexts[6].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    break;
                case 1:
                case 3:
                case 4:
                    infoTexts[2].text = "";
                    infoTexts[3].text = FormatValues(data.ForeReadings);
                    infoTexts[4].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
                    infoTexts[5].text = AngleMath.FormatSignedValue(data.CorrectedDifference, false) + Preferences.UnitLabel;
                    infoTexts[6].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    break;
                case 2:
                    infoTexts[2].text = FormatValues(data.BackReadings);
                    infoTexts[3].text = "";
                    infoTexts[4].text = "";
                    infoTexts[5].text = "";
                    infoTexts[6].text = "";
                    break;
                // Any other mode leaves slots 2–6 as they were.
                default: break;
            }
        }
        /// <summary>
        /// For k = 1..count, looks up the dgn string followed by k under root's transform with
        /// Transform.Find; for example, count 3 reads the children ending in 1, 2 and 3. If a child
        /// is missing, Find returns null and the GetComponent call throws. A count of 0 produces an
        /// empty array.
        /// </summary>
        public LevelInfoPanel(GameObject root, int count)
        {
            infoTexts = new Text[count];
            for (int k = 1; k <= count; k++)
            {
                infoTexts[k - 1] = root.transform.Find(StringDecoder.dgn("QWFiZWw=") + k).GetComponent<Text>();
            }
        }
        /// <summary>
        /// Writes the same slots and values as SetNumberedRow for every mode and needs at least six
        /// labels.
        /// </summary>
        public void SetNumberedRowCompact(int mode, int index, LevelPoint point, LevelSection data)
        {
            this.infoTexts[0].text = string.Concat(index + 1);
            this.infoTexts[1].text = point.id;
            switch (mode)
            {
                case 0:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 1:
                case 3:
                case 4:
                    this.infoTexts[2].text = "";
                    this.infoTexts[3].text = LevelInfoPanel.FormatValues(data.ForeReadings);
                    this.infoTexts[4].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
                    this.infoTexts[5].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 2:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = "";
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// Seven-slot form of the split setters. It needs at least seven ';'-separated parts and
        /// seven labels, and ignores any parts beyond the seventh.
        /// </summary>
        public void SetSevenFieldsFromSplit(string text)
        {
            string[] parts = text.Split(new char[] { ';' });
            infoTexts[0].text = parts[0];
            infoTexts[1].text = parts[1];
            infoTexts[2].text = parts[2];
            infoTexts[3].text = parts[3];
            infoTexts[4].text = parts[4];
            infoTexts[5].text = parts[5];
            infoTexts[6].text = parts[6];
        }
        /// <summary>
        /// Gives the same result as SetSevenFieldsFromSplit.
        /// </summary>
        public void SetSevenFieldsFromText(string text)
        {
            string[] array = text.Split(new char[]
            {
                ';'
            });
            this.infoTexts[0].text = array[0];
            this.infoTexts[1].text = array[1];
            this.infoTexts[2].text = array[2];
            this.infoTexts[3].text = array[3];
            this.infoTexts[4].text = array[4];
            this.infoTexts[5].text = array[5];
            this.infoTexts[6].text = array[6];
        }
        /// <summary>
        /// Same slot layout and values as SetNumberedRowExtended. Slot 0 numbers from 1 through
        /// string.Concat, and a mode outside 0–4 leaves slots 2–6 unchanged.
        /// </summary>
        public void SetNumberedRowFull(int mode, int index, LevelPoint point, LevelSection data)
        {
            this.infoTexts[0].text = string.Concat(index + 1);
            this.infoTexts[1].text = point.id;
            switch (mode)
            {
                case 0:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = "";
                    this.infoTexts[6].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 1:
                case 3:
                case 4:
                    this.infoTexts[2].text = "";
                    this.infoTexts[3].text = LevelInfoPanel.FormatValues(data.ForeReadings);
                    this.infoTexts[4].text = AngleMath.FormatSignedValue(data.MeanDifference, false) + Preferences.UnitLabel;
                    this.infoTexts[5].text = AngleMath.FormatSignedValue(data.CorrectedDifference, false) + Preferences.UnitLabel;
                    this.infoTexts[6].text = AngleMath.FormatRoundedValue(point.height, false) + Preferences.UnitLabel;
                    return;
                case 2:
                    this.infoTexts[2].text = LevelInfoPanel.FormatValues(data.BackReadings);
                    this.infoTexts[3].text = "";
                    this.infoTexts[4].text = "";
                    this.infoTexts[5].text = "";
                    this.infoTexts[6].text = "";
                    return;
                default:
                    return;
            }
        }
    }
}
