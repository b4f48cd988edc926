/*
 * Builds one page of a Unity UI form from a MenuItem and binds each row's edits back to that
 * item's LevelSegment or LevelStation. The constructor finds the shared name input, clears its old
 * listeners and sizes the row array, then CreateItems picks a layout by MenuType. Row objects are
 * created under a scene object found by name, and their change callbacks write parsed values into
 * the data and schedule a progress refresh. State is shared across pages through
 * MenuItem.PageIndex, which each new panel increments, and through the static dotHeaderName,
 * itemCounter and screenStack. For MenuType 3 and 7, setHierarchy can reorder the reading rows
 * after construction.
 */
using System.Collections.Generic;
using Algorithm;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace InterfaceClass
{
    public class StationPanel
    {
        /// <summary>
        /// Name input shared by every page; it sits under the transform passed to the constructor,
        /// and each page replaces its end-edit listener.
        /// </summary>
        public InputField dotInput;

        /// <summary>
        /// Rows of this page in creation order. For MenuType 3 and 7 the length must be exactly 10
        /// plus the extra reading rows, because the check row is later looked up as items[Length -
        /// 3].
        /// </summary>
        public ItemView[] items;

        /// <summary>
        /// Set once the user edits the station name on a station whose RecordType is not 3 or 4.
        /// While true, HandleModeChanged no longer replaces the name. Nothing in this class clears
        /// it again.
        /// </summary>
        bool isSwitchingPageBlock = false;

        /// <summary>
        /// Menu entry this page edits; CurrentSettings, ConfigData and ScreenType all read through
        /// it.
        /// </summary>
        public MenuItem screenData;

        /// <summary>
        /// Prefix for row object names, rebuilt from MenuItem.PageIndex by each new panel, so it
        /// always reflects the most recently built page.
        /// </summary>
        static string dotHeaderName = null;

        /// <summary>
        /// Stack of menu entries shared by all panels; HandleEndPointInput renames its top entry
        /// for RecordType 4 stations.
        /// </summary>
        public static List<MenuItem> screenStack;

        /// <summary>
        /// Running suffix for row object names; only the MenuType 3 and 7 layouts reset it to zero,
        /// so other layouts keep counting from the previous page.
        /// </summary>
        static int itemCounter = 0;

        /// <summary>
        /// blockSource must have the ItemInfo or Station that its MenuType layout reads; itemsCount
        /// must cover every index that layout fills.
        /// </summary>
        public StationPanel(int itemsCount, MenuItem blockSource, Transform fatherTransform)
        {
            screenData = blockSource;
            dotInput = fatherTransform.Find(StringDecoder.dgd("IG90SW5wdXQ=")).GetComponentInChildren<InputField>();
            // Drops listeners left by the previous page, so edits on this page do not also write
            // into the earlier page's data.
            dotInput.onEndEdit.RemoveAllListeners();
            items = new ItemView[itemsCount];

            CreateItems(blockSource);
        }

        public LevelSegment CurrentSettings
        {
            get { return screenData.ItemInfo; }
        }

        public LevelStation ConfigData
        {
            get { return screenData.Station; }
        }

        public int ScreenType
        {
            get { return screenData.MenuType; }
        }

        /// <summary>
        /// Number of repeated readings per station in digital mode; it sizes both repeated-row
        /// loops and the loop that matches repeated captions.
        /// </summary>
        public static int RepeatCount
        {
            get { return LevelStation.DigitalRepeatTimes; }
        }

        /// <summary>
        /// Clears and then drops the shared stack; a later HandleEndPointInput on a RecordType 4
        /// station needs it set again first.
        /// </summary>
        public static void ClearScreenStack()
        {
            if (screenStack != null)
            {
                screenStack.Clear();
                screenStack = null;
            }
        }

        /// <summary>
        /// Re-applies the current unit preference to every row, for use after
        /// Preferences.isShowUnit changes while the page is open.
        /// </summary>
        public void ApplyUnitVisibility()
        {
            foreach (ItemView item in items)
                item.CheckShowUnit(Preferences.isShowUnit);
        }

        public void ClearChildren()
        {
            Transform parentTransform = GameObject.Find(StringDecoder.dgl("")).transform;
            // Starts at index 1, so the first child is kept. Unity defers Destroy to the end of
            // the frame, so childCount does not shrink during the loop and every later child is
            // reached.
            for (int i = 1; i < parentTransform.childCount; i++)
            {
                GameObject.Destroy(parentTransform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Reorders the four rows items[3] to items[6] into sibling slots 4 to 7 according to the
        /// observation-order preference and, for orders 2 and 3, the parity of the station number.
        /// </summary>
        public void setHierarchy()
        {
            // Only these layouts create items[3] to items[6]; other screen types keep creation
            // order.
            if (ScreenType == 3 || ScreenType == 7)
            {
                switch (Preferences.observeOrder)
                {
                    // The moves are made in ascending target index inside slots 4 to 7, so each
                    // move leaves the rows already placed before it untouched. Order 0 restores
                    // creation order 3, 4, 5, 6; order 1 gives 3, 5, 6, 4.
                    case 0:

                        items[3].dotObj.transform.SetSiblingIndex(4);
                        items[4].dotObj.transform.SetSiblingIndex(5);
                        items[5].dotObj.transform.SetSiblingIndex(6);
                        items[6].dotObj.transform.SetSiblingIndex(7);
                        break;
                    case 1:

                        items[3].dotObj.transform.SetSiblingIndex(4);
                        items[5].dotObj.transform.SetSiblingIndex(5);
                        items[6].dotObj.transform.SetSiblingIndex(6);
                        items[4].dotObj.transform.SetSiblingIndex(7);
                        break;
                    // Order 2 with an even station number gives rows 5, 3, 4, 6, and with an odd
                    // number 3, 5, 6, 4. For example, station number 4 puts items[5] first.
                    case 2:

                        if (AngleMath.IsEven(ConfigData.Number))
                        {
                            items[5].dotObj.transform.SetSiblingIndex(4);
                            items[3].dotObj.transform.SetSiblingIndex(5);
                            items[4].dotObj.transform.SetSiblingIndex(6);
                            items[6].dotObj.transform.SetSiblingIndex(7);
                        }
                        else
                        {
                            items[3].dotObj.transform.SetSiblingIndex(4);
                            items[5].dotObj.transform.SetSiblingIndex(5);
                            items[6].dotObj.transform.SetSiblingIndex(6);
                            items[4].dotObj.transform.SetSiblingIndex(7);
                        }
                        break;
                    // Mirror of order 2: odd station numbers get 5, 3, 4, 6 and even ones get 3,
                    // 5, 6, 4.
                    case 3:

                        if (!AngleMath.IsEven(ConfigData.Number))
                        {
                            items[5].dotObj.transform.SetSiblingIndex(4);
                            items[3].dotObj.transform.SetSiblingIndex(5);
                            items[4].dotObj.transform.SetSiblingIndex(6);
                            items[6].dotObj.transform.SetSiblingIndex(7);
                        }
                        else
                        {
                            items[3].dotObj.transform.SetSiblingIndex(4);
                            items[5].dotObj.transform.SetSiblingIndex(5);
                            items[6].dotObj.transform.SetSiblingIndex(6);
                            items[4].dotObj.transform.SetSiblingIndex(7);
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Runs once from the constructor. It advances the page index, derives the name prefix,
        /// then builds and wires the rows for blockSource.MenuType under the named parent object.
        /// Unlisted MenuType values create no rows and leave the layout settings untouched.
        /// </summary>
        void CreateItems(MenuItem blockSource)
        {
            // Incremented before the prefix is formatted, so the first page built gets index 1
            // when PageIndex starts at 0.
            MenuItem.PageIndex++;
            dotHeaderName = string.Format(StringDecoder.dge("ZyUzZCU="), MenuItem.PageIndex);

            Transform parentTransform = GameObject.Find(StringDecoder.dge("cGFyYW1V")).transform;

            // Every case sets the shared layout padding and spacing, because ContentLayout is
            // static and would otherwise keep the previous page's values.
            switch (blockSource.MenuType)
            {
                // Types 1 and 2 mirror name edits into the parent entry through StoreLinkedText.
                // Types 4 to 6 use StoreScreenText, which touches only this entry. Each of these
                // types shows a single value row in items[0].
                case 1:
                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(content => StoreLinkedText(blockSource, content));
                    items[0] = new ValueRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0RvdFlubmVyUmVmZXJlbmNlTGV2ZWxCb3hDb250YWluZXI=")));
                    CreateHeightRow(items[0] as ValueRow);
                    break;
                case 2:
                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(content => StoreLinkedText(blockSource, content));
                    items[0] = new ValueRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX091dFB1dEJveENvbnRhaW5lcg==")));
                    CreateHeightRow(items[0] as ValueRow);
                    break;

                case 4:

                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(StoreScreenText);
                    items[0] = new ValueRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0R0WW51bGxSZWZlcmVuY2VMZXZlbEJveENvbnRhaW5lcg==")));
                    CreateHeightRow(items[0] as ValueRow);
                    break;

                case 5:
                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(StoreScreenText);
                    items[0] = new ValueRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0R0WW51bGxPdXRwdXRQb3dlckJveENvbnRhaW5lcg==")));
                    CreateHeightRow(items[0] as ValueRow);
                    break;

                case 6:
                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(StoreScreenText);
                    items[0] = new ValueRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0R0WW51bGxEdE91dFB1dEJveENvbnRhaW5lcg==")));
                    CreateHeightRow(items[0] as ValueRow);
                    break;

                // Type 8 shows only the name input and creates no rows, so items stays all null
                // for this layout.
                case 8:
                    MenuItem.ContentLayout.padding.top = 30;
                    MenuItem.ContentLayout.spacing = 30;
                    dotInput.transform.parent.gameObject.SetActive(true);
                    dotInput.text = CurrentSettings.Name;
                    dotInput.onEndEdit.AddListener(StoreEndPointNumber);
                    break;

                // Station layout: title, name, mode dropdown and four reading rows in items[0] to
                // items[6], then extra reading rows, a check row and two footer rows.
                case 3:
                case 7:
                    MenuItem.ContentLayout.padding.top = 10;
                    MenuItem.ContentLayout.spacing = 10;
                    dotInput.transform.parent.gameObject.SetActive(false);
                    // Restarts the name suffix, so the station rows of this page are numbered from
                    // 1.
                    itemCounter = 0;
                    items[0] = new TitleRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0NhYmxlQW50ZW5uYUluZm9CYXNlQ29udGFpbmVy")));
                    CreateStationTitleRow(items[0] as TitleRow, blockSource.Station);
                    items[1] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX1R5cGVuYW1lQ29udGFpbmVy")));
                    CreateNameRow(items[1] as InputRow, blockSource.Station);
                    items[2] = new DropdownRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX1JlZmVyZW5jZVR5cGVCb3hDb250YWluZXI=")));
                    CreateDropdownBlock(items[2] as DropdownRow, blockSource.Station);
                    items[3] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX09ic2VydmVGcmVxQ29udGFpbmVy")));
                    CreateReadingRow(items[3] as InputRow, blockSource.Station, StringDecoder.dge("6KeA5rih6aCF55uu"));
                    items[4] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX1J1bm5pbmdUaW1lQ29udGFpbmVy")));
                    CreateReadingRow(items[4] as InputRow, blockSource.Station, StringDecoder.dge("6YaH5YyW6Kit5a6a5pmC6ZaT"));
                    items[5] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX091dHB1dExpbWl0Q29udGFpbmVy")));
                    CreateReadingRow(items[5] as InputRow, blockSource.Station, StringDecoder.dge("6LOH5paZ5raI6Zmk6Zec5qWB"));
                    items[6] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0luUG93ZXJJbmNyZWFzZUNvbnRhaW5lcg==")));
                    CreateReadingRow(items[6] as InputRow, blockSource.Station, StringDecoder.dge("6L6T5YWl5aKe77yI5b6p77yJ"));

                    // Counts the rows inserted after items[6]; it sets where the check and footer
                    // rows go, and items must hold 10 + additionalOption entries.
                    int additionalOption = 0;
                    if (MenuItem.IsDigitalMode)
                    {
                        additionalOption = RepeatCount * 2;
                        // First block fills items[7] to items[6 + R], and the second block fills
                        // items[7 + R] to items[6 + 2R]. With R = 3 these are 7 to 9 and 10 to 12,
                        // which puts the check row at 13 and the footers at 14 and 15, for a
                        // length of 16.
                        for (int i = 1; i <= RepeatCount; i++)
                        {
                            items[6 + i] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZlcw==")));
                            CreateReadingRow(items[6 + i] as InputRow, blockSource.Station, StringDecoder.dge("6YGg56uv5o6l5pS25aSp57eaIw==") + i);
                        }
                        for (int i = 1; i <= RepeatCount; i++)
                        {
                            items[6 + RepeatCount + i] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZlcw==")));
                            CreateReadingRow(items[6 + RepeatCount + i] as InputRow, blockSource.Station, StringDecoder.dge("5Lit5aSu5Y+w5o6l5pS25aSp57eaIw==") + i);
                        }

                    }
                    else
                    {
                        // Non-digital mode always adds four rows, items[7] to items[10], so the
                        // check row lands at 11 and the footers at 12 and 13, for a length of 14.
                        additionalOption = 4;
                        items[7] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZsb3Nz")));
                        CreateReadingRow(items[7] as InputRow, blockSource.Station, StringDecoder.dge("6YGg56uv5o6l5pS25aSp57ea6ZqU5pOz5bqmKOe1leWvueWAvCk="));
                        items[8] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZsb3Nz")));
                        CreateReadingRow(items[8] as InputRow, blockSource.Station, StringDecoder.dge("6YGg56uv5o6l5pS25aSp57ea6ZqU5pOz5bqmKOaXpeWFp+WAvCk="));
                        items[9] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZsb3Nz")));
                        CreateReadingRow(items[9] as InputRow, blockSource.Station, StringDecoder.dge("5Lit5aSu5L6b5o6l5pS25aSp57ea6ZqU5pOz5bqmKOe1leWvueWAvCk="));
                        items[10] = new InputRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0FudGVubmFSZWNlaXZsb3Nz")));
                        CreateReadingRow(items[10] as InputRow, blockSource.Station, StringDecoder.dge("5Lit5aSu5L6b5o6l5pS25aSp57ea6ZqU5pOz5bqmKOaXpeWFp+WAvCk="));
                    }

                    // The check row sits third from the end, which is where the reading rows'
                    // change listener looks it up. It is filled immediately so the check text
                    // shows as soon as the page is built.
                    items[7 + additionalOption] = new CheckRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX1Bvd2VyTGV2ZWxCb3hDb250YWluZXI=")));
                    items[7 + additionalOption].dotObj.name = string.Format(StringDecoder.dge("ZyUzZCU="), MenuItem.PageIndex, ++itemCounter);
                    ShowStationCheck(items[7 + additionalOption] as CheckRow, blockSource.Station);
                    items[8 + additionalOption] = new FooterRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX1RhYmxlTGluZUNvbnRhaW5lcg==")));
                    items[8 + additionalOption].dotObj.name = string.Format(StringDecoder.dge("ZyUzZCU="), MenuItem.PageIndex, ++itemCounter);
                    items[9 + additionalOption] = new FooterRow(SceneBuilder.CreateItemObject(parentTransform, StringDecoder.dge("amxfX0RpdmlkZXJMaW5lQ29udGFpbmVy")));
                    items[9 + additionalOption].dotObj.name = string.Format(StringDecoder.dge("ZyUzZCU="), MenuItem.PageIndex, ++itemCounter);
                    break;
            }
        }

        /// <summary>
        /// Writes the new name to this entry and to the parent's ItemInfo; source.ParentItem must
        /// be non-null.
        /// </summary>
        void StoreLinkedText(MenuItem source, string content)
        {
            CurrentSettings.Name = content;
            source.ParentItem.ItemInfo.Name = content;
            MenuItem.Progress.ScheduleRefresh();
        }

        /// <summary>
        /// Renames only this entry and then schedules a refresh.
        /// </summary>
        void StoreScreenText(string content)
        {
            CurrentSettings.Name = content;
            MenuItem.Progress.ScheduleRefresh();
        }

        /// <summary>
        /// Besides renaming the entry, passes the text to the level calculator as the new end-point
        /// number before the refresh.
        /// </summary>
        void StoreEndPointNumber(string content)
        {
            CurrentSettings.Name = content;
            MenuItem.LevelCalculator.modifyEndPtNumber(content);
            MenuItem.Progress.ScheduleRefresh();
        }

        /// <summary>
        /// Names the title row from the page index and counter, and builds its caption from a fixed
        /// prefix followed by station.ToString().
        /// </summary>
        void CreateStationTitleRow(TitleRow titleRow, LevelStation station)
        {
            titleRow.dotObj.name = string.Format(StringDecoder.dgg("Tm8lM2QlMmQlROGOqeewjw=="), MenuItem.PageIndex, ++itemCounter);
            titleRow.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgg("bm9fXzExMg=="));
            titleRow.dotCaption.text = StringDecoder.dgg("6bWL56uZ") + station.ToString();
        }

        /// <summary>
        /// Set-up for the single value row of types 1, 2, 4, 5 and 6: it shows the yes/no input,
        /// hides the icon and pre-fills the value from ItemInfo.Value.
        /// </summary>
        void CreateHeightRow(ValueRow blockObj)
        {
            blockObj.dotObj.name = dotHeaderName + StringDecoder.dgf("5g==") + (++itemCounter);
            blockObj.dotYesNoInput.text = StringDecoder.dgf("gw==");
            blockObj.dotYesNoInput.gameObject.SetActive(true);
            blockObj.dotIcon.gameObject.SetActive(false);
            blockObj.dotCaption.text = StringDecoder.dgf("");
            blockObj.dotUnit.text = StringDecoder.dgf("pg==");
            blockObj.dotValue = AngleMath.FormatRounded(screenData.ItemInfo.Value, 6, true);
            SurveyHelpers.ApplyInputMode(blockObj.dotValueBox, StringDecoder.dgf("bm9fXzE5"));
            // Each edit is parsed into this entry's Value and copied to the parent entry, if there
            // is one.
            blockObj.OnValueChanged(SendDotReferenceLevel);
        }

        /// <summary>
        /// Name row of a station page; it starts from station.Name, and edits go through
        /// HandleEndPointInput.
        /// </summary>
        void CreateNameRow(InputRow blockObj, LevelStation station)
        {
            blockObj.dotObj.name = dotHeaderName + StringDecoder.dgh("nA==") + (++itemCounter);
            blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgh(""));
            blockObj.dotCaption.text = StringDecoder.dgh("6YCa6KiK5Z6L5oWL");
            SurveyHelpers.ApplyInputMode(blockObj.dotValueBox, StringDecoder.dgh("bm9fXzEy"));
            // Turns off the custom keyboard here, because this row takes free text rather than a
            // number.
            blockObj.KeyboardInput.DisableForText();
            blockObj.dotValue = station.Name;
            blockObj.OnValueChanged(content => HandleEndPointInput(blockObj, station, content));
        }

        /// <summary>
        /// Stores the edited name, then picks the follow-up step by RecordType. Types 3 and 4 pass
        /// it to the calculator as an end-point number; other types feed it to the score parser
        /// matching the dropdown. Every path ends with a refresh.
        /// </summary>
        void HandleEndPointInput(InputRow blockObj, LevelStation station, string content)
        {
            // Reads the row's own value rather than the content argument.
            station.Name = blockObj.dotValue;
            // RecordType 3 and 4 stations have a single dropdown option and no mode switching, so
            // only the end-point number is updated.
            if (station.RecordType == 3)
            {
                MenuItem.LevelCalculator.modifyEndPtNumber(content);
            }
            else if (station.RecordType == 4)
            {
                MenuItem.LevelCalculator.modifyEndPtNumber(content);
                // Requires screenStack to be set and non-empty; the top entry's name follows the
                // station name.
                screenStack[screenStack.Count - 1].ItemInfo.Name = content;
            }
            else
            {
                // Dropdown index 0 feeds BestScore and index 1 feeds LastScore, matching the two
                // options built in CreateDropdownBlock.
                if (items[2].dotDropdownIndex == 0)
                {
                    MenuItem.BestScore.ParseLabel(station.Name);
                }
                else if (items[2].dotDropdownIndex == 1)
                {
                    MenuItem.LastScore.ParseLabel(station.Name);
                }
                // After a manual name edit, later mode switches stop generating a name, so the
                // user's text is not overwritten.
                isSwitchingPageBlock = true;
            }
            MenuItem.Progress.ScheduleRefresh();
        }

        /// <summary>
        /// Builds the mode dropdown. RecordType 3 or 4 gets one fixed option and no listener; any
        /// other station gets two options, with the selection taken from RecordType.
        /// </summary>
        void CreateDropdownBlock(DropdownRow blockObj, LevelStation station)
        {
            blockObj.dotObj.name = string.Format(StringDecoder.dgi("Tm8lM2QlMmQlRG9wcGxlckNvbnRhaW5lcg=="), MenuItem.PageIndex, ++itemCounter);
            blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgi("bm9fXzcy"));
            blockObj.dotCaption.text = StringDecoder.dgi("6YCa6YGT");

            // This early return leaves the dropdown without a change callback, so its index stays
            // 0.
            if (station.RecordType == 3 || station.RecordType == 4)
            {
                blockObj.dotDropdown.options.Add(new Dropdown.OptionData(StringDecoder.dgi("SklTTy4uLg==")));
                blockObj.dotDropdownIndex = 0;
                blockObj.dotValue = blockObj.dotDropdown.options[0].text;
                return;
            }

            blockObj.dotDropdown.options.Add(new Dropdown.OptionData(StringDecoder.dgi("5rOi5Lim5Z6L")));
            blockObj.dotDropdown.options.Add(new Dropdown.OptionData(StringDecoder.dgi("56i75oup5Z6L")));

            // Maps RecordType 1 to index 0 and 2 to index 1; other RecordType values would index
            // past the two options.
            blockObj.dotDropdownIndex = station.RecordType - 1;
            blockObj.dotValue = blockObj.dotDropdown.options[station.RecordType - 1].text;
            blockObj.OnValueSelected(index => HandleModeChanged(station, index));
        }

        /// <summary>
        /// Inverse of the mapping above: index 0 stores RecordType 1 and index 1 stores RecordType
        /// 2.
        /// </summary>
        void HandleModeChanged(LevelStation station, int index)
        {
            station.RecordType = index + 1;

            // Until the user has typed a name, switching mode replaces the name with the next
            // generated label from the matching score source and shows a toast.
            if (!isSwitchingPageBlock)
            {
                if (index == 0)
                {
                    items[1].dotValue = MenuItem.BestScore.Next();
                }
                else if (index == 1)
                {
                    items[1].dotValue = MenuItem.LastScore.Next();
                }
                station.Name = items[1].dotValue;

                new ToastMessage(StringDecoder.dgc("XuihmeWkseaWueeJjOaTjvWKn+iDveWPr+S7peWPg+iAg+OAgg=="), false);
                MenuItem.Progress.ScheduleRefresh();
            }
        }

        void SendDotReferenceLevel(string content)
        {
            if (KeyboardInputField.isEnabled)
            {
                // With the custom keyboard on, the text goes through NumberEntry's evaluator;
                // otherwise it is parsed as a plain double.
                NumberEntry.TryEvaluateText(content, out CurrentSettings.Value);
            }
            else
            {
                // On text that does not parse, TryParse writes 0 into Value.
                double.TryParse(content, out CurrentSettings.Value);
            }
            // Keeps the parent entry's Value equal to this entry's Value, the same way
            // StoreLinkedText does for names.
            if (screenData.ParentItem != null) screenData.ParentItem.ItemInfo.Value = CurrentSettings.Value;
        }

        /// <summary>
        /// Shared parser for reading rows, writing straight into the referenced station field. With
        /// plain parsing, text that does not parse sets the field to 0.
        /// </summary>
        static void ReadNumber(string content, ref double target)
        {
            if (KeyboardInputField.isEnabled)
            {
                NumberEntry.TryEvaluateText(content, out target);
            }
            else
            {
                double.TryParse(content, out target);
            }
        }

        /// <summary>
        /// Picks the array slot from the row caption instead of a captured index: the fourth
        /// character is read as a digit, and that digit minus one is the index. A caption whose
        /// fourth character is '2' writes target[1].
        /// </summary>
        static void StoreRepeatedReading(InputRow blockObj, double[] target, string content)
        {
            int repeatNumber = 1;
            int.TryParse(blockObj.dotCaption.text[3].ToString(), out repeatNumber);

            ReadNumber(content, ref target[repeatNumber - 1]);
        }

        /// <summary>
        /// Names a reading row, sets its caption and unit, and binds it to one station field by
        /// comparing the caption with fixed texts. Every row, matched or not, also gets a listener
        /// that refreshes the check row.
        /// </summary>
        void CreateReadingRow(InputRow blockObj, LevelStation station, string caption)
        {
            blockObj.dotObj.name = dotHeaderName + StringDecoder.dgj("Qg==") + (++itemCounter);
            blockObj.dotCaption.text = caption;
            SurveyHelpers.ApplyInputMode(blockObj.dotValueBox, StringDecoder.dgj("bm9fXzIw"));
            // Unit label follows MenuItem.CurrentReadingUnit: values 1 and 2 each have their own
            // text, and any other value uses a third.
            if (MenuItem.CurrentReadingUnit == 1)
            {
                blockObj.dotUnit.text = StringDecoder.dgj("Am0=");
            }
            else if (MenuItem.CurrentReadingUnit == 2)
            {
                blockObj.dotUnit.text = StringDecoder.dgj("DG0=");
            }
            else
            {
                blockObj.dotUnit.text = StringDecoder.dgj("Ag==");
            }

            blockObj.CheckShowUnit(Preferences.isShowUnit);

            // Repeated captions are a fixed text plus the repeat number 1 to R. A match binds the
            // row to BackDistances[i - 1] or ForeDistances[i - 1] through StoreRepeatedReading.
            for (int i = 1; i <= RepeatCount; i++)
            {
                if (caption == StringDecoder.dgj("ipCO6KeG6Led") + i)
                {
                    blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzcwMg=="));
                    blockObj.dotIcon.color = Color.black;
                    // A stored 0 leaves the box empty, so zero is shown as "not entered" rather
                    // than as a value.
                    if (station.BackDistances[i - 1] != 0)
                    {
                        blockObj.dotValue = AngleMath.FormatRounded(station.BackDistances[i - 1], 7, true);
                    }
                    blockObj.OnValueChanged(value => StoreRepeatedReading(blockObj, station.BackDistances, value));
                    // In calculate mode these rows are built and bound but hidden.
                    if (MenuItem.LevelCalculator.getIsCaluclateMode())
                    {
                        blockObj.dotObj.SetActive(false);
                    }
                }
                else if (caption == StringDecoder.dgj("iomN6KeG6Led") + i)
                {
                    blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzcwMg=="));
                    blockObj.dotIcon.color = Color.black;
                    if (station.ForeDistances[i - 1] != 0)
                    {
                        blockObj.dotValue = AngleMath.FormatRounded(station.ForeDistances[i - 1], 7, true);
                    }
                    blockObj.OnValueChanged(value => StoreRepeatedReading(blockObj, station.ForeDistances, value));
                    if (MenuItem.LevelCalculator.getIsCaluclateMode())
                    {
                        blockObj.dotObj.SetActive(false);
                    }
                }
            }

            // Each branch below binds one station reading field. The first four are hidden in
            // calculate mode; the black and red reading rows stay visible.
            if (caption == StringDecoder.dgj("6LOH5paZ5raI6LK75Y+W5Z6LIw=="))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU3Nw=="));
                blockObj.dotIcon.color = Color.black;
                if (station.FirstReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.FirstReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.FirstReading));
                if (MenuItem.LevelCalculator.getIsCaluclateMode())
                {
                    blockObj.dotObj.SetActive(false);
                }
            }
            else if (caption == StringDecoder.dgj("6LOH5paZ5raI6LK75Y+W5pWw"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU3Nw=="));
                blockObj.dotIcon.color = Color.black;
                if (station.SecondReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.SecondReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.SecondReading));
                if (MenuItem.LevelCalculator.getIsCaluclateMode())
                {
                    blockObj.dotObj.SetActive(false);
                }
            }
            else if (caption == StringDecoder.dgj("5Lit5aSu562G6aOH6YG56L64t/"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzc2OA=="));
                blockObj.dotIcon.color = Color.black;
                if (station.ThirdReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.ThirdReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.ThirdReading));
                if (MenuItem.LevelCalculator.getIsCaluclateMode())
                {
                    blockObj.dotObj.SetActive(false);
                }
            }
            else if (caption == StringDecoder.dgj("6LOH5paZ5raI6Zmk6Zec5qWB"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU4Ng=="));
                blockObj.dotIcon.color = Color.black;
                if (station.FourthReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.FourthReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.FourthReading));
                if (MenuItem.LevelCalculator.getIsCaluclateMode())
                {
                    blockObj.dotObj.SetActive(false);
                }
            }
            else if (caption == StringDecoder.dgj("6LOH5paZ5raI5rih6Zmk6Zec5qWB"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU4Ng=="));
                blockObj.dotIcon.color = Color.black;
                if (station.BackBlackReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.BackBlackReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.BackBlackReading));
            }
            else if (caption == StringDecoder.dgj("6LOH5paZ5raI6Zqo5Ye65q+U"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU3MQ=="));
                blockObj.dotIcon.color = Color.red;
                if (station.BackRedReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.BackRedReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.BackRedReading));
            }
            else if (caption == StringDecoder.dgj("6LOH5paZ5raI6aCG6LK75q+U"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU3MQ=="));
                blockObj.dotIcon.color = Color.black;
                if (station.ForeBlackReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.ForeBlackReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.ForeBlackReading));
            }
            else if (caption == StringDecoder.dgj("66Om5Z2i6ZqU5p2/5o260YeP"))
            {
                blockObj.dotIcon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dgj("bm9fXzU4Ng=="));
                blockObj.dotIcon.color = Color.red;
                if (station.ForeRedReading != 0)
                {
                    blockObj.dotValue = AngleMath.FormatRounded(station.ForeRedReading, 7, true);
                }
                blockObj.OnValueChanged(value => ReadNumber(value, ref station.ForeRedReading));
            }

            // Each edit re-runs the station check against the row third from the end, which is the
            // check row only while items has the exact length set in CreateItems.
            blockObj.OnValueChanged(value => ShowStationCheck(items[items.Length - 3] as CheckRow, station));
        }

        /// <summary>
        /// Hides the check row when checking is off. Otherwise it asks the calculator to check the
        /// station, which fills a ';'-separated text and the row's recognized values, then inserts
        /// a break after the first half of the parts.
        /// </summary>
        void ShowStationCheck(CheckRow checkRow, LevelStation station)
        {
            if (!MenuItem.LevelCalculator.getIsCheckAndAlert())
            {
                checkRow.dotObj.SetActive(false);
                return;
            }

            string contentBuffer = "";

            // Cleared first so values from an earlier check do not pile up with the new ones.
            checkRow.recognizedValueBlock.Clear();
            MenuItem.LevelCalculator.checkSingleStation(station, ref contentBuffer, ref checkRow.recognizedValueBlock);

            string[] resultRenderBuffer = contentBuffer.Split(';');
            // Rounds the part count up to half: 5 parts give 5/2 + 1 = 3; 4 parts give 4/2 + 1 =
            // 3, minus 1 = 2.
            int wrapCount = resultRenderBuffer.Length / 2 + 1;
            if (AngleMath.IsEven(resultRenderBuffer.Length)) wrapCount--;
            int wrapMaker = 0;
            for (int i = 0; i < wrapCount; i++)
            {
                // Adds each part's length plus one for its ';'. For "ab;cd;ef" with two parts, 3 +
                // 3 = 6 is the index where "ef" starts.
                wrapMaker += resultRenderBuffer[i].Length + 1;
            }
            // Inserts the break text at that index, so the second half of the parts starts on the
            // new line.
            checkRow.dotValue = contentBuffer.Insert(wrapMaker, StringDecoder.dgk("yw=="));
        }
    }
}
