/*
 * Runs one Unity scene in which a user edits a route of stations held by a GeneralCalcuCompute,
 * computes it, and views the results as a height table or a detailed seven-column table. Start
 * collects the UI references and wires the pop-up menu, then either loads a record file or builds
 * a fresh route. Calculation flows through CalculateAndShowResult, level.calculate and
 * SwitchScreen, and the main button's listener is swapped among AddStation, ShowDetailView and
 * ShowHeightView as the screen changes. Settings live in static fields on GeneralCalcuCompute and
 * LevelStation. BuildSettingsDialog fills its dialog from them through LoadSettings, and
 * ApplySettings writes them back and saves them as XML under Application.persistentDataPath. The
 * detail view, auto-save and copying are gated by IsLicenseValid.
 */
using Algorithm;
using CodeStage.AntiCheat.Storage;
using ImageAdapt;
using InterfaceClass;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Acts as the shared host for the scene: Start registers it as MenuItem.Progress, so station pages
/// can call back into methods here such as ScheduleRefresh, RefreshStations and OpenInputDialog.
/// </summary>
public class GameManager61 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    /// <summary>
    /// Rebuilt on each BuildSettingsDialog call. ApplySettings closes it after reading its items.
    /// </summary>
    private MessageDialog settingsDialog;

    /// <summary>
    /// Holds 13 entries in the order ReadSettingsFromDialog relies on: 0 title, 1 calculate mode, 2
    /// route type, 3 check-and-alert, 4 level type, 5 back rule K, 6 fore rule K, 7 digital repeat
    /// times, 8 reading unit, 9 1 cm rule, 10 landforms, 11 double-set level, 12 station-count
    /// adjustment.
    /// </summary>
    private SettingItem[] settingItems;

    /// <summary>
    /// Start fills this from PopFactory and wires entries 0 to 6 by position, so the prefab's item
    /// order must match those indices.
    /// </summary>
    private PopContainerItem[] popItems;

    private Text resultText;

    /// <summary>
    /// False while BuildSettingsDialog pushes the stored values into the dialog, so
    /// OnCalculateModeChanged shows its toast only for changes the user makes afterwards.
    /// </summary>
    private bool settingsReady;

    /// <summary>
    /// Captured from level.AllFreeStation() just before each calculation and consumed by
    /// ResetStationFlags when the screen returns to input.
    /// </summary>
    private bool isStationReset;

    private GeneralCalcuCompute level;

    /// <summary>
    /// Replaced with a new list on every calculation, filled by level.calculate through ref, and
    /// joined into resultText by ShowResultLines.
    /// </summary>
    private List<string> resultLines;

    /// <summary>
    /// Set once in Start and used to build every settings, auto-save and tagged-record path, so all
    /// files of this scene share it.
    /// </summary>
    private string levelId;

    private ScreenState screenState;

    /// <summary>
    /// Icons for the main button: index 0 with AddStation on the input screen, 1 with
    /// ShowDetailView under the height table, 2 with ShowHeightView under the detail table.
    /// </summary>
    private Sprite[] modeSprites;

    private string title;

    private string note;

    private ScrollRect scrollRect;

    private Scrollbar horizontalBar;

    private RectTransform inputContent, heightContent, detailContent;

    private Transform stationRoot;

    private Button sideButton, mainButton;

    private Image mainButtonIcon;

    /// <summary>
    /// Kept in display order: the start item first, then one item per level station, then the end
    /// item. Inserts and removals must preserve that order because indices 0 and Count-1 are
    /// treated as the fixed ends.
    /// </summary>
    private List<MenuItem> stationItems;

    public ScreenState ScreenState { get { return screenState; } set { screenState = value; } }

    public string Title { get { return title; } set { title = value; } }

    public string Note { get { return note; } set { note = value; } }

    /// <summary>
    /// Checks a file path built from levelId. Start uses this with the auto-save preference to
    /// decide whether a fresh route is created.
    /// </summary>
    public bool HasSaveFile
    {
        get
        {
            if (File.Exists(Application.persistentDataPath + StringDecoder.cdr("") + levelId + StringDecoder.cdr("")))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Counts the start and end items as well, so a new route built by CreateNewLevel gives 4.
    /// </summary>
    private int StationCount
    {
        get
        {
            return stationItems.Count;
        }
    }

    /// <summary>
    /// Reads the static MenuItem.CurrentPage, which can be null before any toggle has been switched
    /// on, so HideInputContent checks it before use.
    /// </summary>
    private StationPanel CurrentPage
    {
        get
        {
            return MenuItem.CurrentPage;
        }
    }

    /// <summary>
    /// Builds the model and the station bar from a record file written in the same child layout as
    /// SaveRecordFile and SaveRecordWithTag: child 0 holds the level string, 1 and 2 the BestScore
    /// parts, 3 and 4 the LastScore parts.
    /// </summary>
    public void LoadLevelFile(string fileName)
    {
        XmlDocument document = new XmlDocument();
        // With no resolver set, loading does not fetch external resources that the XML references.
        document.XmlResolver = null;
        string xmlPath = Application.persistentDataPath + StringDecoder.cel("") + fileName;
        // When Preferences.lastMessage contains the marker joined with
        // GameManagerHelper.TypeNumber, the file is read from a subdirectory named by that number
        // instead of the data root.
        if (Preferences.lastMessage.Contains(StringDecoder.cel("aQ==") + GameManagerHelper.TypeNumber))
            xmlPath = Application.persistentDataPath + StringDecoder.cel("") + GameManagerHelper.TypeNumber + StringDecoder.cel("EA==") + fileName;

        document.Load(xmlPath);
        XmlNodeList nodeList = document.SelectSingleNode(StringDecoder.cel("bGF2ZUZpbGU=")).ChildNodes;

        // The GeneralCalcuCompute constructor receives the serialized level string. The static
        // GeneralCalcuCompute.Type checked below is read only after this call.
        level = new GeneralCalcuCompute(nodeList[0].Attributes[StringDecoder.cel("")].Value);

        MenuItem.LevelCalculator = level;

        // Both labels are set before SaveSettings runs, because SaveSettings writes their prefix
        // and suffix as its last four children.
        MenuItem.BestScore = new NumberedLabel(nodeList[1].Attributes[StringDecoder.cel("")].Value, nodeList[2].Attributes[StringDecoder.cel("")].Value);
        MenuItem.LastScore = new NumberedLabel(nodeList[3].Attributes[StringDecoder.cel("")].Value, nodeList[4].Attributes[StringDecoder.cel("")].Value);
        // Persists the static settings as they stand right after the parse, so the settings file
        // matches the loaded route.
        SaveSettings();
        stationItems = new List<MenuItem>();
        MenuItem startItem = new MenuItem(GeneralCalcuCompute.Type == 1 ? 1 : 4, CreateStationItem(), null, level.Start, false);
        stationItems.Add(startItem);
        // Adds one item per level station. The first and last stations are made non-removable; for
        // example, with 3 stations the list becomes start, fixed, removable, fixed, end, which is
        // 5 items.
        for (int i = 0; i < level.StationCount; i++)
        {
            bool isRemovable = true;
            if (i == 0 || i == level.StationCount - 1)
                isRemovable = false;

            MenuItem stationItem = new MenuItem(3, CreateStationItem(), level.GeneralStations[i], null, isRemovable);
            stationItems.Add(stationItem);
        }

        // With type 1 the ends use menu types 1 and 2 and point at each other through ParentItem.
        // Any other type uses 4 and 5 and leaves them unlinked.
        if (GeneralCalcuCompute.Type == 1)
        {
            MenuItem endItem = new MenuItem(2, CreateStationItem(), null, level.End, false);
            stationItems.Add(endItem);
            startItem.ParentItem = endItem;
            endItem.ParentItem = startItem;
        }
        else
        {
            MenuItem endItem = new MenuItem(5, CreateStationItem(), null, level.End, false);
            stationItems.Add(endItem);
        }
        // Switching on the start toggle selects it as the current page, which shows its input
        // panel.
        startItem.Toggle.isOn = true;
        new ToastMessage(StringDecoder.cel("JE4uQ30u5paH5Lu25omT5byA5oiQ5Yqf77yB"), false);
    }

    /// <summary>
    /// Does nothing unless auto-save is enabled. Otherwise it writes the route and both labels to
    /// one file per levelId in a subdirectory it creates on demand, so each call overwrites the
    /// previous auto-save.
    /// </summary>
    public void SaveRecordFile()
    {
        if (!Preferences.isAutoSaveInOL)
        {
            return;
        }

        XmlDocument document = new XmlDocument();

        // ToFileTime gives a tick count, which is stored as the record's time attribute.
        string times = DateTime.Now.ToFileTime().ToString();
        string directory = Application.persistentDataPath + StringDecoder.cem("TUF1dG8=");
        string xmlPath = directory + StringDecoder.cem("TQ==") + levelId + StringDecoder.cem("");
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        XmlElement root = document.CreateElement(StringDecoder.cem("MWF2ZUZpbGU="));
        root.SetAttribute(StringDecoder.cem(""), levelId);
        root.SetAttribute(StringDecoder.cem(""), title);
        root.SetAttribute(StringDecoder.cem("MXByaXRlU3Ry"), note);
        root.SetAttribute(StringDecoder.cem("JmF0ZQ=="), times);
        root.SetAttribute(StringDecoder.cem(""), StringDecoder.cem(""));
        document.AppendChild(root);

        XmlElement element = document.CreateElement(StringDecoder.cem(""));
        // The element order that follows (level string, BestScore prefix and suffix, LastScore
        // prefix and suffix) is the order LoadLevelFile and LoadLevelFromXml read back by index.
        element.SetAttribute(StringDecoder.cem("NGFsdWU="), level.outputStrs());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cem(""));
        element.SetAttribute(StringDecoder.cem("NGFsdWU="), MenuItem.BestScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cem(""));
        element.SetAttribute(StringDecoder.cem("NGFsdWU="), MenuItem.BestScore.Suffix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cem(""));
        element.SetAttribute(StringDecoder.cem("NGFsdWU="), MenuItem.LastScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cem(""));
        element.SetAttribute(StringDecoder.cem("NGFsdWU="), MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        document.Save(xmlPath);
    }

    /// <summary>
    /// Runs only when the last calculation found all stations free. It sets RecordType to 1 on
    /// every level station except the last one, since the loop stops at StationCount - 1.
    /// </summary>
    private void ResetStationFlags()
    {
        if (isStationReset)
        {
            for (int i = 0; i < level.StationCount - 1; i++)
            {
                level.GeneralStations[i].RecordType = 1;
            }
        }
    }

    /// <summary>
    /// Writes the same record layout as SaveRecordFile, adds the caller's tag as an attribute, and
    /// ignores the auto-save preference. The file name includes the timestamp, so each call creates
    /// a new file rather than replacing the last one.
    /// </summary>
    public void SaveRecordWithTag(string tag)
    {
        XmlDocument document = new XmlDocument();

        string times = DateTime.Now.ToFileTime().ToString();

        string xmlPath = Application.persistentDataPath + StringDecoder.cek("") + levelId + StringDecoder.cek("") + times + StringDecoder.cek("");

        XmlElement root = document.CreateElement(StringDecoder.cek(""));
        root.SetAttribute(StringDecoder.cek(""), tag);
        root.SetAttribute(StringDecoder.cek(""), levelId);
        root.SetAttribute(StringDecoder.cek(""), title);
        root.SetAttribute(StringDecoder.cek(""), note);
        root.SetAttribute(StringDecoder.cek(""), times);
        root.SetAttribute(StringDecoder.cek(""), StringDecoder.cek(""));
        document.AppendChild(root);

        XmlElement element = document.CreateElement(StringDecoder.cek(""));
        element.SetAttribute(StringDecoder.cek(""), level.outputStrs());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cek(""));
        element.SetAttribute(StringDecoder.cek(""), MenuItem.BestScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cek(""));
        element.SetAttribute(StringDecoder.cek(""), MenuItem.BestScore.Suffix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cek(""));
        element.SetAttribute(StringDecoder.cek(""), MenuItem.LastScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cek(""));
        element.SetAttribute(StringDecoder.cek(""), MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        document.Save(xmlPath);
        new ToastMessage(StringDecoder.cek("cauv5pio5Yqf77yB"), false);
    }

    /// <summary>
    /// Instantiates a prefab under detailContent and fills its seven text children, found by name,
    /// with fixed strings from StringDecoder.
    /// </summary>
    public void ShowSecondHelpPanel()
    {
        GameObject helpItem = Instantiate((GameObject)Resources.Load(StringDecoder.cdu("")));
        helpItem.transform.SetParent(detailContent, false);
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWwx")).GetComponent<Text>().text = StringDecoder.cdu("");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWwy")).GetComponent<Text>().text = StringDecoder.cdu("");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWwz")).GetComponent<Text>().text = StringDecoder.cdu("cLed56a7Cmtt");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWw0")).GetComponent<Text>().text = StringDecoder.cdu("");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWw1")).GetComponent<Text>().text = StringDecoder.cdu("");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWw2")).GetComponent<Text>().text = StringDecoder.cdu("");
        helpItem.transform.Find(StringDecoder.cdu("1GFiZWw3")).GetComponent<Text>().text = StringDecoder.cdu("cauY56iLCm0=");
    }

    /// <summary>
    /// Returns true only when a stored key exists and two checks pass. First, six characters of
    /// Preferences.AccountToken, at indices 2 to 7, must equal a string assembled from characters
    /// of the device identifier and of stored ObscuredPrefs values. Second, CodeUtil.ValidateCode
    /// must accept the token. Any exception, such as a token shorter than 8 characters or a stored
    /// value too short to index, is swallowed and yields false.
    /// </summary>
    private bool IsLicenseValid()
    {
        try
        {
            if (ObscuredPrefs.HasKey(StringDecoder.cdw("")))
            {
                string token = Preferences.AccountToken;
                if (token.Substring(2, 6) == string.Concat(new string[]
                    {
                        SystemInfo.deviceUniqueIdentifier.ToLower().Substring(8, 1),
                        ObscuredPrefs.GetString(StringDecoder.cdw(""), "")[3].ToString(),
                        SystemInfo.deviceUniqueIdentifier.ToUpper().Substring(3, 1),
                        ObscuredPrefs.GetInt(StringDecoder.cdw(""), 0).ToString().Substring(0, 1),
                        ObscuredPrefs.GetInt(StringDecoder.cdw("CW9udGg="), 0).ToString().Substring(ObscuredPrefs.GetInt(StringDecoder.cdw("CW9udGg="), 0).ToString().Length - 1, 1),
                        SystemInfo.deviceUniqueIdentifier.ToLower().Substring(0, 1)
                    }) && CodeUtil.ValidateCode(StringDecoder.cdw(""), token, ObscuredPrefs.GetString(StringDecoder.cdw(""), "")))
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Requires an empty stationItems list, which Start provides. It builds a minimal route and
    /// shows the settings dialog for it.
    /// </summary>
    public void CreateNewLevel()
    {
        level = new GeneralCalcuCompute();

        MenuItem.LevelCalculator = level;

        // Must follow the level assignment, because the dialog's initial handlers call methods on
        // level.
        BuildSettingsDialog();

        // Both ends start with value 0. For type 1 the end reuses the start's name; otherwise it
        // gets a different name.
        level.Start = new LevelSegment(StringDecoder.ceo("3U0uQQ=="), 0d);

        if (GeneralCalcuCompute.Type == 1)
            level.End = new LevelSegment(StringDecoder.ceo("3U0uQQ=="), 0d);
        else
            level.End = new LevelSegment(StringDecoder.ceo(""), 0d);

        // The first station's name comes from MenuItem.BestScore.Next(). The last station takes
        // the end's name, which ties it to that endpoint.
        LevelStation firstStation = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        level.GeneralStations.Add(firstStation);

        LevelStation lastStation = new LevelStation(level.End.Name, 2, 3);
        level.GeneralStations.Add(lastStation);

        // Creates 4 items: start, two inner stations that cannot be removed, and end. AddStation
        // later inserts new stations between the two inner ones.
        MenuItem startItem = new MenuItem(GeneralCalcuCompute.Type == 1 ? 1 : 4, CreateStationItem(), null, level.Start, false);
        stationItems.Add(startItem);

        MenuItem firstItem = new MenuItem(3, CreateStationItem(), firstStation, null, false);
        stationItems.Add(firstItem);
        MenuItem lastItem = new MenuItem(3, CreateStationItem(), lastStation, null, false);
        stationItems.Add(lastItem);

        MenuItem endItem = new MenuItem(GeneralCalcuCompute.Type == 1 ? 2 : 5, CreateStationItem(), null, level.End, false);
        stationItems.Add(endItem);

        if (GeneralCalcuCompute.Type == 1)
        {
            startItem.ParentItem = endItem;
            endItem.ParentItem = startItem;
        }

        startItem.Toggle.isOn = true;
    }

    /// <summary>
    /// On the input screen this leaves the scene after setting MainManager.nodeID. From either
    /// result screen it returns to input instead.
    /// </summary>
    public void OnBackClicked()
    {
        if (ScreenState == ScreenState.InputData)
        {
            MainManager.nodeID = StringDecoder.cdt("bjE=");
            SceneManager.LoadScene(StringDecoder.cdt(""));
            return;
        }
        SwitchScreen(ScreenState.InputData);
    }

    /// <summary>
    /// Confirm handler of the settings dialog. It must read the dialog before SaveSettings so that
    /// the new values are written.
    /// </summary>
    private void ApplySettings()
    {
        ReadSettingsFromDialog();
        SaveSettings();
        settingsDialog.close();
        // BuildSettingsDialog pointed SceneBuilder.ScrollView at the dialog's scroll view, so this
        // points it back at the scene's main one.
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.cew("")).GetComponent<ScrollRect>();
        RefreshAll();
    }

    /// <summary>
    /// Stores the chosen observation order and rebuilds the current page's layout. This needs a
    /// current page to exist.
    /// </summary>
    private void OnObserveOrderChanged(int order)
    {
        Preferences.observeOrder = order;
        CurrentPage.setHierarchy();
        new ToastMessage(StringDecoder.cea("KOWK5Y6G5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg"), false);
    }

    //显示/收起单位
    private void OnShowUnitChanged(bool allowShow)
    {
        // The preference is saved in every case, but the open page is updated only while the input
        // screen is shown.
        Preferences.isShowUnit = allowShow;
        if (ScreenState == ScreenState.InputData)
        {
            CurrentPage.ApplyUnitVisibility();
        }
        new ToastMessage(StringDecoder.cdy("5Y2V5L2N5bey55+l5L+u5pS5"), false);
    }

    public void setHierarchy()
    {
        CurrentPage.setHierarchy();
    }

    /// <summary>
    /// Shows the height table without changing ScreenState, so after SmallResultOutput the state
    /// stays there and the back button still returns to input.
    /// </summary>
    public void ShowHeightView()
    {
        mainButtonIcon.sprite = modeSprites[1];
        // The main button now leads to the detail view, and ShowDetailView rewires it back here,
        // so the two tables alternate.
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(new UnityAction(ShowDetailView));
        horizontalBar.gameObject.SetActive(false);
        HideInputContent();
        ClearDetailContent();
        heightContent.gameObject.SetActive(true);
        scrollRect.horizontal = false;
        scrollRect.horizontalScrollbar = null;
        scrollRect.content = heightContent;
        // Each line from ConsoleHeightTable becomes one three-field row created under
        // heightContent.
        string[] lines = level.ConsoleHeightTable();
        foreach (string line in lines)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateHeightItem(), 3);
            panel.SetThreeFieldsFromText(line);
        }
    }

    /// <summary>
    /// Setup order matters. The static MenuItem state, MenuItem.Progress and the content root are
    /// set before any MenuItem is constructed by LoadLevelFile or CreateNewLevel, since those items
    /// rely on them.
    /// </summary>
    private void Start()
    {
        // Sends an analytics event before the scene is built.
        Umeng.Analytics.bby(StringDecoder.cds("/zE="));
        stationItems = new List<MenuItem>();
        MenuItem.PageIndex = 0;

        levelId = StringDecoder.cds("/zE=");

        modeSprites = new Sprite[3];
        modeSprites[0] = SurveyHelpers.LoadPlainSprite(StringDecoder.cds(""));
        modeSprites[1] = SurveyHelpers.LoadPlainSprite(StringDecoder.cds(""));
        modeSprites[2] = SurveyHelpers.LoadPlainSprite(StringDecoder.cds(""));

        MenuItem.Progress = this;

        Transform canvas = GameObject.Find(StringDecoder.cds("")).transform;
        scrollRect = canvas.Find(StringDecoder.cds("")).GetComponent<ScrollRect>();
        horizontalBar = canvas.Find(StringDecoder.cds("")).GetComponent<Scrollbar>();

        inputContent = canvas.Find(StringDecoder.cds("")).transform as RectTransform;
        heightContent = canvas.Find(StringDecoder.cds("")).transform as RectTransform;
        detailContent = canvas.Find(StringDecoder.cds("")).transform as RectTransform;
        MenuItem.SetContentRoot(inputContent);
        stationRoot = canvas.Find(StringDecoder.cds("")).transform;

        sideButton = canvas.Find(StringDecoder.cds("")).GetComponent<Button>();
        mainButton = canvas.Find(StringDecoder.cds("")).GetComponent<Button>();
        mainButtonIcon = canvas.Find(StringDecoder.cds("")).GetComponent<Image>();

        resultText = canvas.Find(StringDecoder.cds("")).GetComponent<Text>();

        // The menu and the setting pop-up are both looked up by a key built from levelId.
        SceneBuilder.BuildMenu(StringDecoder.cds("kW1scy8=") + levelId, this);

        // The input screen starts with the main button adding stations, matching modeSprites[0].
        mainButton.onClick.AddListener(new UnityAction(AddStation));

        popItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cds("kW1scy8=") + levelId);
        popItems[0].setElement(Preferences.isShowUnit);
        popItems[0].addListener(new UnityAction<bool>(OnShowUnitChanged));//显示单位

        // The stored RoundingType is 1 or 2, and the dropdown index is one less.
        // OnRoundingTypeChanged maps it back.
        popItems[1].setElement(Preferences.RoundingType - 1);
        popItems[1].addListener(new UnityAction<int>(OnRoundingTypeChanged));//保留小数位数

        popItems[2].setElement(Preferences.observeOrder);
        popItems[2].addListener(new UnityAction<int>(OnObserveOrderChanged));//路线观测顺序

        popItems[3].addListener(new UnityAction(OpenSettings));

        popItems[4].addListener(new UnityAction(CopyResultToClipboard));

        popItems[5].setElement(Preferences.isAutoSaveInOL);
        popItems[5].addListener(new UnityAction<bool>(OnAutoSaveChanged));//自动保存

        popItems[6].addListener(new UnityAction(GameObject.Find(StringDecoder.cds("")).GetComponent<GameManagerHelper>().ClearFileList));

        GameManagerHelper.isMonitorRightSlide = false;

        // A pending file name in Preferences.lastMessage takes priority over everything else and
        // ends Start.
        if (Preferences.lastMessage != "")
        {
            LoadLevelFile(Preferences.lastMessage);
            return;
        }

        // A fresh route is created when auto-save is off or no save file exists. When both hold,
        // Start builds no route itself.
        if (!Preferences.isAutoSaveInOL || !HasSaveFile)
        {
            CreateNewLevel();
        }
    }

    /// <summary>
    /// Passing false to SetParent keeps the prefab's local layout values instead of its world
    /// position.
    /// </summary>
    public GameObject CreateHeightItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.ceh("")));
        item.transform.SetParent(heightContent, false);
        return item;
    }

    public GameObject CreateDetailItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cei("")));
        item.transform.SetParent(detailContent, false);
        return item;
    }

    /// <summary>
    /// Text listener for the repeat-times field. TryParse leaves 0 for non-numeric input, and only
    /// 1 to 5 is accepted. For example "3" keeps 3, while "0", "6" or "x" become 1 and show a
    /// toast.
    /// </summary>
    private void OnDigitalRepeatTimesChanged(string inputStr)
    {
        int repeatTimes = 0;
        int.TryParse(inputStr, out repeatTimes);
        if (repeatTimes <= 0 || repeatTimes >= 6)
        {
            repeatTimes = 1;
            new ToastMessage(StringDecoder.ceu("JE4uQ30u5q+P56uZ5Lmm5a6e5bCP5YC85aSN55WM5pyd5aeL5YyW54Sh5pWI77yB"), true);
        }
        // Both static copies are updated so the model and the stations agree, then every station
        // resizes its stored repeat data to the new count.
        GeneralCalcuCompute.DigitalRepeatTimes = repeatTimes;
        LevelStation.DigitalRepeatTimes = repeatTimes;

        foreach (LevelStation station in level.GeneralStations)
            station.ResizeRepeatData();
    }

    /// <summary>
    /// When the license check fails, senior accounts get a dialog whose button leads to the contact
    /// panel, and other accounts get the recharge dialog. In both cases the view is not shown.
    /// </summary>
    public void ShowDetailView()
    {
        if (!IsLicenseValid())
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.cdx("LS3kupzmmK/kuIDkuKrliafop4oiQ5ZGY5omA5pyJ5YqR6IO95pyJ6KeC5a+f55WM6Z2i5ZKM5YeP5Zmq5L2392OY6Jedv0VkcGG5ThRA75/ijpBfhitZPYzUG+OFi1/jt4kDf+eLpzvYjMWW4YSV4Za74Y2HJOOCg9aSbjvZnMtIfd6L2KpW3oVR3qtk54Wn54m5CuW9k+eUte+8geKAnDbph4lBUlRJQ0xF4omk5pW055CG5pWw5o2u4oCdLS0="), StringDecoder.cdx("6YeH55So6Kej6ZSB5r+A5rS75Lya5ZGY+1NpVU3pvaxHx4U9gh3/wJI019+4k+r31FAA/4UhF2wMhFOQ+61JpP9bd9Qnym45Td9Tu4rVUTf/ies0kdcQXXvt9SPvW372ZfeTk9Sb1nX5sn2pM5BXCueLpzvYjMWW4YSV4Za74Y2HJOOFrNad"));
                dialog.show();
                dialog.addBtnListener(new UnityAction(() => MainManager.mainManager.ShowContactPanelCheck()));
                return;
            }
            GameObject.Find(StringDecoder.cdx("FcGdhcw==")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        ScreenState = ScreenState.BigResultOutput;
        mainButtonIcon.sprite = modeSprites[2];
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(new UnityAction(ShowHeightView));

        horizontalBar.gameObject.SetActive(true);

        HideInputContent();
        ClearHeightContent();

        detailContent.gameObject.SetActive(true);
        // Horizontal scrolling and its bar are enabled here, unlike the other screens, because
        // each row has seven fields.
        scrollRect.horizontal = true;
        scrollRect.horizontalScrollbar = horizontalBar;
        scrollRect.content = detailContent;
        // Each line of ConsoleDetailedAdjustmentTable becomes one seven-field row.
        string[] lines = level.ConsoleDetailedAdjustmentTable();
        foreach (string line in lines)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateDetailItem(), 7);
            panel.SetSevenFieldsFromText(line);
        }
    }

    /// <summary>
    /// Clears the current page's children before hiding the content, so returning to input rebuilds
    /// the page from scratch.
    /// </summary>
    private void HideInputContent()
    {
        if (CurrentPage != null)
            CurrentPage.ClearChildren();
        inputContent.gameObject.SetActive(false);
    }

    public GameObject CreateStationItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.ceg("")));
        item.transform.SetParent(stationRoot, false);
        return item;
    }

    /// <summary>
    /// Assigns the state before the switch, so the handlers below see the new value.
    /// </summary>
    private void SwitchScreen(ScreenState state)
    {
        ScreenState = state;
        switch (ScreenState)
        {
            case ScreenState.InputData:
                // Returning to input clears both tables, restores the add-station button, and
                // re-shows the station bar. Switching on item 0, the start, rebuilds its page.
                ResetStationFlags();
                ClearHeightContent();
                ClearDetailContent();
                inputContent.gameObject.SetActive(true);

                mainButtonIcon.sprite = modeSprites[0];
                mainButton.onClick.RemoveAllListeners();
                mainButton.onClick.AddListener(new UnityAction(AddStation));
                sideButton.gameObject.SetActive(true);

                resultText.gameObject.SetActive(false);

                scrollRect.horizontal = false;
                scrollRect.horizontalScrollbar = null;
                scrollRect.content = inputContent;

                horizontalBar.gameObject.SetActive(false);

                stationRoot.parent.gameObject.SetActive(true);
                stationItems[0].Toggle.isOn = true;
                break;
            case ScreenState.SmallResultOutput:
                sideButton.gameObject.SetActive(false);
                resultText.gameObject.SetActive(true);
                stationRoot.parent.gameObject.SetActive(false);
                // Turning off the current page's toggle leaves no station selected while results
                // are shown.
                CurrentPage.screenData.Toggle.isOn = false;
                ShowHeightView();
                ShowResultLines();
                break;
            case ScreenState.BigResultOutput:
                // ShowDetailView sets ScreenState again and may return early on the license check.
                ShowDetailView();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the settings dialog from the stored values, then hides a menu panel found under a
    /// named canvas.
    /// </summary>
    private void OpenSettings()
    {
        BuildSettingsDialog();
        GameObject.Find(StringDecoder.ceb("hWFudmFz")).transform.Find(StringDecoder.ceb("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls a method by name after 0.05 s through MonoBehaviour.Invoke. The name is the string
    /// from StringDecoder, so a renamed target would silently not run.
    /// </summary>
    public void ScheduleRefresh()
    {
        Invoke(StringDecoder.cee(""), 0.05f);
    }

    /// <summary>
    /// If the license check fails, the toggle is forced back to off and the preference is left
    /// unchanged.
    /// </summary>
    private void OnAutoSaveChanged(bool enabled)
    {
        if (!IsLicenseValid())
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.ced(""), StringDecoder.ced(""));
                dialog.show();
                dialog.addBtnListener(new UnityAction(() => MainManager.mainManager.ShowContactPanelCheck()));
            }
            else
            {
                GameObject.Find(StringDecoder.ced("")).GetComponent<MusicManager>().ShowRechargeDialog();
            }
            // The listener is removed around setElement so that, if setElement raises the toggle's
            // listeners, the reset does not re-enter this handler. The listener is then re-added
            // for later clicks.
            popItems[5].removeAllListeners();
            popItems[5].setElement(false);
            GameObject.Find(StringDecoder.ced("jGFudmFz")).transform.Find(StringDecoder.ced("")).gameObject.SetActive(false);
            popItems[5].addListener(new UnityAction<bool>(OnAutoSaveChanged));
            return;
        }
        Preferences.isAutoSaveInOL = enabled;
        if (enabled)
        {
            new ToastMessage(StringDecoder.ced("J4eq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
        }
    }

    /// <summary>
    /// Copies the dialog into the static settings by the item indices listed on settingItems.
    /// Dropdowns map an index to a flag or a 1-based code, for example route type index 1 gives
    /// Type 2.
    /// </summary>
    private void ReadSettingsFromDialog()
    {
        if (settingItems[1].SelectedIndex == 0)
            GeneralCalcuCompute.isCaluclateMode = false;
        else
            GeneralCalcuCompute.isCaluclateMode = true;
        GeneralCalcuCompute.Type = settingItems[2].SelectedIndex + 1;
        if (settingItems[3].SelectedIndex == 0)
            GeneralCalcuCompute.IsCheckAndAlert = true;
        else
            GeneralCalcuCompute.IsCheckAndAlert = false;

        GeneralCalcuCompute.LevelType = settingItems[4].SelectedIndex + 1;

        double ruleK = 0d;
        // TryParse writes 0 on failure, so a bad entry in item 6 yields 0 rather than keeping item
        // 5's value, even though ruleK is reused.
        double.TryParse(settingItems[5].Text, out ruleK);
        GeneralCalcuCompute.BackRuleK = ruleK;
        double.TryParse(settingItems[6].Text, out ruleK);
        GeneralCalcuCompute.ForeRuleK = ruleK;
        int repeatTimes;
        int.TryParse(settingItems[7].Text, out repeatTimes);
        // Applies the same 1 to 5 limit as OnDigitalRepeatTimesChanged, without a toast.
        if (repeatTimes <= 0 || repeatTimes >= 6)
        {
            repeatTimes = 1;
        }
        GeneralCalcuCompute.DigitalRepeatTimes = repeatTimes;
        GeneralCalcuCompute.ReadingUnit = settingItems[8].SelectedIndex + 1;
        if (settingItems[9].SelectedIndex == 0)
            GeneralCalcuCompute.Is1CmRule = false;
        else
            GeneralCalcuCompute.Is1CmRule = true;

        GeneralCalcuCompute.Landforms = settingItems[10].SelectedIndex + 1;

        if (settingItems[11].SelectedIndex == 0)
            GeneralCalcuCompute.IsDoubleSetLevel = true;
        else
            GeneralCalcuCompute.IsDoubleSetLevel = false;

        if (settingItems[12].SelectedIndex == 0)
            GeneralCalcuCompute.IsStationNumsAdjust = true;
        else
            GeneralCalcuCompute.IsStationNumsAdjust = false;

        // The LevelStation statics are mirrored from the new settings before
        // level.setInitialParas, so the stations and the model use the same mode.
        LevelStation.Mode = 1;
        LevelStation.IsDigital = GeneralCalcuCompute.IsDigitalLevel;
        LevelStation.DigitalRepeatTimes = GeneralCalcuCompute.DigitalRepeatTimes;
        LevelStation.IsSimplified = GeneralCalcuCompute.IsDoubleSetLevel;
        level.setInitialParas();
    }

    public void RefreshStations()
    {
        foreach (MenuItem item in stationItems)
            item.UpdateLabel();
    }

    /// <summary>
    /// Relabels every station item, then redraws the current page through ShowStationTable, which
    /// needs a current page.
    /// </summary>
    private void RefreshAll()
    {
        RefreshStations();
        ShowStationTable();
    }

    /// <summary>
    /// Edits level.PreCorrection in an input dialog prefilled with the current value formatted by
    /// AngleMath.FormatRounded with 4 as its second argument.
    /// </summary>
    public void OpenInputDialog()
    {
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.cdv("JARkubgI5YCN6K+R"), StringDecoder.cdv("6K+35YiG5Yir6L6T5YWl5YmN5ryU6K6h5aW955qE6K6+572u77yB77yI5aSH5rOo77ya5Y+q6IO96L6T5YWl5pWw5a2X77yM5LiN6IO96L6T5YWl5raJ5Y+354K55ZG977yJ"), StringDecoder.cdv("Om0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(level.PreCorrection, 4, true);
        dialog.addConfirmListener(new UnityAction(() =>
        {
            double value = 0d;
            // Input that cannot be parsed sets the correction to 0. Either way the route is
            // recalculated and the result screen shown.
            double.TryParse(inputField.text, out value);
            level.PreCorrection = value;
            CalculateAndShowResult();
        }));
    }

    /// <summary>
    /// The menu panel is hidden whether or not the license check passes.
    /// </summary>
    private void CopyResultToClipboard()
    {
        Transform menuRoot = GameObject.Find(StringDecoder.cec("")).transform;
        if (!IsLicenseValid())
        {
            menuRoot.Find(StringDecoder.cec("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.cec("LS3kupzmmK/kuIDkuKrliafop4oiQ5ZGY5omA5pyJ5YqR6IO95pyJ6KeC5a+f55WM6Z2i5ZKM5YeP5Zmq5L2392OY6Jedv0VkcGG5ThRA75/ijpBfhitZPYzUG+OFi1/jt4kDf+eLpzvYjMWW4YSV4Za74Y2HJOOCg9aSbjvZnMtIfd6L2KpW3oVR3qtk54Wn54m5CuW9k+eUte+8geKAnDbph4lBUlRJQ0xF4omk5pW055CG5pWw5o2u4oCdLS0="), StringDecoder.cec("6YeH55So6Kej6ZSB5r+A5rS75Lya5ZGY+1NpVU3pvaxHx4U9gh3/wJI019+4k+r31FAA/4UhF2wMhFOQ+61JpP9bd9Qnym45Td9Tu4rVUTf/ies0kdcQXXvt9SPvW372ZfeTk9Sb1nX5sn2pM5BXCueLpzvYjMWW4YSV4Za74Y2HJOOFrNad"));
                dialog.show();
                dialog.addBtnListener(new UnityAction(() => MainManager.mainManager.ShowContactPanelCheck()));
                return;
            }
            GameObject.Find(StringDecoder.cec("FcGdhcw==")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }

        // Puts the model's output string on the system clipboard, then opens a dialog. Its confirm
        // button just closes it, while cancel replaces the clipboard with another string and shows
        // a toast.
        GUIUtility.systemCopyBuffer = level.outputStrs();

        MessageDialog copyDialog = new MessageDialog(true);
        copyDialog.Label.lineSpacing = 1.5f;
        copyDialog.setContent(StringDecoder.cec("LOMH6KeC5a+f5pWw5o2u"), StringDecoder.cec("LS3kuIDplK7lpI3liLbliLDliarotLTph43orr6Is="), StringDecoder.cec("6K6+572uLR3liqDlhaU2NNaSbjvZnMtIfd6L2KDZygNKLfetW8X+KVjzrkgoyixZbhhJXljZB3aC7YjMWW4YSV4Za74Y2H5oiQ5Yqf"));
        copyDialog.addConfirmListener(new UnityAction(() => copyDialog.close()));
        copyDialog.addCancelListener(new UnityAction(() =>
        {
            GUIUtility.systemCopyBuffer = StringDecoder.cdq("");
            new ToastMessage(StringDecoder.cdq(""), false);
            copyDialog.close();
        }));

        menuRoot.Find(StringDecoder.cec("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses a new list so results from earlier runs do not accumulate. The free-station flag is
    /// taken before calculate runs, because ResetStationFlags reads it later.
    /// </summary>
    private void CalculateAndShowResult()
    {
        resultLines = new List<string>();
        isStationReset = level.AllFreeStation();
        level.calculate(ref resultLines, false);
        SwitchScreen(ScreenState.SmallResultOutput);
    }

    /// <summary>
    /// Raises the current page's toggle value-changed handler with true, which redraws that page.
    /// </summary>
    public void ShowStationTable()
    {
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    /// <summary>
    /// On scene teardown, an existing file at a levelId-based path gets its last four children
    /// overwritten with the current labels. In the 16-child layout SaveSettings writes, a count of
    /// 16 makes those children 12 to 15. The auto-save record is then written and the static page
    /// state is cleared for the next scene.
    /// </summary>
    void OnDestroy()
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;

        string xmlPath = Application.persistentDataPath + StringDecoder.cej("") + levelId + StringDecoder.cej("");
        if (!File.Exists(xmlPath))
        {
            return;
        }
        document.Load(xmlPath);
        XmlNodeList nodeList = document.SelectSingleNode(StringDecoder.cej("")).ChildNodes;

        int recordNumber = nodeList.Count;

        nodeList[recordNumber - 4].Attributes[StringDecoder.cej("")].Value = MenuItem.BestScore.Prefix;
        nodeList[recordNumber - 3].Attributes[StringDecoder.cej("")].Value = MenuItem.BestScore.Suffix;
        nodeList[recordNumber - 2].Attributes[StringDecoder.cej("")].Value = MenuItem.LastScore.Prefix;
        nodeList[recordNumber - 1].Attributes[StringDecoder.cej("")].Value = MenuItem.LastScore.Suffix;
        document.Save(xmlPath);

        SaveRecordFile();
        MenuItem.ClearCurrent();
        StationPanel.ClearScreenStack();
    }

    /// <summary>
    /// Starts at index 1, so the first child of heightContent is kept. Destroy takes effect at the
    /// end of the frame, so childCount does not shrink while the loop runs.
    /// </summary>
    private void ClearHeightContent()
    {
        for (int i = 1; i < heightContent.childCount; i++)
            Destroy(heightContent.GetChild(i).gameObject);
        heightContent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Route type listener of the settings dialog. It relinks and renames the end items but leaves
    /// GeneralCalcuCompute.Type alone; that value is set when ApplySettings reads the dialog.
    /// </summary>
    private void OnRouteTypeChanged(int value)
    {
        if (value == 0)
        {
            // Index 0 closes the route: the ends become types 1 and 2, link to each other, and the
            // end copies the start's name and value.
            stationItems[0].MenuType = 1;
            stationItems[StationCount - 1].MenuType = 2;

            stationItems[StationCount - 1].ParentItem = stationItems[0];
            stationItems[0].ParentItem = stationItems[StationCount - 1];

            stationItems[StationCount - 1].ItemInfo.Value = stationItems[0].ItemInfo.Value;
            stationItems[StationCount - 1].ItemInfo.Name = stationItems[0].ItemInfo.Name;
        }
        else
        {
            stationItems[0].MenuType = 4;
            stationItems[StationCount - 1].MenuType = 5;

            stationItems[StationCount - 1].ParentItem = null;
            stationItems[0].ParentItem = null;

            // An open route unlinks the ends, and the end's name is chosen by whether the start's
            // name equals a fixed string.
            if (stationItems[0].ItemInfo.Name == StringDecoder.cet(""))
                stationItems[StationCount - 1].ItemInfo.Name = StringDecoder.cet("Lk0uQQ==");
            else
                stationItems[StationCount - 1].ItemInfo.Name = StringDecoder.cet("");
        }
    }

    /// <summary>
    /// Joins resultLines with a separator between entries but not after the last. For example,
    /// lines a, b, c become a, separator, b, separator, c. An empty list leaves the text empty.
    /// </summary>
    private void ShowResultLines()
    {
        resultText.text = "";
        for (int i = 0; i < resultLines.Count; ++i)
        {
            if (i == resultLines.Count - 1)
                resultText.text += resultLines[i];
            else
                resultText.text += resultLines[i] + StringDecoder.cef("4g==");
        }
    }

    /// <summary>
    /// Same rule as ClearHeightContent: child 0 is kept, the rest are destroyed, and the container
    /// is hidden.
    /// </summary>
    private void ClearDetailContent()
    {
        for (int i = 1; i < detailContent.childCount; i++)
            Destroy(detailContent.GetChild(i).gameObject);
        detailContent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs level to be set, because OnLevelTypeChanged and OnCalculateModeChanged, called during
    /// setup, touch it. LoadSettings runs first so the controls show the stored values.
    /// </summary>
    private void BuildSettingsDialog()
    {
        LoadSettings();

        settingsDialog = new MessageDialog(StringDecoder.cep(""), StringDecoder.cep(""), true);
        SceneBuilder.ScrollView = settingsDialog.Content.GetComponentInParent<ScrollRect>();
        settingsDialog.addConfirmListener(new UnityAction(ApplySettings));
        // The cancel button opens a URL instead of discarding changes. Closing without saving
        // happens only through other paths.
        settingsDialog.addCancelListener(new UnityAction(() => Application.OpenURL(StringDecoder.cdp(""))));

        settingItems = new SettingItem[13];
        settingItems[0] = settingsDialog.addTitle(StringDecoder.cep(""));
        settingItems[1] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep("l4mL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.cep(""));
        settingItems[2] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep(""), null);
        settingItems[3] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep("l5ivfOWQpg=="), StringDecoder.cep("l6OA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        settingItems[4] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep(""), StringDecoder.cep("mb6T5YWl5LiK5LiL5Lid6K+75pWwfOebtOaOpei+k+WFpei3neemuw=="));
        settingItems[5] = settingsDialog.addInputField(StringDecoder.cep(""), StringDecoder.cep("apv4u5I="), StringDecoder.cep("HG0="));
        settingItems[6] = settingsDialog.addInputField(StringDecoder.cep(""), StringDecoder.cep("vKQ0red="), StringDecoder.cep("HG0="));
        settingItems[7] = settingsDialog.addInputField(StringDecoder.cep(""), StringDecoder.cep(""), StringDecoder.cep("l6yh"));
        settingItems[8] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep("HG18Y218bQ=="), StringDecoder.cep("l7O7lxjlvpfmlbDmjaY="));
        settingItems[9] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep("QS41Y218MWNt"), StringDecoder.cep("v5Ry4omkMS41fM6UcuKJpDMuMA=="));
        settingItems[10] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep(""), StringDecoder.cep("laGr"));
        settingItems[11] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep("l5ivfOWQpg=="), StringDecoder.cep("OWM="));
        settingItems[12] = settingsDialog.addDropdown(StringDecoder.cep(""), StringDecoder.cep(""), null);
        settingsReady = false;

        if (GeneralCalcuCompute.isCaluclateMode)
        {
            settingItems[1].SelectedIndex = 1;
            settingItems[1].Text = StringDecoder.cep("");
        }
        else
        {
            settingItems[1].SelectedIndex = 0;
            settingItems[1].Text = StringDecoder.cep("");
        }
        // Applies the calculate-mode rules at once so the enabled state of items 7 and 11 matches
        // the stored mode.
        OnCalculateModeChanged(settingItems[1].SelectedIndex);

        if (GeneralCalcuCompute.Type == 1)
        {
            settingItems[2].SelectedIndex = 0;
            settingItems[2].Text = StringDecoder.cep("");
        }
        else
        {
            settingItems[2].SelectedIndex = 1;
            settingItems[2].Text = StringDecoder.cep("");
        }

        if (GeneralCalcuCompute.IsCheckAndAlert)
        {
            settingItems[3].SelectedIndex = 0;
            settingItems[3].Text = StringDecoder.cep("l5iv");
        }
        else
        {
            settingItems[3].SelectedIndex = 1;
            settingItems[3].Text = StringDecoder.cep("lJCm");
        }

        // Only LevelType values 1 and 2 set item 4. Any other value leaves its default index, and
        // OnLevelTypeChanged then rewrites LevelType from that index.
        switch (GeneralCalcuCompute.LevelType)
        {
            case 1:
                settingItems[4].SelectedIndex = 0;
                settingItems[4].Text = StringDecoder.cep("NVMwNQ==");
                break;
            case 2:
                settingItems[4].SelectedIndex = 1;
                settingItems[4].Text = StringDecoder.cep("5Y2B");
                break;
        }
        OnLevelTypeChanged(settingItems[4].SelectedIndex);
        settingItems[5].Text = "" + GeneralCalcuCompute.BackRuleK;
        settingItems[6].Text = "" + GeneralCalcuCompute.ForeRuleK;
        settingItems[7].Text = "" + GeneralCalcuCompute.DigitalRepeatTimes;
        switch (GeneralCalcuCompute.ReadingUnit)
        {
            case 1:
                settingItems[8].SelectedIndex = 0;
                settingItems[8].Text = StringDecoder.cep("HG0=");
                break;
            case 2:
                settingItems[8].SelectedIndex = 1;
                settingItems[8].Text = StringDecoder.cep("Em0=");
                break;
            case 3:
                settingItems[8].SelectedIndex = 2;
                settingItems[8].Text = StringDecoder.cep("FW0=");
                break;
        }
        if (GeneralCalcuCompute.Is1CmRule)
        {
            settingItems[9].SelectedIndex = 1;
            settingItems[9].Text = StringDecoder.cep("QGNt");
        }
        else
        {
            settingItems[9].SelectedIndex = 0;
            settingItems[9].Text = StringDecoder.cep("QS41Y20=");
        }

        if (GeneralCalcuCompute.Landforms == 1)
        {
            settingItems[10].SelectedIndex = 0;
            settingItems[10].Text = StringDecoder.cep("");
        }
        else
        {
            settingItems[10].SelectedIndex = 1;
            settingItems[10].Text = StringDecoder.cep("lLGx5Yy6");
        }

        if (GeneralCalcuCompute.IsDoubleSetLevel)
        {
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.cep("l5iv");
        }
        else
        {
            settingItems[11].SelectedIndex = 1;
            settingItems[11].Text = StringDecoder.cep("lJCm");
        }

        if (GeneralCalcuCompute.IsStationNumsAdjust)
        {
            settingItems[12].SelectedIndex = 0;
            settingItems[12].Text = StringDecoder.cep("l6y3");
        }
        else
        {
            settingItems[12].SelectedIndex = 1;
            settingItems[12].Text = StringDecoder.cep("l7Sm");
        }

        // The listeners are attached only after the initial values are set, so filling the dialog
        // does not call these handlers through them.
        settingItems[1].addIndexListener(new UnityAction<int>(OnCalculateModeChanged));
        settingItems[2].addIndexListener(new UnityAction<int>(OnRouteTypeChanged));
        settingItems[4].addIndexListener(new UnityAction<int>(OnLevelTypeChanged));
        settingItems[7].addTextListener(new UnityAction<string>(OnDigitalRepeatTimesChanged));

        settingsReady = true;
    }

    /// <summary>
    /// Same reconstruction as LoadLevelFile, but the path is built from levelId with no
    /// subdirectory choice. It throws if the file is missing, because nothing checks that it
    /// exists.
    /// </summary>
    public void LoadLevelFromXml()
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        string xmlPath = Application.persistentDataPath + StringDecoder.cen("") + levelId + StringDecoder.cen("");

        document.Load(xmlPath);
        XmlNodeList nodeList = document.SelectSingleNode(StringDecoder.cen("")).ChildNodes;

        level = new GeneralCalcuCompute(nodeList[0].Attributes[StringDecoder.cen("")].Value);

        MenuItem.LevelCalculator = level;
        MenuItem.BestScore = new NumberedLabel(nodeList[1].Attributes[StringDecoder.cen("")].Value, nodeList[2].Attributes[StringDecoder.cen("")].Value);
        MenuItem.LastScore = new NumberedLabel(nodeList[3].Attributes[StringDecoder.cen("")].Value, nodeList[4].Attributes[StringDecoder.cen("")].Value);

        SaveSettings();
        stationItems = new List<MenuItem>();
        MenuItem startItem = new MenuItem(GeneralCalcuCompute.Type == 1 ? 1 : 4, CreateStationItem(), null, level.Start, false);
        stationItems.Add(startItem);

        for (int i = 0; i < level.StationCount; i++)
        {
            bool isRemovable = true;
            if (i == 0 || i == level.StationCount - 1)
                isRemovable = false;
            MenuItem stationItem = new MenuItem(3, CreateStationItem(), level.GeneralStations[i], null, isRemovable);
            stationItems.Add(stationItem);
        }

        if (GeneralCalcuCompute.Type == 1)
        {
            MenuItem endItem = new MenuItem(2, CreateStationItem(), null, level.End, false);
            stationItems.Add(endItem);

            startItem.ParentItem = endItem;
            endItem.ParentItem = startItem;
        }
        else
        {
            MenuItem endItem = new MenuItem(5, CreateStationItem(), null, level.End, false);
            stationItems.Add(endItem);
        }

        startItem.Toggle.isOn = true;
        new ToastMessage(StringDecoder.cen("JE4uQ30u5paH5Lu25omT5byA5oiQ5Yqf77yB"), false);
    }

    /// <summary>
    /// Finds the first switched-on toggle. If none is on, index ends at Count and the guard
    /// returns.
    /// </summary>
    public void RemoveSelectedStation()
    {
        int index = 0;
        foreach (MenuItem item in stationItems)
        {
            if (item.Toggle.isOn)
                break;
            ++index;
        }
        // Index 0, the start item, and Count-1, the end item, are never removed. For example, with
        // 5 items only indices 1 to 3 pass.
        if (index < 1 || index >= StationCount - 1)
        {
            return;
        }

        // The previous item is selected before the removal, so a current page still exists
        // afterwards.
        stationItems[index].Toggle.isOn = false;
        stationItems[index - 1].Toggle.isOn = true;
        // The station is removed from the model by its Number, then its toggle is removed and the
        // list entry dropped. Only the items from the removed position on are relabelled.
        level.removeStation(stationItems[index].Station.Number);
        stationItems[index].RemoveToggle();
        stationItems.RemoveAt(index);
        for (int i = index; i < StationCount; i++)
        {
            stationItems[i].UpdateLabel();
        }
    }

    /// <summary>
    /// Writes 16 children in the order LoadSettings reads them by index: 12 static settings, then
    /// the BestScore and LastScore prefixes and suffixes. Adding or reordering an entry here needs
    /// the same change in LoadSettings, and in OnDestroy, which relies on the last four.
    /// </summary>
    private void SaveSettings()
    {
        XmlDocument document = new XmlDocument();

        string xmlPath = Application.persistentDataPath + StringDecoder.ceq("") + levelId + StringDecoder.ceq("");
        string directoryPath = Application.persistentDataPath + StringDecoder.ceq("");
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        XmlElement root = document.CreateElement(StringDecoder.ceq(""));
        document.AppendChild(root);
        XmlElement element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.IsDoubleSetLevel.ToString());
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq("HnNDaGVja0FuZEFsZXJ0"));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.IsCheckAndAlert.ToString());
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq("A3lwZQ=="));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.Type.ToString());
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.IsStationNumsAdjust.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.LevelType.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq("FWFja1J1bGVL"));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.BackRuleK.ToString());
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq("EW9yZVJ1bGVL"));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.ForeRuleK.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.Is1CmRule.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq("G2FuZGZvcm1z"));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.Landforms.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq("BWVhZGluZ1VuaXQ="));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.ReadingUnit.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.DigitalRepeatTimes.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), GeneralCalcuCompute.isCaluclateMode.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), MenuItem.BestScore.Prefix);
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), MenuItem.BestScore.Suffix);
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), MenuItem.LastScore.Prefix);
        root.AppendChild(element);
        element = document.CreateElement(StringDecoder.ceq(""));
        element.SetAttribute(StringDecoder.ceq("AWFsdWU="), MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        document.Save(xmlPath);
    }

    //roundingtype
    private void OnRoundingTypeChanged(int type)
    {
        if (type == 0)
        {
            Preferences.RoundingType = 1;
            new ToastMessage(StringDecoder.cdz("LS3kv6PmlK4g6L655YiG57qn5qihCuW8j++8iOW9k+WIhuaVsO+8nOS9jey/m++8jO+8jDPlkozlpKfml7blsI/mlbDlrZcw"), false);
        }
        else
        {
            Preferences.RoundingType = 2;
            new ToastMessage(StringDecoder.cdz("KOW+k+WFpeaVsOWtl++8n++8jOS9jey/m++8jDPlkozlpKfml7blsI/mlbDlrZcwCi3lvZPliIbmlbDvvJzkvY3ov5vvvIws6byTI+WIhuaVsOaEnyzmhI/kuYnlt6/ku6Uw5Y+v6Ieq5Yqo5Y+W5raI"), false);
        }
        new ToastMessage(StringDecoder.cdz("6K6+5YaM55Sf5pWIQQA="), false);
    }

    /// <summary>
    /// Converts the 0-based index to the 1-based LevelType. For example, index 1 gives 2.
    /// </summary>
    private void OnLevelTypeChanged(int value)
    {
        GeneralCalcuCompute.LevelType = value + 1;
        // For a digital level the rule-K fields and the 1 cm rule are disabled, the repeat count
        // is enabled, and every station resizes its repeat data. Otherwise the enabled states are
        // reversed.
        if (GeneralCalcuCompute.IsDigitalLevel)
        {
            settingItems[5].setInteractable(false);
            settingItems[6].setInteractable(false);
            settingItems[9].setInteractable(false);
            settingItems[7].setInteractable(true);
            foreach (LevelStation station in level.GeneralStations)
                station.ResizeRepeatData();
        }
        else
        {
            settingItems[5].setInteractable(true);
            settingItems[6].setInteractable(true);
            settingItems[9].setInteractable(true);
            settingItems[7].setInteractable(false);
        }
    }

    /// <summary>
    /// Index 1 selects calculate mode. It disables the repeat count and forces item 11 to index 0
    /// and locks it, which ReadSettingsFromDialog reads as IsDoubleSetLevel true.
    /// </summary>
    private void OnCalculateModeChanged(int value)
    {
        if (value == 1)
        {
            GeneralCalcuCompute.isCaluclateMode = true;
            settingItems[7].setInteractable(false);
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.ces("l6y3");

            settingItems[11].setInteractable(false);

            if (settingsReady)
            {
                new ToastMessage(StringDecoder.ces("LS3lvZPnlKjorqHnrpfmqKHlvI/vvIzpu5jorqTkuLrljZXlvIDkuakp"), false);
            }
        }
        else
        {
            GeneralCalcuCompute.isCaluclateMode = false;
            settingItems[11].setInteractable(true);
            // Leaving calculate mode re-enables item 11, but the repeat count only when the model
            // reports a digital level.
            if (level.getIsDigitalLevel())
                settingItems[7].setInteractable(true);
        }
    }

    //增设
    private void AddStation()
    {
        LevelStation station = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        // Adds the station to the model by its own method; the list insert and the new toggle's
        // selection come after.
        level.addNewStation(station, null);
        MenuItem stationItem = new MenuItem(3, CreateStationItem(), station, null, true);
        stationItems.Insert(StationCount - 2, stationItem);

        stationItem.Toggle.transform.SetSiblingIndex(StationCount - 3);

        stationItem.Toggle.isOn = true;

        // Once there are more than 5 items, each added station shifts the station bar 160 units
        // left, keeping the newest toggles in view.
        if (StationCount > 5)
        {
            RectTransform rootRect = stationRoot as RectTransform;
            rootRect.position = new Vector3(rootRect.position.x - 160f, rootRect.position.y, rootRect.position.z);
        }
        // Relabels the last inner station, which now sits after the new one.
        stationItems[StationCount - 2].UpdateLabel();
    }

    /// <summary>
    /// Reads the 16-child settings file into the static fields. Without a file, only missing labels
    /// get defaults and the other statics keep their current values.
    /// </summary>
    private void LoadSettings()
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        string xmlPath = Application.persistentDataPath + StringDecoder.cer("") + levelId + StringDecoder.cer("");
        if (!File.Exists(xmlPath))
        {
            if (MenuItem.BestScore == null)
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cer("RVA="), "");

            if (MenuItem.LastScore == null)
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cer("U00="), "");
            return;
        }

        // Any failure, such as a missing child, a missing attribute or a bad number, deletes the
        // file and logs the exception. Values assigned before the failing entry stay in effect.
        try
        {
            document.Load(xmlPath);
            XmlNodeList nodeList = document.SelectSingleNode(StringDecoder.cer("")).ChildNodes;

            GeneralCalcuCompute.IsDoubleSetLevel = nodeList[0].Attributes[StringDecoder.cer("")].Value == StringDecoder.cer("RXJ1ZQ==");
            GeneralCalcuCompute.IsCheckAndAlert = nodeList[1].Attributes[StringDecoder.cer("")].Value == StringDecoder.cer("RXJ1ZQ==");
            GeneralCalcuCompute.Type = int.Parse(nodeList[2].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.IsStationNumsAdjust = nodeList[3].Attributes[StringDecoder.cer("")].Value == StringDecoder.cer("RXJ1ZQ==");
            GeneralCalcuCompute.LevelType = int.Parse(nodeList[4].Attributes[StringDecoder.cer("")].Value);

            GeneralCalcuCompute.BackRuleK = double.Parse(nodeList[5].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.ForeRuleK = double.Parse(nodeList[6].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.Is1CmRule = nodeList[7].Attributes[StringDecoder.cer("")].Value == StringDecoder.cer("RXJ1ZQ==");

            GeneralCalcuCompute.Landforms = int.Parse(nodeList[8].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.ReadingUnit = int.Parse(nodeList[9].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.DigitalRepeatTimes = int.Parse(nodeList[10].Attributes[StringDecoder.cer("")].Value);
            GeneralCalcuCompute.isCaluclateMode = nodeList[11].Attributes[StringDecoder.cer("")].Value == StringDecoder.cer("RXJ1ZQ==");

            string pointName = nodeList[12].Attributes[StringDecoder.cer("")].Value;
            string pointValue = nodeList[13].Attributes[StringDecoder.cer("")].Value;
            // An empty name and value in the file fall back to the same default label used when no
            // file exists.
            if (pointName == "" && pointValue == "")
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cer("RVA="), "");
            else
                MenuItem.BestScore = new NumberedLabel(pointName, pointValue);

            pointName = nodeList[14].Attributes[StringDecoder.cer("")].Value;
            pointValue = nodeList[15].Attributes[StringDecoder.cer("")].Value;
            if (pointName == "" && pointValue == "")
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cer("U00="), "");
            else
                MenuItem.LastScore = new NumberedLabel(pointName, pointValue);

            // Mirrors the loaded settings into the LevelStation statics, just as
            // ReadSettingsFromDialog does, so stations built afterwards use them.
            LevelStation.Mode = 1;
            LevelStation.IsDigital = GeneralCalcuCompute.IsDigitalLevel;
            LevelStation.DigitalRepeatTimes = GeneralCalcuCompute.DigitalRepeatTimes;
            LevelStation.IsSimplified = GeneralCalcuCompute.IsDoubleSetLevel;
        }
        catch (Exception e)
        {
            // Deleting the unreadable file means the next call takes the no-file path instead of
            // failing again.
            File.Delete(xmlPath);
            if (MenuItem.BestScore == null)
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cer("RVA="), "");

            if (MenuItem.LastScore == null)
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cer("U00="), "");
            Debug.Log(string.Format(StringDecoder.cer(""), e));
        }
    }
}
