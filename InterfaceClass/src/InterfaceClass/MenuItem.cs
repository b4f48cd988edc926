/*
 * Represents one selectable row in a Unity list of level-survey items, built from a prefab object
 * that holds a Toggle, a Text label and an action Button. Turning the toggle on clears the shared
 * current StationPanel and builds a new one under the shared ContentRoot, sized by RowCount. It
 * then shows or hides the action button and writes a timestamped XML backup of calculator output
 * and score labels. Statics such as ContentRoot, LevelCalculator, Progress and the two score
 * labels are shared by every row and must be assigned before a row is constructed or selected. The
 * action button opens a confirmation dialog that removes the selected station when confirmed.
 */
using Algorithm;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// MenuType decides what backs the row: a LevelSegment for types 1, 2, 4, 5, 6 and 8, or a
    /// LevelStation for types 3 and 7. That choice sets the label text and RowCount.
    /// </summary>
    public class MenuItem
    {
        /// <summary>
        /// Only values 1 through 8 are handled; any other value leaves RowCount, Station, ItemInfo
        /// and the label text untouched.
        /// </summary>
        public int MenuType;
        /// <summary>
        /// Row count handed to the StationPanel; it is 0 until ApplyRowCount runs, and it is
        /// recomputed before each rebuild.
        /// </summary>
        public int RowCount;
        public LevelStation Station;
        public LevelSegment ItemInfo;
        public Toggle Toggle;
        public Text Label;
        public Button ActionButton;
        public MenuItem ParentItem;
        /// <summary>
        /// Shared parent for every panel; it is null after ResetStatics or ClearCurrent and must be
        /// set through SetContentRoot or AssignContentRoot before any row is selected.
        /// </summary>
        public static Transform ContentRoot;
        /// <summary>
        /// Panel built by the most recent selection; its children are cleared before the next panel
        /// is built, and a null value skips that clearing.
        /// </summary>
        public static StationPanel CurrentPage;
        public static int PageIndex;
        public static LevelCalculationInDegree LevelCalculator;
        public static NumberedLabel BestScore;
        public static NumberedLabel LastScore;
        public static IAutoSaveHandler Progress;
        /// <summary>
        /// Writes the same backup file as SaveBackup, with the same pruning, naming and content.
        /// </summary>
        public void SaveBackupXml()
        {
            // Returns without touching disk when backups are turned off in Preferences.
            if (!Preferences.isDataBackup) return;
            string directory = Application.persistentDataPath + StringDecoder.dga("/") + GameManagerHelper.TypeNumber;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // GetFiles counts every file in the per-type folder, not only earlier backups, so
            // other files there also count toward the limit and can be deleted.
            FileInfo[] files = new DirectoryInfo(directory).GetFiles();
            int num = files.Length;
            if (num >= Preferences.Precision)
            {
                FileInfo[] array = files.OrderBy(s => s.LastWriteTime).ToArray();
                foreach (FileInfo fileInfo in array)
                {
                    if (num < Preferences.Precision)
                    {
                        break;
                    }
                    fileInfo.Delete();
                    num--;
                }
            }
            XmlDocument xmlDocument = new XmlDocument();
            // ToFileTime yields 100-nanosecond ticks, so each save gets its own name unless two
            // saves fall on the same tick, in which case Save overwrites the earlier file.
            string fileTime = DateTime.Now.ToFileTime().ToString();
            string path = directory + StringDecoder.dga("01Y=") + GameManagerHelper.TypeNumber + StringDecoder.dga("0g==") + fileTime + StringDecoder.dga("Lnht");
            XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.dga("r2F2ZUZpbGU="));
            xmlElement.SetAttribute(StringDecoder.dga("Ww=="), StringDecoder.dga("qg==") + GameManagerHelper.TypeNumber);
            // GameObject.Find only returns an active object, so this line throws unless an active
            // object of that name with a Text component is in the scene.
            xmlElement.SetAttribute(StringDecoder.dga("cW1fdHNlVHluZQ=="), GameObject.Find(StringDecoder.dga("1raT1pOKwpk=")).GetComponent<Text>().text);
            xmlElement.SetAttribute(StringDecoder.dga("uGF0ZQ=="), fileTime);
            xmlElement.SetAttribute(StringDecoder.dga("c2ldcHVwbg=="), StringDecoder.dga("SaHEtg=="));
            xmlDocument.AppendChild(xmlElement);
            XmlElement xmlElement2 = xmlDocument.CreateElement(StringDecoder.dga("q3Rlcg=="));
            xmlElement2.SetAttribute(StringDecoder.dga("XQ=="), LevelCalculator.outputStrs());
            if (GameManagerHelper.TypeNumber == StringDecoder.dga("yjQ=") || GameManagerHelper.TypeNumber == StringDecoder.dga("yjY="))
            {
                // Reads the last entry of StationPanel.screenStack, so for these two type numbers
                // the stack must hold at least one panel whose ItemInfo is set.
                xmlElement2.SetAttribute(StringDecoder.dga("uW5kUHQ="), StationPanel.screenStack[StationPanel.screenStack.Count - 1].ItemInfo.Name);
            }
            xmlElement.AppendChild(xmlElement2);
            XmlElement xmlElement3 = xmlDocument.CreateElement(StringDecoder.dga("oXVtYg=="));
            xmlElement3.SetAttribute(StringDecoder.dga("qA=="), BestScore.Prefix);
            xmlElement.AppendChild(xmlElement3);
            XmlElement xmlElement4 = xmlDocument.CreateElement(StringDecoder.dga("ska="));
            xmlElement4.SetAttribute(StringDecoder.dga("oA=="), BestScore.Suffix);
            xmlElement.AppendChild(xmlElement4);
            XmlElement xmlElement5 = xmlDocument.CreateElement(StringDecoder.dga("sbE="));
            xmlElement5.SetAttribute(StringDecoder.dga("rA=="), LastScore.Prefix);
            xmlElement.AppendChild(xmlElement5);
            XmlElement xmlElement6 = xmlDocument.CreateElement(StringDecoder.dga("uIbR19KH"));
            xmlElement6.SetAttribute(StringDecoder.dga("og=="), LastScore.Suffix);
            xmlElement.AppendChild(xmlElement6);
            // Pruning has already happened by this point, so an exception while building the
            // document removes old files without writing a new one.
            xmlDocument.Save(path);
        }
        public static bool IsDigitalMode
        {
            get
            {
                return LevelStation.IsDigital;
            }
        }
        public static void SetCurrentPage(StationPanel page)
        {
            CurrentPage = page;
        }
        /// <summary>
        /// Neither this method nor RebuildPage clears the previous panel; OnValueChanged does that
        /// before it rebuilds.
        /// </summary>
        public void ReloadPage()
        {
            // Runs first so that any change to LevelStation.IsDigital or DigitalRepeatTimes since
            // construction is reflected in the new panel's size.
            ApplyRowCount();
            SetPage(new StationPanel(RowCount, this, ContentRoot));
            Progress.setHierarchy();
            KeyboardManager.keyboardManager.createSelectedTransforms();
        }
        public static VerticalLayoutGroup ContentLayout
        {
            get
            {
                return ContentRoot.GetComponent<VerticalLayoutGroup>();
            }
        }
        /// <summary>
        /// Destroys the whole row object, including Label and ActionButton; Unity carries out the
        /// destroy at the end of the current frame.
        /// </summary>
        public void RemoveToggle()
        {
            UnityEngine.Object.Destroy(Toggle.gameObject);
        }
        /// <summary>
        /// After this, the next selection skips clearing, and ContentRoot must be reassigned before
        /// any panel is rebuilt.
        /// </summary>
        public static void ResetStatics()
        {
            ContentRoot = null;
            CurrentPage = null;
        }
        public static bool GetIsDigitalMode()
        {
            return LevelStation.IsDigital;
        }
        /// <summary>
        /// Station rows take their text and line spacing from LevelCalculator; segment rows use the
        /// segment name plus a suffix, with type 8 using its own suffix. Rows without a Station
        /// need ItemInfo to be set.
        /// </summary>
        public void UpdateLabel()
        {
            if (Station != null)
            {
                Label.text = LevelCalculator.getStationStr(Station.Number, out var num);
                Label.lineSpacing = num;
            }
            else if (MenuType == 8)
            {
                Label.text = ItemInfo.Name + StringDecoder.dfz("");
            }
            else
            {
                Label.text = ItemInfo.Name + StringDecoder.dfz("OuW3suefpQ==");
            }
        }
        /// <summary>
        /// Decides whether ActionButton appears when this row is selected; the constructor argument
        /// replaces this default.
        /// </summary>
        public bool IsButtonEnabled = true;
        /// <summary>
        /// The object must carry a Toggle and have a parent with a ToggleGroup, so only one row is
        /// on at a time, plus two named children with Text and Button components. Types 3 and 7
        /// need a non-null station; the other handled types need a non-null segment.
        /// </summary>
        public MenuItem(int menuType, GameObject obj, LevelStation station = null, LevelSegment segment = null, bool isButtonEnabled = true)
        {
            MenuType = menuType;
            Toggle = obj.GetComponent<Toggle>();
            Toggle.group = Toggle.transform.parent.GetComponent<ToggleGroup>();
            Label = obj.transform.Find(StringDecoder.dfy("0rSK9JGw")).GetComponent<Text>();
            IsButtonEnabled = isButtonEnabled;
            ActionButton = obj.transform.Find(StringDecoder.dfy("2KaY5rC6t56Z")).GetComponent<Button>();
            ActionButton.onClick.AddListener(OnActionButtonClick);
            // Can run before the switch because MenuType is already assigned above.
            ApplyRowCount();
            switch (menuType)
            {
                case 1:
                case 2:
                case 4:
                case 5:
                case 6:
                    ItemInfo = segment;
                    Label.text = ItemInfo.Name + StringDecoder.dfy("0+W3suefpQ==");
                    break;
                case 8:
                    ItemInfo = segment;
                    Label.text = ItemInfo.Name + StringDecoder.dfy("");
                    break;
                case 3:
                case 7:
                    Station = station;
                    Label.text = LevelCalculator.getStationStr(station.Number, out var num);
                    Label.lineSpacing = num;
                    break;
            }
            // Only OnValueChanged is registered on the toggle, so every selection change in the UI
            // goes through it.
            Toggle.onValueChanged.AddListener(OnValueChanged);
        }
        public static VerticalLayoutGroup GetContentLayout()
        {
            return ContentRoot.GetComponent<VerticalLayoutGroup>();
        }
        /// <summary>
        /// Returns the reading unit of the calculator that matches LevelStation.Mode; mode 5, mode
        /// 41 and any unlisted mode fall back to CalculationConfig.
        /// </summary>
        public static int CurrentReadingUnit
        {
            get
            {
                switch (LevelStation.Mode)
                {
                    case 1:
                        return GeneralCalcuCompute.ReadingUnit;
                    case 2:
                        return LevelSurvey2.ReadingUnit;
                    case 3:
                        return LevelSurveyCalculator.ReadingUnit;
                    case 31:
                        return LevelSurvey.ReadingUnit;
                    case 4:
                        return LevelTraverse.ReadingUnit;
                    case 5:
                        return CalculationConfig.ReadingUnit;
                    default:
                        return CalculationConfig.ReadingUnit;
                }
            }
        }
        /// <summary>
        /// Uses the same rules as ApplyRowCount. For example, station rows in digital mode with
        /// DigitalRepeatTimes 3 get 10 + 3 × 2 = 16 rows, and non-digital station rows are fixed at
        /// 14.
        /// </summary>
        public void RefreshRowCount()
        {
            switch (MenuType)
            {
                case 1:
                case 4:
                case 5:
                case 6:
                    RowCount = 2;
                    break;
                case 2:
                case 8:
                    RowCount = 1;
                    break;
                case 3:
                case 7:
                    if (LevelStation.IsDigital)
                    {
                        RowCount = 10 + LevelStation.DigitalRepeatTimes * 2;
                    }
                    else
                    {
                        RowCount = 14;
                    }
                    break;
            }
        }
        /// <summary>
        /// Builds a confirmation title that names this station and, in modes 31 and 41, also its
        /// paired station.
        /// </summary>
        private void OnActionButtonClick()
        {
            ConfirmDialog dialog = new ConfirmDialog(true);
            if (LevelStation.Mode == 31 || LevelStation.Mode == 41)
            {
                // An even station number pairs with the getStations() entry at index Number - 2,
                // and an odd one with index Number. For example, station 4 reads index 2 and
                // station 3 reads index 3.
                if (AngleMath.IsEven(Station.Number))
                {
                    dialog.Settitle(StringDecoder.dgb("Wg==") + LevelCalculator.getStations()[Station.Number - 2] + StringDecoder.dgb("/JKM") + Station + StringDecoder.dgb("/JCX77yf"));
                }
                else
                {
                    dialog.Settitle(StringDecoder.dgb("Wg==") + Station + StringDecoder.dgb("/JKM") + LevelCalculator.getStations()[Station.Number] + StringDecoder.dgb("/JCX77yf"));
                }
            }
            else
            {
                dialog.Settitle(StringDecoder.dgb("Wg==") + Station + StringDecoder.dgb("/JCX77yf"));
            }
            dialog.show();
            // The confirm listener is attached after show; confirming calls RemoveSelectedStation
            // on the ILevelSettingsHost found on a named scene object, which must be active.
            ILevelSettingsHost component = GameObject.Find(StringDecoder.dgb("8ZCP6ZSkfvqNjvKU")).GetComponent<ILevelSettingsHost>();
            dialog.addConfirmListener(component.RemoveSelectedStation);
        }
        public static void SetContentRoot(Transform root)
        {
            ContentRoot = root;
        }
        /// <summary>
        /// Uses the same mode-to-calculator mapping as CurrentReadingUnit.
        /// </summary>
        public static int GetReadingUnit()
        {
            switch (LevelStation.Mode)
            {
                case 1:
                    return GeneralCalcuCompute.ReadingUnit;
                case 2:
                    return LevelSurvey2.ReadingUnit;
                case 3:
                    return LevelSurveyCalculator.ReadingUnit;
                case 31:
                    return LevelSurvey.ReadingUnit;
                case 4:
                    return LevelTraverse.ReadingUnit;
                case 5:
                    return CalculationConfig.ReadingUnit;
                default:
                    return CalculationConfig.ReadingUnit;
            }
        }
        /// <summary>
        /// Types 2 and 8 get one row, and types 1, 4, 5 and 6 get two. Station types 3 and 7 depend
        /// on digital mode, and unhandled types keep the previous RowCount.
        /// </summary>
        public void ApplyRowCount()
        {
            switch (MenuType)
            {
                case 1:
                case 4:
                case 5:
                case 6:
                    RowCount = 2;
                    break;
                case 2:
                case 8:
                    RowCount = 1;
                    break;
                case 3:
                case 7:
                    if (LevelStation.IsDigital)
                    {
                        RowCount = 10 + LevelStation.DigitalRepeatTimes * 2;
                    }
                    else
                    {
                        RowCount = 14;
                    }
                    break;
            }
        }
        public static void ClearCurrent()
        {
            ContentRoot = null;
            CurrentPage = null;
        }
        public static int GetDigitalRepeatCount()
        {
            return LevelStation.DigitalRepeatTimes;
        }
        public static void AssignContentRoot(Transform root)
        {
            ContentRoot = root;
        }
        /// <summary>
        /// Performs the same selection steps as OnValueChanged, which is the method wired to the
        /// toggle.
        /// </summary>
        public void HandleSelection(bool isOn)
        {
            if (isOn)
            {
                if (CurrentPage != null)
                {
                    CurrentPage.ClearChildren();
                }
                RebuildPage();
                if (IsButtonEnabled)
                {
                    ActionButton.gameObject.SetActive(true);
                }
                else
                {
                    ActionButton.gameObject.SetActive(false);
                }
                SaveBackup();
            }
            else
            {
                ActionButton.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Writes one XML file per call into a folder named by GameManagerHelper.TypeNumber under
        /// persistentDataPath. When Precision is at least 1, the folder is kept at no more than
        /// Precision files.
        /// </summary>
        public void SaveBackup()
        {
            if (!Preferences.isDataBackup) return;
            string directory = Application.persistentDataPath + StringDecoder.dga("/") + GameManagerHelper.TypeNumber;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            FileInfo[] files = new DirectoryInfo(directory).GetFiles();
            int num = files.Length;
            // Deletes files until fewer than Precision remain, so the new file brings the count to
            // at most Precision. For example, Precision 5 with 7 files deletes the 3 oldest,
            // leaves 4, then saves a fifth. A Precision of 0 or less deletes every existing file.
            if (num >= Preferences.Precision)
            {
                // Ordering by LastWriteTime puts the oldest files first, so they are the ones
                // deleted.
                FileInfo[] array = files.OrderBy(s => s.LastWriteTime).ToArray();
                foreach (FileInfo fileInfo in array)
                {
                    if (num < Preferences.Precision)
                    {
                        break;
                    }
                    fileInfo.Delete();
                    num--;
                }
            }
            XmlDocument xmlDocument = new XmlDocument();
            string fileTime = DateTime.Now.ToFileTime().ToString();
            string path = directory + StringDecoder.dga("01Y=") + GameManagerHelper.TypeNumber + StringDecoder.dga("0g==") + fileTime + StringDecoder.dga("Lnht");
            // The root element holds the type number, a label read from the scene, the timestamp
            // and a fixed value. Its children hold the calculator output and the prefix and suffix
            // of the best and last score labels.
            XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.dga("r2F2ZUZpbGU="));
            xmlElement.SetAttribute(StringDecoder.dga("Ww=="), StringDecoder.dga("qg==") + GameManagerHelper.TypeNumber);
            xmlElement.SetAttribute(StringDecoder.dga("cW1fdHNlVHluZQ=="), GameObject.Find(StringDecoder.dga("1raT1pOKwpk=")).GetComponent<Text>().text);
            xmlElement.SetAttribute(StringDecoder.dga("uGF0ZQ=="), fileTime);
            xmlElement.SetAttribute(StringDecoder.dga("c2ldcHVwbg=="), StringDecoder.dga("SaHEtg=="));
            xmlDocument.AppendChild(xmlElement);
            XmlElement xmlElement2 = xmlDocument.CreateElement(StringDecoder.dga("q3Rlcg=="));
            // The whole result of LevelCalculator.outputStrs is stored as one attribute value.
            xmlElement2.SetAttribute(StringDecoder.dga("XQ=="), LevelCalculator.outputStrs());
            if (GameManagerHelper.TypeNumber == StringDecoder.dga("yjQ=") || GameManagerHelper.TypeNumber == StringDecoder.dga("yjY="))
            {
                xmlElement2.SetAttribute(StringDecoder.dga("uW5kUHQ="), StationPanel.screenStack[StationPanel.screenStack.Count - 1].ItemInfo.Name);
            }
            xmlElement.AppendChild(xmlElement2);
            XmlElement xmlElement3 = xmlDocument.CreateElement(StringDecoder.dga("oXVtYg=="));
            xmlElement3.SetAttribute(StringDecoder.dga("qA=="), BestScore.Prefix);
            xmlElement.AppendChild(xmlElement3);
            XmlElement xmlElement4 = xmlDocument.CreateElement(StringDecoder.dga("ska="));
            xmlElement4.SetAttribute(StringDecoder.dga("oA=="), BestScore.Suffix);
            xmlElement.AppendChild(xmlElement4);
            XmlElement xmlElement5 = xmlDocument.CreateElement(StringDecoder.dga("sbE="));
            xmlElement5.SetAttribute(StringDecoder.dga("rA=="), LastScore.Prefix);
            xmlElement.AppendChild(xmlElement5);
            XmlElement xmlElement6 = xmlDocument.CreateElement(StringDecoder.dga("uIbR19KH"));
            xmlElement6.SetAttribute(StringDecoder.dga("og=="), LastScore.Suffix);
            xmlElement.AppendChild(xmlElement6);
            // XmlDocument.Save creates the file or overwrites one that has the same name.
            xmlDocument.Save(path);
        }
        public static void SetPage(StationPanel page)
        {
            CurrentPage = page;
        }
        public static int DigitalRepeatCount
        {
            get
            {
                return LevelStation.DigitalRepeatTimes;
            }
        }
        /// <summary>
        /// Fires for both on and off. When the ToggleGroup switches rows, the old row turns off and
        /// hides its button, and the new row turns on and rebuilds.
        /// </summary>
        public void OnValueChanged(bool isOn)
        {
            if (isOn)
            {
                // Clearing first means only the newly built panel's children remain under
                // ContentRoot.
                if (CurrentPage != null)
                {
                    CurrentPage.ClearChildren();
                }
                RebuildPage();
                if (IsButtonEnabled)
                {
                    ActionButton.gameObject.SetActive(true);
                }
                else
                {
                    ActionButton.gameObject.SetActive(false);
                }
                // A backup is written on every selection, after the new page has been built.
                SaveBackup();
            }
            else
            {
                ActionButton.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Creates a fresh StationPanel under ContentRoot and stores it as CurrentPage. Only after
        /// that does it call Progress.setHierarchy and the keyboard manager's
        /// createSelectedTransforms.
        /// </summary>
        public void RebuildPage()
        {
            ApplyRowCount();
            SetPage(new StationPanel(RowCount, this, ContentRoot));
            Progress.setHierarchy();
            KeyboardManager.keyboardManager.createSelectedTransforms();
        }
        /// <summary>
        /// Applies the same text rules as UpdateLabel, so the row shows the current station text or
        /// segment name.
        /// </summary>
        public void RefreshLabel()
        {
            if (Station != null)
            {
                Label.text = LevelCalculator.getStationStr(Station.Number, out var num);
                Label.lineSpacing = num;
            }
            else if (MenuType == 8)
            {
                Label.text = ItemInfo.Name + StringDecoder.dfz("");
            }
            else
            {
                Label.text = ItemInfo.Name + StringDecoder.dfz("OuW3suefpQ==");
            }
        }
        /// <summary>
        /// Destroys only the row object; this MenuItem and the static CurrentPage are left as they
        /// are.
        /// </summary>
        public void DeleteItem()
        {
            UnityEngine.Object.Destroy(Toggle.gameObject);
        }
    }
}
