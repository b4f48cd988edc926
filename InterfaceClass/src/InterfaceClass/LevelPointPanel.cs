/*
 * Binds one levelling point's rows of UI fields to the owner's Algorithm.LevelPoint. The
 * constructor finds dotInput and count rows of InputField, KeyboardInputField, unit Text and sight
 * Text under contentRoot. It labels those rows according to owner.PointKind and fills them from
 * owner.Point. SaveSightValues and StoreSightValues read the rows back into Point using the same
 * index layout, so PointKind, Preferences.sightsCount and KeyboardInputField.isEnabled need to
 * match between filling and saving. Ending an edit of dotInput runs OnDotEdited, which relabels
 * the owner row, may reset the shared name prefix and counter, and passes the id on to the next
 * row. The other methods show or hide units and the distance row, destroy sibling rows, or ask the
 * owner to rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// Holds no Point of its own: every read and write goes through owner.Point, so the panel
    /// reflects whichever point the owning SightRow currently holds.
    /// </summary>
    public class LevelPointPanel
    {
        /// <summary>
        /// Text field for the point id. Its grandparent transform is also the container whose
        /// children after the first are destroyed by the row-clearing methods.
        /// </summary>
        public InputField dotInput;
        /// <summary>
        /// inputFields, keyboardInputs, unitLabels and sightLabels are parallel arrays of length
        /// count: index k in each refers to the same row, found under the same path.
        /// </summary>
        public InputField[] inputFields;
        public KeyboardInputField[] keyboardInputs;
        public Text[] sightLabels;
        public Text[] unitLabels;
        public SightRow owner;

        /// <summary>
        /// Every row path is built from SightRow.GroupNumber and the 1-based row number, so
        /// contentRoot must already contain rows 1..count for the current group, or Find returns
        /// null and GetComponent throws.
        /// </summary>
        public LevelPointPanel(int count, SightRow sightRow, Transform contentRoot)
        {
            this.owner = sightRow;

            dotInput = contentRoot.Find(StringDecoder.dfw("i6ad")).GetComponent<InputField>();

            // Shows the current id before any listener is attached, so this assignment cannot
            // trigger OnDotEdited.
            dotInput.text = Point.id;

            // All four arrays get exactly count slots. The switch below indexes them up to
            // sightsCount (OneSight, OneSiteElevation) or 2 * sightsCount - 1 (TwoSight), and
            // count - 1 for distance, so count has to cover those indices.
            inputFields = new InputField[count];
            keyboardInputs = new KeyboardInputField[count];
            unitLabels = new Text[count];
            sightLabels = new Text[count];

            string prefix = string.Format(StringDecoder.dfw("n6eF"), SightRow.GroupNumber);
            // Rows are numbered from 1 in the scene paths but stored from 0, hence the i - 1 on
            // every array write.
            for (int i = 1; i <= count; i++)
            {
                string path = prefix + StringDecoder.dfw("9w==") + i + StringDecoder.dfw("9Q==");

                inputFields[i - 1] = contentRoot.Find(path + StringDecoder.dfw("k25wdXQ=")).GetComponent<InputField>();
                keyboardInputs[i - 1] = contentRoot.Find(path + StringDecoder.dfw("")).GetComponent<KeyboardInputField>();
                unitLabels[i - 1] = contentRoot.Find(path + StringDecoder.dfw("lmFiZWwy")).GetComponent<Text>();
                sightLabels[i - 1] = contentRoot.Find(path + StringDecoder.dfw("uK2Z1Yva")).GetComponent<Text>();

                // Unit labels start visible or hidden according to Preferences.isShowUnit.
                // RefreshUnitVisibility and ShowUnitLabels reapply the same flag later.
                unitLabels[i - 1].gameObject.SetActive(Preferences.isShowUnit);
            }


            // spriteRound marks ordinary sight rows, and spritePoint marks the single row that
            // carries Point.height in the OneSight and OneSiteElevation layouts.
            Sprite spriteRound = SurveyHelpers.LoadPlainSprite(StringDecoder.dfw("5L+h5Zyz"));
            Sprite spritePoint = SurveyHelpers.LoadPlainSprite(StringDecoder.dfw("5oiQ5YWs"));

            // Each case chooses which Point values occupy which rows. SaveSightValues mirrors
            // these mappings exactly, so a change to one layout needs the same change in both save
            // methods.
            switch (PointKind)
            {
                // Row 0 holds Point.height, and rows 1..sightsCount hold
                // backSights[0..sightsCount-1]. With sightsCount = 2, backSights[0] goes to row 1
                // and backSights[1] to row 2.
                case LevelTypes.OneSight:
                    sightLabels[0].text = StringDecoder.dfw("5ZCO6KeG");
                    sightLabels[0].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spritePoint;
                    unitLabels[0].text = StringDecoder.dfw("tw==");
                    // A zero value leaves the field untouched, which on a fresh row means empty.
                    // On save an empty InputField parses through double.TryParse to 0, so zero
                    // round-trips as a blank field.
                    if (!Algorithm.AngleMath.IsZero(Point.height))
                    {
                        // The value is written to the keyboard control or to the plain InputField,
                        // never both. The save methods read from whichever one
                        // KeyboardInputField.isEnabled selects at save time.
                        if (KeyboardInputField.isEnabled)
                        {
                            // FormatRoundedDigits rounds to KeyboardInputField.Decimal places. A
                            // null result is replaced by an empty string so the field is cleared
                            // rather than given null.
                            keyboardInputs[0].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.height, KeyboardInputField.Decimal) ?? string.Empty;
                        }
                        else
                        {
                            inputFields[0].text = Algorithm.AngleMath.FormatRoundedDigits(Point.height, KeyboardInputField.Decimal) ?? string.Empty;
                        }
                    }

                    // The sight-label text is a fixed prefix plus the 1-based sight number, so
                    // label numbers match the backSights index plus one.
                    int sightsCount = this.sightsCount;
                    for (int i = 1; i <= sightsCount; i++)
                    {
                        sightLabels[i].text = StringDecoder.dfw("4q+GuQ==") + i;
                        sightLabels[i].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteRound;
                        if (!Algorithm.AngleMath.IsZero(Point.backSights[i - 1]))
                        {
                            if (KeyboardInputField.isEnabled)
                            {
                                keyboardInputs[i].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.backSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                            else
                            {
                                inputFields[i].text = Algorithm.AngleMath.FormatRoundedDigits(Point.backSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                        }

                        unitLabels[i].text = StringDecoder.dfw("t20=");
                    }
                    break;

                // Rows 0..n-1 hold foreSights and rows n..2n-1 hold backSights, where n is
                // sightsCount. With n = 2, rows 0 and 1 show foreSights[0] and [1], and rows 2 and
                // 3 show backSights[0] and [1].
                case LevelTypes.TwoSight:

                    int count1 = this.sightsCount;
                    for (int i = 1; i <= count1; i++)
                    {
                        sightLabels[i - 1].text = StringDecoder.dfw("4q+GuQ==") + i;
                        sightLabels[i - 1].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteRound;
                        if (!Algorithm.AngleMath.IsZero(Point.foreSights[i - 1]))
                        {
                            if (KeyboardInputField.isEnabled)
                            {
                                keyboardInputs[i - 1].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                            else
                            {
                                inputFields[i - 1].text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                        }

                        unitLabels[i - 1].text = StringDecoder.dfw("t20=");
                    }

                    // Both halves are labelled 1..n: i - count1 restarts the number, so with n =
                    // 2, rows 2 and 3 show numbers 1 and 2 again.
                    for (int i = count1 + 1; i <= count1 * 2; i++)
                    {
                        sightLabels[i - 1].text = StringDecoder.dfw("4q+GuQ==") + (i - count1);
                        sightLabels[i - 1].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteRound;
                        if (!Algorithm.AngleMath.IsZero(Point.backSights[i - count1 - 1]))
                        {
                            if (KeyboardInputField.isEnabled)
                            {
                                keyboardInputs[i - 1].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.backSights[i - count1 - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                            else
                            {
                                inputFields[i - 1].text = Algorithm.AngleMath.FormatRoundedDigits(Point.backSights[i - count1 - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                        }

                        unitLabels[i - 1].text = StringDecoder.dfw("t20=");
                    }

                    break;

                // These two kinds share one layout: rows 0..sightsCount-1 hold foreSights only,
                // with no height row and no distance row.
                case LevelTypes.DifferenceHeight:
                case LevelTypes.PointConnect:

                    int count2 = this.sightsCount;
                    for (int i = 1; i <= count2; i++)
                    {
                        sightLabels[i - 1].text = StringDecoder.dfw("4q+GuQ==") + i;
                        sightLabels[i - 1].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteRound;
                        if (!Algorithm.AngleMath.IsZero(Point.foreSights[i - 1]))
                        {
                            if (KeyboardInputField.isEnabled)
                            {
                                keyboardInputs[i - 1].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                            else
                            {
                                inputFields[i - 1].text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                        }

                        unitLabels[i - 1].text = StringDecoder.dfw("t20=");
                    }
                    break;

                // Same arrangement as OneSight, with the height in row 0, but rows 1..sightsCount
                // hold foreSights instead of backSights.
                case LevelTypes.OneSiteElevation:

                    sightLabels[0].text = StringDecoder.dfw("5ZCO6KeG");
                    sightLabels[0].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spritePoint;
                    unitLabels[0].text = StringDecoder.dfw("tw==");

                    if (!Algorithm.AngleMath.IsZero(Point.height))
                    {
                        if (KeyboardInputField.isEnabled)
                        {
                            keyboardInputs[0].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.height, KeyboardInputField.Decimal) ?? string.Empty;
                        }
                        else
                        {
                            inputFields[0].text = Algorithm.AngleMath.FormatRoundedDigits(Point.height, KeyboardInputField.Decimal) ?? string.Empty;
                        }
                    }

                    int count3 = this.sightsCount;
                    for (int i = 1; i <= count3; i++)
                    {
                        sightLabels[i].text = StringDecoder.dfw("4q+GuQ==") + i;
                        sightLabels[i].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteRound;
                        if (!Algorithm.AngleMath.IsZero(Point.foreSights[i - 1]))
                        {
                            if (KeyboardInputField.isEnabled)
                            {
                                keyboardInputs[i].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                            else
                            {
                                inputFields[i].text = Algorithm.AngleMath.FormatRoundedDigits(Point.foreSights[i - 1], KeyboardInputField.Decimal) ?? string.Empty;
                            }
                        }

                        unitLabels[i].text = StringDecoder.dfw("t20=");
                    }

                    break;
            }

            // 点间距离
            if (PointKind == LevelTypes.OneSight || PointKind == LevelTypes.TwoSight)
            {
                // Only OneSight and TwoSight use a distance row. It is always the last row, index
                // count - 1, whose label and icon are overwritten here after the switch has filled
                // the sight rows.
                Sprite spriteDistance = SurveyHelpers.LoadPlainSprite(StringDecoder.dfw("6Led56a7"));
                sightLabels[count - 1].text = StringDecoder.dfw("6Led56a7");
                // Setting resizeTextMaxSize as well keeps best-fit text from growing past the
                // fixed size of 36.
                sightLabels[count - 1].fontSize = 36;
                sightLabels[count - 1].resizeTextMaxSize = 36;
                sightLabels[count - 1].transform.parent.Find(StringDecoder.dfw("oes=")).GetComponent<Image>().sprite = spriteDistance;
                // Point.distance follows the same rule as the sight values: zero is left blank,
                // and other values are rounded to KeyboardInputField.Decimal places.
                if (!Algorithm.AngleMath.IsZero(Point.distance))
                {
                    if (KeyboardInputField.isEnabled)
                    {
                        keyboardInputs[count - 1].Text = Algorithm.AngleMath.FormatRoundedDigits(Point.distance, KeyboardInputField.Decimal) ?? string.Empty;
                    }
                    else
                    {
                        inputFields[count - 1].text = Algorithm.AngleMath.FormatRoundedDigits(Point.distance, KeyboardInputField.Decimal) ?? string.Empty;
                    }
                }
                unitLabels[count - 1].text = StringDecoder.dfw("tw==");
            }


            // 是否显示距离输入框
            UpdateDistanceVisibility();

            // Clearing the listeners first means building another panel on the same dotInput does
            // not leave several OnDotEdited handlers firing for one edit.
            dotInput.onEndEdit.RemoveAllListeners();
            dotInput.onEndEdit.AddListener(OnDotEdited);
        }

        /// <summary>
        /// Writes the field values into Point first, then destroys the sibling rows, so the values
        /// are read while the fields still exist.
        /// </summary>
        public void SaveAndReset()
        {
            SaveSightValues();

            Transform canvas = dotInput.transform.parent.parent;
            // The loop starts at 1, so the first child of the container survives. Unity's
            // Object.Destroy takes effect at the end of the frame, so childCount and GetChild(i)
            // stay stable while the loop runs.
            for (int i = 1; i < canvas.childCount; i++)
            {
                Object.Destroy(canvas.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Reapplies Preferences.isShowUnit to every unit label, for use after that preference
        /// changes while the panel is open.
        /// </summary>
        public void RefreshUnitVisibility()
        {
            for (int i = 0; i < unitLabels.Length; i++)
            {
                unitLabels[i].gameObject.SetActive(Preferences.isShowUnit);
            }
        }

        /// <summary>
        /// Reads every row back into Point using the same per-kind layout the constructor used to
        /// fill them.
        /// </summary>
        public void SaveSightValues()
        {
            // An empty id field keeps the previous Point.id instead of clearing it.
            if (dotInput.text != "")
            {
                Point.id = dotInput.text;
            }

            switch (PointKind)
            {
                // Reading happens unconditionally, so a blank or unparsable field stores 0 and
                // overwrites the old value. For the InputField path, double.TryParse sets result
                // to 0 on failure, and its return value is ignored.
                case LevelTypes.OneSight:
                    double result;
                    if (KeyboardInputField.isEnabled)
                    {
                        NumberEntry.TryEvaluateText(keyboardInputs[0].Text, out result);
                    }
                    else
                    {
                        double.TryParse(inputFields[0].text, out result);
                    }
                    Point.height = result;

                    // Field i + 1 maps back to backSights[i], the reverse of the constructor's
                    // offset by one for the height row.
                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i + 1].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i + 1].text, out result);
                        }
                        Point.backSights[i] = result;
                    }

                    break;

                // Fields 0..n-1 go to foreSights and fields n..2n-1 to backSights[i - n]. With n =
                // 3, field 4 is stored in backSights[1].
                case LevelTypes.TwoSight:
                    result = 0;

                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }

                    for (int i = sightsCount; i < sightsCount * 2; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.backSights[i - sightsCount] = result;
                    }
                    break;

                // Only the first sightsCount fields are read, into foreSights. Point.height,
                // backSights and distance are left as they were.
                case LevelTypes.DifferenceHeight:
                case LevelTypes.PointConnect:
                    result = 0;
                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }
                    break;

                // Field 0 is the height and fields 1..sightsCount fill
                // foreSights[0..sightsCount-1].
                case LevelTypes.OneSiteElevation:
                    result = 0;
                    if (KeyboardInputField.isEnabled)
                    {
                        NumberEntry.TryEvaluateText(keyboardInputs[0].Text, out result);
                    }
                    else
                    {
                        double.TryParse(inputFields[0].text, out result);
                    }
                    Point.height = result;

                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i + 1].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i + 1].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }

                    break;
            }

            // 输入距离
            if ((PointKind == LevelTypes.OneSight || PointKind == LevelTypes.TwoSight) && IsInputDistance)
            {
                // Point.distance is written only when Preferences.isInputDistance is on. Otherwise
                // the stored distance is kept even though the row exists.
                double result1 = 0;
                if (KeyboardInputField.isEnabled)
                {
                    // The distance row is the last index of the arrays, which equals count - 1
                    // from the constructor.
                    NumberEntry.TryEvaluateText(keyboardInputs[inputFields.Length - 1].Text, out result1);
                }
                else
                {
                    double.TryParse(inputFields[inputFields.Length - 1].text, out result1);
                }
                Point.distance = result1;
            }
        }

        /// <summary>
        /// Reads Preferences on every use, so a change to sightsCount after construction shifts
        /// which indices the save loops read.
        /// </summary>
        int sightsCount => Preferences.sightsCount;
        private int PointKind => owner.PointKind;

        /// <summary>
        /// Carries out the same steps as SaveSightValues, field for field, including the id, the
        /// per-kind layout and the conditional distance.
        /// </summary>
        public void StoreSightValues()  // 应用数据
        {
            if (dotInput.text != "")
            {
                Point.id = dotInput.text;
            }

            switch (PointKind)
            {
                case LevelTypes.OneSight:
                    double result;
                    if (KeyboardInputField.isEnabled)
                    {
                        NumberEntry.TryEvaluateText(keyboardInputs[0].Text, out result);
                    }
                    else
                    {
                        double.TryParse(inputFields[0].text, out result);
                    }
                    Point.height = result;

                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i + 1].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i + 1].text, out result);
                        }
                        Point.backSights[i] = result;
                    }
                    break;

                case LevelTypes.TwoSight:
                    result = 0;

                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }

                    for (int i = sightsCount; i < sightsCount * 2; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.backSights[i - sightsCount] = result;
                    }
                    break;

                case LevelTypes.DifferenceHeight:
                case LevelTypes.PointConnect:
                    result = 0;
                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }

                    break;

                case LevelTypes.OneSiteElevation:
                    result = 0;
                    if (KeyboardInputField.isEnabled)
                    {
                        NumberEntry.TryEvaluateText(keyboardInputs[0].Text, out result);
                    }
                    else
                    {
                        double.TryParse(inputFields[0].text, out result);
                    }
                    Point.height = result;

                    for (int i = 0; i < sightsCount; i++)
                    {
                        result = 0;
                        if (KeyboardInputField.isEnabled)
                        {
                            NumberEntry.TryEvaluateText(keyboardInputs[i + 1].Text, out result);
                        }
                        else
                        {
                            double.TryParse(inputFields[i + 1].text, out result);
                        }
                        Point.foreSights[i] = result;
                    }

                    break;
            }

            // 输入距离
            if ((PointKind == LevelTypes.OneSight || PointKind == LevelTypes.TwoSight) && IsInputDistance)
            {
                double result1 = 0;
                if (KeyboardInputField.isEnabled)
                {
                    NumberEntry.TryEvaluateText(keyboardInputs[inputFields.Length - 1].Text, out result1);
                }
                else
                {
                    double.TryParse(inputFields[inputFields.Length - 1].text, out result1);
                }
                Point.distance = result1;
            }
        }


        /// <summary>
        /// Same effect as RefreshUnitVisibility: every unit label follows Preferences.isShowUnit.
        /// </summary>
        public void ShowUnitLabels()
        {
            for (int i = 0; i < unitLabels.Length; i++)
            {
                unitLabels[i].gameObject.SetActive(Preferences.isShowUnit);
            }
        }

        /// <summary>
        /// Gates whether SaveSightValues and StoreSightValues read the distance row back into
        /// Point.distance.
        /// </summary>
        private bool IsInputDistance => Preferences.isInputDistance;

        /// <summary>
        /// Hides or shows the whole parent object of the last row, so the label, unit and input
        /// disappear together. Kinds without a distance row are left alone.
        /// </summary>
        public void UpdateDistanceVisibility()
        {
            if (PointKind == LevelTypes.OneSight || PointKind == LevelTypes.TwoSight)
            {
                inputFields[inputFields.Length - 1].transform.parent.gameObject.SetActive(Preferences.isInputDistance);
            }
        }

        /// <summary>
        /// Does the same as UpdateDistanceVisibility, setting the row to the current preference
        /// rather than flipping its state.
        /// </summary>
        public void ToggleDistanceRow()
        {
            if (PointKind == LevelTypes.OneSight || PointKind == LevelTypes.TwoSight)
            {
                inputFields[inputFields.Length - 1].transform.parent.gameObject.SetActive(Preferences.isInputDistance);
            }
        }

        /// <summary>
        /// Same handling as OnDotEdited, which is the method the constructor actually attaches to
        /// dotInput.
        /// </summary>
        public void OnIdChanged(string name)
        {
            owner.Label.text = name;
            // For these three kinds the owner label gets a fixed suffix and the shared name prefix
            // and counter are not touched. Every other kind, including TwoSight and
            // DifferenceHeight, goes through UpdatePointIndex instead.
            if (PointKind == LevelTypes.OneSight || PointKind == LevelTypes.PointConnect || PointKind == LevelTypes.OneSiteElevation)
            {
                owner.Label.text = name + StringDecoder.dfx("FuW3suefpQ==");
            }
            else
            {
                Preferences.levelPointPrefix = UpdatePointIndex(name);
            }

            // The next row's label copies this row's label, suffix included, but its Point.id
            // receives the raw name without the suffix.
            if (owner.NextRow != null)
            {
                owner.NextRow.Label.text = owner.Label.text;
                owner.NextRow.Point.id = name;
            }
        }

        /// <summary>
        /// Splits a point name into a text prefix and a number, sets SightRow.NameCounter to that
        /// number plus one, and returns the prefix.
        /// </summary>
        private static string UpdatePointIndex(string str)
        {
            // A name that is wholly an integer gives an empty prefix. For example, "12" sets
            // NameCounter to 13 and returns "".
            if (int.TryParse(str, out int value))
            {
                SightRow.NameCounter = value + 1;
                return string.Empty;
            }

            // Scans for the first character that parses as a digit, then tries to widen the number
            // to two and then three characters. It reads three characters only if the
            // two-character substring already parsed.
            int length = str.Length;
            for (int i = 0; i < str.Length; i++)
            {
                if (int.TryParse(str.Substring(i, 1), out int value1))
                {
                    // Example: "BM07x" finds a digit at i = 2, "07" parses as 7, and "07x" fails,
                    // so NameCounter becomes 8 and the prefix is "BM". In "A12345" only "123" is
                    // used, so NameCounter becomes 124.
                    if (i + 1 < length)
                    {
                        if (int.TryParse(str.Substring(i, 2), out int value2))
                        {
                            value1 = value2;
                            if (i + 2 < length)
                            {
                                if (int.TryParse(str.Substring(i, 3), out int value3))
                                {
                                    value1 = value3;
                                }
                            }
                        }
                    }
                    SightRow.NameCounter = value1 + 1;
                    return str.Substring(0, i);
                }
            }

            // A name with no digit leaves SightRow.NameCounter unchanged and keeps the existing
            // Preferences.levelPointPrefix.
            return Preferences.levelPointPrefix;
        }

        /// <summary>
        /// Runs when editing of dotInput ends. It updates the owner's label and, through
        /// UpdatePointIndex, may change Preferences.levelPointPrefix and SightRow.NameCounter for
        /// later names.
        /// </summary>
        public void OnDotEdited(string name)
        {
            owner.Label.text = name;
            if (PointKind == LevelTypes.OneSight || PointKind == LevelTypes.PointConnect || PointKind == LevelTypes.OneSiteElevation)
            {
                owner.Label.text = name + StringDecoder.dfx("FuW3suefpQ==");
            }
            else
            {
                Preferences.levelPointPrefix = UpdatePointIndex(name);
            }
            if (owner.NextRow != null)
            {
                owner.NextRow.Label.text = owner.Label.text;
                owner.NextRow.Point.id = name;
            }
        }

        /// <summary>
        /// GoBack and CloseAndReturn do the same thing: both hand control to the owner's
        /// RebuildSightRows without saving any field values first.
        /// </summary>
        public void GoBack()
        {
            owner.RebuildSightRows();
        }

        public void CloseAndReturn()
        {
            owner.RebuildSightRows();
        }

        /// <summary>
        /// Every Point read or write in this class resolves here, so swapping the owner's point
        /// redirects all later loads and saves.
        /// </summary>
        Algorithm.LevelPoint Point => owner.Point;

        /// <summary>
        /// RemoveExtraRows and ClearExtraRows destroy the same children as SaveAndReset, but
        /// without saving first, so any unsaved edits in those rows are lost.
        /// </summary>
        public void RemoveExtraRows()
        {
            Transform canvas = dotInput.transform.parent.parent;
            for (int i = 1; i < canvas.childCount; i++)
            {
                Object.Destroy(canvas.GetChild(i).gameObject);
            }
        }

        public void ClearExtraRows()
        {
            Transform canvas = dotInput.transform.parent.parent;
            for (int i = 1; i < canvas.childCount; i++)
            {
                Object.Destroy(canvas.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Matches SaveAndReset step for step: save through SaveSightValues, then destroy every
        /// container child after the first.
        /// </summary>
        public void SaveAndRemoveRows()
        {
            SaveSightValues();

            Transform canvas = dotInput.transform.parent.parent;
            for (int i = 1; i < canvas.childCount; i++)
            {
                Object.Destroy(canvas.GetChild(i).gameObject);
            }
        }
    }
}
