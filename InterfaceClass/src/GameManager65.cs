/*
 * Runs one data-entry screen for a leveling traverse. It keeps a list of station toggles bound to
 * a LevelTraverse calculator, lets the user add and remove middle stations, runs the calculation
 * and switches between the input view, a summary result view and a detailed result view. Settings
 * are read from an XML file under persistentDataPath, copied into static fields of LevelTraverse
 * and LevelStation, and edited through a dialog of twelve setting items. Start loads the record
 * named by Preferences.lastMessage when there is one; otherwise it creates a default record when
 * auto-save is off or no auto-save file exists. Nearly every method shares stationList, calculator
 * and the static MenuItem.BestScore and MenuItem.LastScore labels, and OnDestroy writes the labels
 * back to the settings file and auto-saves.
 */
using CodeStage.AntiCheat.Storage;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using InterfaceClass;
using System.Xml;
using UnityEngine.SceneManagement;
using Algorithm;
using ImageAdapt;

public class GameManager65 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    //--------temporary prefab variate-------------------
    private MessageDialog settingsDialog;
    /// <summary>
    /// Twelve items built by BuildSettingsDialog and read back by applySettings: 0 is a title, 1
    /// calculate mode, 2 route type, 3 check and alert, 4 level type, 5 and 6 the back and fore K
    /// values, 7 repeat count, 8 reading unit, 9 optical micrometer, 10 landforms and 11
    /// station-count adjustment.
    /// </summary>
    private SettingItem[] settingItems;
    /// <summary>
    /// Popup elements wired by position in Start (0 unit display, 1 rounding, 2 observe order, 3
    /// open settings, 4 copy result, 5 auto-save, 6 clear file list), so the prefab container must
    /// keep that order.
    /// </summary>
    private PopContainerItem[] settingPrefs;
    private Text smallResultText;

    //-----------------------------------------
    bool settingsReady;
    /// <summary>
    /// Set from calculator.AllStationsNormal() on every Calculate; when true, ResetStationFlags
    /// puts RecordType 1 back on the stations as the screen returns to input.
    /// </summary>
    bool isMulDistribution;//多测段
    LevelTraverse calculator;
    /// <summary>
    /// Replaced with a fresh list on each Calculate, filled by calculator.calculate and joined into
    /// the small result text by smallResultOutput.
    /// </summary>
    List<string> resultLines;
    /// <summary>
    /// Set once in Start and used as the base name for the settings, auto-save, export and record
    /// files, so changing it moves all of them.
    /// </summary>
    string fileName = "";
    ScreenState status;
    /// <summary>
    /// Index 0 is shown on changementImg in the input view, 1 in the summary result view and 2 in
    /// the detailed result view.
    /// </summary>
    Sprite[] sprites;

    string remark;
    string memo;

    ScrollRect scrollRect;
    Scrollbar scrollbar;
    /// <summary>
    /// The input, summary and detailed contents are swapped into scrollRect.content one at a time,
    /// and only the detailed one uses horizontal scrolling.
    /// </summary>
    RectTransform inputTrans;
    RectTransform resultTrans;
    RectTransform bigResultTrans;
    /// <summary>
    /// Parent of the station toggle objects; onAddStationEvent shifts it left once the list grows
    /// past five items.
    /// </summary>
    Transform verticalTrans;

    Button enterBtn;
    Button printerBtn;
    Image changementImg;

    /// <summary>
    /// Ordered as begin point item, stations, end point item; the first and last entries wrap
    /// points (menu types 1/4 and 2/5), and the ones between wrap LevelStation objects with menu
    /// type 3.
    /// </summary>
    List<MenuItem> stationList;

    //--------------接口中变量------------
    public string Remark { get { return remark; } set { remark = value; } }

    public ScreenState State { get { return status; } set { status = value; } }

    public string Memo { get { return memo; } set { memo = value; } }

    public bool HasSaveFile
    {
        get
        {
            // Only checks that the file exists; the file is not opened or parsed here.
            if (System.IO.File.Exists(Application.persistentDataPath + @"/Automatic/" + fileName + ".xml"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private int stationAmounts
    {
        // Counts the two point items as well, so the number of stations is this value minus 2.
        get
        {
            return stationList.Count;
        }
    }

    private StationPanel currentPanel
    {
        // Backed by the static MenuItem.CurrentPage and may be null before any page is selected,
        // which is why clearAllInputShow tests it; most other callers use it without a check.
        get
        {
            return MenuItem.CurrentPage;
        }
    }

    private void Start()
    {
        // Starts an analytics custom event for this screen before any UI lookup.
        Umeng.Analytics.StartCustomEvent(StringDecoder.DecodeStartText("oTU="));
        // Must exist before CreateDefaultRecord, which appends to this list instead of creating
        // its own.
        stationList = new List<MenuItem>();
        MenuItem.PageIndex = 0;
        fileName = StringDecoder.DecodeStartText("oTU=");

        sprites = new Sprite[3];
        sprites[0] = SurveyHelpers.LoadPlainSprite("Ldg_icon_xin_print_up");
        sprites[1] = SurveyHelpers.LoadPlainSprite("Ldg_icon_shujuhuibao");
        sprites[2] = SurveyHelpers.LoadPlainSprite("Ldg_icon_caozuohuibao");

        // Set before any MenuItem is built, because items are only created later by LoadRecord or
        // CreateDefaultRecord.
        MenuItem.Progress = this;
        // Every scene path is resolved once here; if a node is renamed, Transform.Find returns
        // null and the GetComponent call after it throws, which stops Start.
        Transform AllCanvasTransform = GameObject.Find("AllCanvas").transform;
        scrollRect = AllCanvasTransform.Find("Node/InputShow").GetComponent<ScrollRect>();
        scrollbar = AllCanvasTransform.Find("Node/InputShow/BigResult/HorizontalScroll").GetComponent<Scrollbar>();
        inputTrans = AllCanvasTransform.Find("Node/InputShow/Viewport/Content").transform as RectTransform;
        resultTrans = AllCanvasTransform.Find("Node/InputShow/Viewport/ContentResult").transform as RectTransform;
        bigResultTrans = AllCanvasTransform.Find("Node/InputShow/BigResult/Viewport/ContentBig").transform as RectTransform;
        // Set before any station item is built, so that the items created later find their content
        // root.
        MenuItem.SetContentRoot(inputTrans);
        verticalTrans = AllCanvasTransform.Find("Node/BottomPanel/Vertical").transform;

        enterBtn = AllCanvasTransform.Find("Node/BottomPanel/EnterContainer").GetComponent<Button>();
        printerBtn = AllCanvasTransform.Find("Node/BottomPanel/UpContainer").GetComponent<Button>();
        changementImg = AllCanvasTransform.Find("Node/BottomPanel/ChangementContainer").GetComponent<Image>();

        smallResultText = AllCanvasTransform.Find("Node/InputShow/Viewport/Content/Result").GetComponent<Text>();

        SceneBuilder.BuildMenu(StringDecoder.DecodeStartText("z21scy8=") + fileName, this);
        // The printer button starts as the add-station action; SwitchScreen, ShowResultsPanel and
        // ShowBigResult swap its only listener as the view changes.
        printerBtn.onClick.AddListener(onAddStationEvent);

        settingPrefs = PopFactory.GetSettingPrefabContainer(StringDecoder.DecodeStartText("z21scy8=") + fileName);
        settingPrefs[0].setElement(Preferences.isShowUnit);
        settingPrefs[0].addListener(OnShowUnitChangeEvent);

        // Preferences.RoundingType is stored as 1 or 2 while the element uses a zero-based index,
        // so 1 shows as 0 and 2 as 1; OnRoundChangeEvent maps it back.
        settingPrefs[1].setElement(Preferences.RoundingType - 1);
        settingPrefs[1].addListener(OnRoundChangeEvent);

        settingPrefs[2].setElement(Preferences.observeOrder);
        settingPrefs[2].addListener(OnObserveOrderChangeEvent);

        settingPrefs[3].addListener(OnOpenSettingsEvent);
        settingPrefs[4].addListener(OnCopyResultEvent);
        settingPrefs[5].setElement(Preferences.isAutoSaveInOL);
        settingPrefs[5].addListener(OnAutoBtnEvent);
        // The clear-file-list action belongs to the GameManagerHelper on HelpCanvas, so that
        // object must be in the scene when Start runs.
        settingPrefs[6].addListener(GameObject.Find("HelpCanvas").GetComponent<GameManagerHelper>().ClearFileList);

        GameManagerHelper.isMonitorRightSlide = false;

        // A pending record name wins over auto-save and default creation; the return skips the
        // default record entirely.
        if (Preferences.lastMessage != "")
        {
            LoadRecord(Preferences.lastMessage);
            return;
        }
        // A default record is built only when auto-save is off or no auto-save file is present.
        if (!Preferences.isAutoSaveInOL || !HasSaveFile)
            CreateDefaultRecord();
    }

    //------------关键方法---------
    void LoadSettingsFile()
    {
        // Copies the saved settings into the static LevelTraverse and LevelStation fields and
        // rebuilds the start and end name labels. Whatever happens, BestScore and LastScore are
        // non-null when it returns, which CreateDefaultRecord relies on when it calls
        // BestScore.Next().
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, Load does not fetch external resources that the document refers to.
        xmlDoc.XmlResolver = null;
        string fileUrl = Application.persistentDataPath + @"/Setting/" + fileName + ".xml";
        // Without a settings file, the LevelTraverse statics keep their current values and only
        // the missing labels are given defaults.
        if (!System.IO.File.Exists(fileUrl))
        {
            if (MenuItem.BestScore == null)
                MenuItem.BestScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("4lA="), "");
            if (MenuItem.LastScore == null)
                MenuItem.LastScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("9E0="), "");
            return;
        }
        try
        {
            xmlDoc.Load(fileUrl);
            // Children are read by position 0 to 15 in the order SaveSettingsFile writes them, and
            // their element names are never checked, so reordering the writer breaks this reader.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("Worksheet").ChildNodes;

            // A flag becomes true only when its attribute equals the text from
            // DecodeSettingsLoadText; any other text, including a differently cased value, gives
            // false.
            LevelTraverse.IsRecordMode = nodeList[0].Attributes["DataStyle"].Value == StringDecoder.DecodeSettingsLoadText("4nJ1ZQ==");
            LevelTraverse.IsCheckAndAlert = nodeList[1].Attributes["DataStyle"].Value == StringDecoder.DecodeSettingsLoadText("4nJ1ZQ==");
            LevelTraverse.Type = int.Parse(nodeList[2].Attributes["DataStyle"].Value);
            LevelTraverse.IsStationNumsAdjust = nodeList[3].Attributes["DataStyle"].Value == StringDecoder.DecodeSettingsLoadText("4nJ1ZQ==");
            LevelTraverse.LevelType = int.Parse(nodeList[4].Attributes["DataStyle"].Value);
            // double.Parse uses the current culture, and SaveSettingsFile writes with ToString
            // under the current culture, so a file only reads back reliably under the culture that
            // wrote it.
            LevelTraverse.BackRuleK = double.Parse(nodeList[5].Attributes["DataStyle"].Value);
            LevelTraverse.ForeRuleK = double.Parse(nodeList[6].Attributes["DataStyle"].Value);
            LevelTraverse.IsOpticalMicrometer = nodeList[7].Attributes["DataStyle"].Value == StringDecoder.DecodeSettingsLoadText("4nJ1ZQ==");
            LevelTraverse.Landforms = int.Parse(nodeList[8].Attributes["DataStyle"].Value);
            LevelTraverse.ReadingUnit = int.Parse(nodeList[9].Attributes["DataStyle"].Value);
            LevelTraverse.DigitalRepeatTimes = int.Parse(nodeList[10].Attributes["DataStyle"].Value);
            LevelTraverse.isCaluclateMode = nodeList[11].Attributes["DataStyle"].Value == StringDecoder.DecodeSettingsLoadText("4nJ1ZQ==");
            string prefix = nodeList[12].Attributes["DataStyle"].Value;
            string suffix = nodeList[13].Attributes["DataStyle"].Value;

            // A pair that is empty on both sides falls back to the default start label instead of
            // a blank prefix.
            if (prefix == "" && suffix == "")
                MenuItem.BestScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("4lA="), "");
            else
                MenuItem.BestScore = new NumberedLabel(prefix, suffix);

            prefix = nodeList[14].Attributes["DataStyle"].Value;
            suffix = nodeList[15].Attributes["DataStyle"].Value;
            if (prefix == "" && suffix == "")
                MenuItem.LastScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("9E0="), "");
            else
                MenuItem.LastScore = new NumberedLabel(prefix, suffix);

            // The same three assignments end applySettings, so stations pick up the loaded level
            // mode and repeat count.
            LevelStation.Mode = 4;
            LevelStation.IsDigital = LevelTraverse.IsDigitalMode;
            LevelStation.DigitalRepeatTimes = LevelTraverse.DigitalRepeatTimes;
        }
        catch (Exception e)
        {
            // Any missing node, missing attribute or parse error deletes the file so the next load
            // uses defaults; fields assigned before the failing node keep their new values.
            System.IO.File.Delete(fileUrl);
            if (MenuItem.BestScore == null)
                MenuItem.BestScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("4lA="), "");
            if (MenuItem.LastScore == null)
                MenuItem.LastScore = new NumberedLabel(StringDecoder.DecodeSettingsLoadText("9E0="), "");
            Debug.Log(string.Format("slideChange error {0}", e));
        }
    }

    void SaveSettingsFile()
    {
        // Writes sixteen children under a Worksheet root in exactly the order LoadSettingsFile
        // reads them, and OnDestroy depends on the last four being the label parts.
        XmlDocument xmlDoc = new XmlDocument();
        string fileUrl = Application.persistentDataPath + StringDecoder.DecodeSettingsSaveText("") + fileName + StringDecoder.DecodeSettingsSaveText("");
        string filePath = Application.persistentDataPath + StringDecoder.DecodeSettingsSaveText("");

        // CreateDirectory is only called when the folder is missing, so the first save on a device
        // creates it.
        if (!System.IO.Directory.Exists(filePath))
        {
            System.IO.Directory.CreateDirectory(filePath);
        }

        XmlElement root = xmlDoc.CreateElement("Worksheet");
        xmlDoc.AppendChild(root);
        XmlElement element;

        element = xmlDoc.CreateElement("IsRecordMode");
        element.SetAttribute("DataStyle", LevelTraverse.IsRecordMode.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("IsCheckAndAlert");
        element.SetAttribute("DataStyle", LevelTraverse.IsCheckAndAlert.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("Type");
        element.SetAttribute("DataStyle", LevelTraverse.Type.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("IsStationNumsAdjust");
        element.SetAttribute("DataStyle", LevelTraverse.IsStationNumsAdjust.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("LevelType");
        element.SetAttribute("DataStyle", LevelTraverse.LevelType.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("BackRuleK");
        element.SetAttribute("DataStyle", LevelTraverse.BackRuleK.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("ForeRuleK");
        element.SetAttribute("DataStyle", LevelTraverse.ForeRuleK.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("IsOpticalMicrometer");
        element.SetAttribute("DataStyle", LevelTraverse.IsOpticalMicrometer.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("Landforms");
        element.SetAttribute("DataStyle", LevelTraverse.Landforms.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("ReadingUnit");
        element.SetAttribute("DataStyle", LevelTraverse.ReadingUnit.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("DigitalRepeatTimes");
        element.SetAttribute("DataStyle", LevelTraverse.DigitalRepeatTimes.ToString());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("isCaluclateMode");
        element.SetAttribute("DataStyle", LevelTraverse.isCaluclateMode.ToString());
        root.AppendChild(element);

        // These four prefix/suffix entries must stay last: OnDestroy finds them by counting back
        // from the end of the child list.
        element = xmlDoc.CreateElement("StartName");
        element.SetAttribute("DataStyle", MenuItem.BestScore.Prefix);
        root.AppendChild(element);

        element = xmlDoc.CreateElement("StartMRName");
        element.SetAttribute("DataStyle", MenuItem.BestScore.Suffix);
        root.AppendChild(element);

        element = xmlDoc.CreateElement("EndName");
        element.SetAttribute("DataStyle", MenuItem.LastScore.Prefix);
        root.AppendChild(element);

        element = xmlDoc.CreateElement("EndMRName");
        element.SetAttribute("DataStyle", MenuItem.LastScore.Suffix);
        root.AppendChild(element);
        xmlDoc.Save(fileUrl);
    }

    /// <summary>
    /// 点击“+”号。添加普通站
    /// </summary>
    private void onAddStationEvent()
    {
        // Inserts the new station just before the last station. Example: [begin, s1, s2, end] has
        // count 4, so Insert at 2 gives [begin, s1, new, s2, end]; count is then 5 and
        // SetSiblingIndex(2) moves the new toggle, created last under verticalTrans, to the same
        // place among its siblings.
        LevelStation newStation = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        calculator.addNewStation(newStation, null);
        MenuItem stationContainer = new MenuItem(3, InstantiateStationItem(), newStation, null, true);
        stationList.Insert(stationAmounts - 2, stationContainer);
        stationContainer.Toggle.transform.SetSiblingIndex(stationAmounts - 3);

        // Selecting the new toggle makes it the current page.
        stationContainer.Toggle.isOn = true;
        // From the sixth item on, each addition shifts the panel 160 units left, so the panel
        // drifts further with every station added.
        if (stationAmounts > 5)
        {
            RectTransform oneTrans = verticalTrans as RectTransform;
            oneTrans.position = new Vector3(oneTrans.position.x - 160f, oneTrans.position.y, oneTrans.position.z);
        }
        // Index count-2 is the last station (s2 in the example); its label is refreshed because a
        // station now sits before it.
        stationList[stationAmounts - 2].UpdateLabel();
    }

    public void RemoveSelectedStation()
    {
        // i ends as the index of the first toggled item, or equals stationAmounts when none is on.
        int i = 0;
        foreach (MenuItem station in stationList)
        {
            if (station.Toggle.isOn)
                break;
            i++;
        }
        // Refuses the begin point (i 0), the end point (count-1) and the no-selection case
        // (count), so only the items between can be removed.
        if (i < 1 || i >= stationAmounts - 1)
            return;

        // The previous item is selected before removal so that a toggle is still on once the
        // removed one is gone.
        stationList[i].Toggle.isOn = false;
        stationList[i - 1].Toggle.isOn = true;
        // The calculator removes the station by its Number, and then the toggle object and list
        // entry go. Example: with [begin, s1, new, s2, end] and new selected, i is 2 and the list
        // becomes [begin, s1, s2, end].
        calculator.removeStation(stationList[i].Station.Number);

        stationList[i].RemoveToggle();
        stationList.RemoveAt(i);
        // Only items from the removed position onward are relabeled, since the ones before it keep
        // their places.
        for (int j = i; j < stationAmounts; j++)
            stationList[j].UpdateLabel();
    }

    void smallResultOutput()
    {
        // Joins resultLines with the DecodeSmallResultText separator and puts none after the last
        // line; an empty list leaves the text empty.
        smallResultText.text = "";
        for (int i = 0; i < resultLines.Count; i++)
        {
            if (i == resultLines.Count - 1)
            {
                smallResultText.text += resultLines[i];
            }
            else
            {
                smallResultText.text += resultLines[i] + StringDecoder.DecodeSmallResultText("GQ==");
            }
        }
    }

    void Calculate()
    {
        resultLines = new List<string>();
        // Read before calculate runs, so it reflects the station states as entered.
        isMulDistribution = calculator.AllStationsNormal();
        // Passes false and fills the fresh list by reference, then shows the summary view.
        calculator.calculate(ref resultLines, false);
        SwitchScreen(ScreenState.SmallResultOutput);
    }

    void clearAllInputShow()
    {
        // The current page's children are cleared only when a page exists; the input root is
        // hidden either way.
        if (currentPanel != null)
        {
            currentPanel.ClearChildren();
        }
        inputTrans.gameObject.SetActive(false);
    }

    void clearAllResultShow()
    {
        // Starts at 1 so the first child stays as a kept row. Destroy only takes effect at the end
        // of the frame, so childCount does not shrink during the loop and indexing stays valid.
        for (int i = 1; i < resultTrans.childCount; i++)
        {
            GameObject.Destroy(resultTrans.GetChild(i).gameObject);
        }
        resultTrans.gameObject.SetActive(false);
    }

    void clearAllBigResultShow()
    {
        // Same rule as clearAllResultShow: child 0 stays, and the rest are destroyed at the end of
        // the frame.
        for (int i = 1; i < bigResultTrans.childCount; i++)
        {
            GameObject.Destroy(bigResultTrans.GetChild(i).gameObject);
        }
        bigResultTrans.gameObject.SetActive(false);
    }

    private void ResetStationFlags()
    {
        // Sets RecordType 1 on every station except the last one, and only when the last Calculate
        // found all stations normal.
        if (isMulDistribution)
        {
            for (int i = 0; i < calculator.StationCount - 1; i++)
                calculator.Stations[i].RecordType = 1;
        }
    }

    void SwitchScreen(ScreenState status)
    {
        // The field is set before the switch, so it already holds the new state while the branch
        // below runs.
        this.status = status;
        switch (this.status)
        {
            case ScreenState.InputData:
                // Going back to input clears both result views, puts the add-station action back
                // on the printer button, turns horizontal scrolling off and selects the begin
                // point item.
                ResetStationFlags();
                clearAllResultShow();
                clearAllBigResultShow();
                inputTrans.gameObject.SetActive(true);
                changementImg.sprite = sprites[0];
                printerBtn.onClick.RemoveAllListeners();
                printerBtn.onClick.AddListener(onAddStationEvent);
                enterBtn.gameObject.SetActive(true);
                smallResultText.gameObject.SetActive(false);
                scrollRect.horizontal = false;
                scrollRect.horizontalScrollbar = null;
                scrollRect.content = inputTrans;
                scrollbar.gameObject.SetActive(false);
                verticalTrans.parent.gameObject.SetActive(true);
                stationList[0].Toggle.isOn = true;
                break;
            case ScreenState.SmallResultOutput:
                enterBtn.gameObject.SetActive(false);
                smallResultText.gameObject.SetActive(true);
                verticalTrans.parent.gameObject.SetActive(false);
                // Needs currentPanel to be non-null: the toggle of the page being edited is
                // switched off before the results are built.
                currentPanel.screenData.Toggle.isOn = false;
                ShowResultsPanel();
                smallResultOutput();
                break;
            case ScreenState.BigResultOutput:
                // ShowBigResult applies the license check itself and may return without changing
                // the view.
                ShowBigResult();
                break;
        }
    }

    public void OnBackClicked()
    {
        // From the input view, back leaves this scene after setting MainManager.nodeID; from
        // either result view it only returns to input.
        if (status == ScreenState.InputData)
        {
            MainManager.nodeID = StringDecoder.DecodeBackText("cTU=");
            SceneManager.LoadScene(StringDecoder.DecodeBackText(""));
            return;
        }
        SwitchScreen(ScreenState.InputData);
    }

    public void ShowResultsPanel()
    {
        // Shows the summary table, with the printer button now opening the detailed table, and
        // adds one three-field row for each line of ConsoleHeightTable. It does not set status, so
        // a switch from the detailed view leaves status at BigResultOutput.
        changementImg.sprite = sprites[1];
        printerBtn.onClick.RemoveAllListeners();
        printerBtn.onClick.AddListener(ShowBigResult);
        scrollbar.gameObject.SetActive(false);
        clearAllInputShow();
        clearAllBigResultShow();
        resultTrans.gameObject.SetActive(true);

        scrollRect.horizontal = false;
        scrollRect.horizontalScrollbar = null;
        scrollRect.content = resultTrans;
        string[] temArr = calculator.ConsoleHeightTable();
        for (int i = 0, Length = temArr.Length; i < Length; i++)
        {
            LevelInfoPanel temp = new LevelInfoPanel(InstantiateResultItem(), 3);
            temp.SetThreeFieldsFromText(temArr[i]);
        }
    }

    public void ShowBigResult()
    {
        // When getLicenseLevel returns 6, a senior account gets a dialog whose button calls
        // ShowContactPanelCheck, other accounts get the recharge dialog, and no table is built.
        if (getLicenseLevel() == 6)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent("试用版", "测试感觉怎么样啊");
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find("MainManager").GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        // Set here as well as in SwitchScreen, because the printer button calls this method
        // directly.
        status = ScreenState.BigResultOutput;

        changementImg.sprite = sprites[2];
        printerBtn.onClick.RemoveAllListeners();
        printerBtn.onClick.AddListener(ShowResultsPanel);
        scrollbar.gameObject.SetActive(true);
        clearAllInputShow();
        clearAllResultShow();
        bigResultTrans.gameObject.SetActive(true);

        scrollRect.horizontal = true;
        scrollRect.horizontalScrollbar = scrollbar;
        scrollRect.content = bigResultTrans;
        // One seven-field row is added for each line of ConsoleDetailedAdjustmentTable, and the
        // printer button now leads back to the summary.
        string[] temArr = calculator.ConsoleDetailedAdjustmentTable();
        for (int i = 0, Length = temArr.Length; i < Length; i++)
        {
            LevelInfoPanel temp = new LevelInfoPanel(InstantiateDetailRow(), 7);
            temp.SetSevenFieldsFromText(temArr[i]);
        }
    }

    public void ShowDetailTexts()
    {
        // Instantiates a prefab under the detailed content and fills seven named Text children
        // with fixed text from DecodeDetailText.
        GameObject detail = GameObject.Instantiate(Resources.Load<GameObject>(StringDecoder.DecodeDetailText("")));
        detail.transform.SetParent(bigResultTrans, false);
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
        detail.transform.Find(StringDecoder.DecodeDetailText("")).GetComponent<Text>().text = StringDecoder.DecodeDetailText("");
    }

    public void OnInputDataClicked()
    {
        // Asks for the PreCorrection value, pre-filled with the current one rounded to 4 places.
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.DecodeInputDialogText(""), StringDecoder.DecodeInputDialogText(""), StringDecoder.DecodeInputDialogText("PG0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(calculator.PreCorrection, 4, true);
        dialog.addConfirmListener(() =>
        {
            double value = 0d;
            // TryParse leaves value at 0 when the text is not a number, so bad input sets
            // PreCorrection to 0 before the recalculation.
            double.TryParse(inputField.text, out value);
            calculator.PreCorrection = value;
            Calculate();
        });
    }

    //-------------------Container----------------------
    public GameObject InstantiateStationItem()
    {
        // Loads the prefab from Resources on every call and parents it with worldPositionStays
        // false, so its layout follows verticalTrans.
        GameObject station = GameObject.Instantiate(Resources.Load<GameObject>("Component/StationContainer"));
        station.transform.SetParent(verticalTrans, false);
        return station;
    }

    public GameObject InstantiateResultItem()
    {
        // Uses the same station prefab as the input list, parented under the summary content.
        GameObject station = GameObject.Instantiate(Resources.Load<GameObject>("Component/StationContainer"));
        station.transform.SetParent(resultTrans, false);
        return station;
    }

    public GameObject InstantiateDetailRow()
    {
        // The row is parented under the detailed content that clearAllBigResultShow empties.
        GameObject station = GameObject.Instantiate(Resources.Load<GameObject>(StringDecoder.DecodeDetailRowText("")));
        station.transform.SetParent(bigResultTrans, false);
        return station;
    }

    void BuildSettingsDialog()
    {
        // Loaded first so that the values shown below match the settings file, and so that
        // BestScore and LastScore exist.
        LoadSettingsFile();
        settingsDialog = new MessageDialog(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("ebiu5Yqp5paH5qGj"), true);
        // SceneBuilder.ScrollView points at the dialog while it is open; OnSettingsConfirmEvent
        // points it back at the main scroll view.
        SceneBuilder.ScrollView = settingsDialog.Content.GetComponentInParent<ScrollRect>();
        settingsDialog.addConfirmListener(OnSettingsConfirmEvent);
        // The cancel button opens an external URL with Application.OpenURL instead of closing the
        // dialog.
        settingsDialog.addCancelListener(() => Application.OpenURL(StringDecoder.DecodeLinkText("")));
        settingItems = new SettingItem[12];
        settingItems[0] = settingsDialog.addTitle(StringDecoder.DecodeSettingsText(""));
        settingItems[1] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("eomL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.DecodeSettingsText(""));
        settingItems[2] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), null);
        settingItems[3] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("epivfOWQpg=="), StringDecoder.DecodeSettingsText("eqOA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        settingItems[4] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""));
        settingItems[5] = settingsDialog.addInputField(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("8W0="));
        settingItems[6] = settingsDialog.addInputField(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("8W0="));
        settingItems[7] = settingsDialog.addInputField(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("eqyh"));
        settingItems[8] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""));
        settingItems[9] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("epivfOWQpg=="), StringDecoder.DecodeSettingsText("UpRo4omkNS4wfM6UaOKJpDUuMA=="));
        settingItems[10] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText("ebmz5Y6ffOWxseWMug=="), StringDecoder.DecodeSettingsText(""));
        settingItems[11] = settingsDialog.addDropdown(StringDecoder.DecodeSettingsText(""), StringDecoder.DecodeSettingsText(""), null);
        // From here until the flag is set again, calls to OnCalculateModeChangeEvent change the
        // items without showing a toast.
        settingsReady = false;

        if (LevelTraverse.isCaluclateMode)
        {
            settingItems[1].SelectedIndex = 1;
            settingItems[1].Text = StringDecoder.DecodeSettingsText("");
        }
        else
        {
            settingItems[1].SelectedIndex = 0;
            settingItems[1].Text = StringDecoder.DecodeSettingsText("eomL6JaE5qih5byP");
        }
        // Called directly so that items 7 and 11 get their enabled state for the loaded mode; no
        // listener is attached yet.
        OnCalculateModeChangeEvent(settingItems[1].SelectedIndex);

        // Type 1 shows as index 0 and any other value as index 1; applySettings stores index+1, so
        // a value other than 1 or 2 becomes 2 after a confirm.
        if (LevelTraverse.Type == 1)
        {
            settingItems[2].SelectedIndex = 0;
            settingItems[2].Text = StringDecoder.DecodeSettingsText("");
        }
        else
        {
            settingItems[2].SelectedIndex = 1;
            settingItems[2].Text = StringDecoder.DecodeSettingsText("");
        }

        if (LevelTraverse.IsCheckAndAlert)
        {
            settingItems[3].SelectedIndex = 0;
            settingItems[3].Text = StringDecoder.DecodeSettingsText("epiv");
        }
        else
        {
            settingItems[3].SelectedIndex = 1;
            settingItems[3].Text = StringDecoder.DecodeSettingsText("eZCm");
        }

        // LevelType 1 to 4 maps to index 0 to 3; any other value leaves the dropdown at its
        // default.
        switch (LevelTraverse.LevelType)
        {
            case 1:
                settingItems[4].SelectedIndex = 0;
                settingItems[4].Text = StringDecoder.DecodeSettingsText("2FMz");
                break;
            case 2:
                settingItems[4].SelectedIndex = 1;
                settingItems[4].Text = StringDecoder.DecodeSettingsText("");
                break;
            case 3:
                settingItems[4].SelectedIndex = 2;
                settingItems[4].Text = StringDecoder.DecodeSettingsText("2FMx");
                break;
            case 4:
                settingItems[4].SelectedIndex = 3;
                settingItems[4].Text = StringDecoder.DecodeSettingsText("");
                break;
        }
        // Called directly so that the K inputs and the repeat-count input get their enabled state
        // for the loaded level type.
        onLevelChangeEvent(settingItems[4].SelectedIndex);

        // string.Concat formats the doubles with the current culture, matching the double.TryParse
        // in applySettings.
        settingItems[5].Text = string.Concat(LevelTraverse.BackRuleK);
        settingItems[6].Text = string.Concat(LevelTraverse.ForeRuleK);
        settingItems[7].Text = string.Concat(LevelTraverse.DigitalRepeatTimes);

        // ReadingUnit 1 to 3 maps to index 0 to 2; other values leave the dropdown unchanged.
        switch (LevelTraverse.ReadingUnit)
        {
            case 1:
                settingItems[8].SelectedIndex = 0;
                settingItems[8].Text = StringDecoder.DecodeSettingsText("8W0=");
                break;
            case 2:
                settingItems[8].SelectedIndex = 1;
                settingItems[8].Text = StringDecoder.DecodeSettingsText("/20=");
                break;
            case 3:
                settingItems[8].SelectedIndex = 2;
                settingItems[8].Text = StringDecoder.DecodeSettingsText("+G0=");
                break;
        }

        if (LevelTraverse.Landforms == 1)
        {
            settingItems[10].SelectedIndex = 0;
            settingItems[10].Text = StringDecoder.DecodeSettingsText("ebmz5Y6f");
        }
        else
        {
            settingItems[10].SelectedIndex = 1;
            settingItems[10].Text = StringDecoder.DecodeSettingsText("ebGx5Yy6");
        }

        if (LevelTraverse.IsStationNumsAdjust)
        {
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.DecodeSettingsText("");
        }
        else
        {
            settingItems[11].SelectedIndex = 1;
            settingItems[11].Text = StringDecoder.DecodeSettingsText("");
        }

        // Listeners are attached only after all the initial values are set. Item 9 is hidden, but
        // applySettings still reads its selected index.
        settingItems[1].addIndexListener(OnCalculateModeChangeEvent);
        settingItems[2].addIndexListener(OnRouteTypeChangeEvent);
        settingItems[4].addIndexListener(onLevelChangeEvent);
        settingItems[7].addTextListener(DigitalRepeatEvent);
        settingItems[9].Root.SetActive(false);
        settingsReady = true;
    }

    private void OnCalculateModeChangeEvent(int mode)
    {
        // This writes LevelTraverse.isCaluclateMode at once, before any confirm. Mode 1 locks the
        // repeat count and forces station-count adjustment to index 0 with the item locked.
        if (mode == 1)
        {
            LevelTraverse.isCaluclateMode = true;
            settingItems[7].setInteractable(false);
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.DecodeModeText("");
            settingItems[11].setInteractable(false);
            if (settingsReady)
            {
                new ToastMessage(StringDecoder.DecodeModeText(""), false);
            }
        }
        else
        {
            LevelTraverse.isCaluclateMode = false;
            settingItems[11].setInteractable(true);
            // Leaving mode 1 unlocks the repeat count only for a digital level.
            if (calculator.getIsDigitalLevel())
            {
                settingItems[7].setInteractable(true);
            }
        }
    }

    private void DigitalRepeatEvent(string text)
    {
        // Accepts 1 to 5; empty, unparsable or out-of-range text becomes 1 with a warning toast.
        // Example: "3" is kept as 3, while "7" and "abc" both give 1.
        int temp = 0;
        int.TryParse(text, out temp);
        if (!(temp > 0 && temp < 6))
        {
            temp = 1;
            new ToastMessage("重复次数应不小于1且应小于6", true);
        }
        // Both statics change at once, without a confirm, and every station resizes its repeat
        // data to the new count.
        LevelTraverse.DigitalRepeatTimes = temp;
        LevelStation.DigitalRepeatTimes = temp;
        foreach (LevelStation station in calculator.Stations)
        {
            station.ResizeRepeatData();
        }
    }

    private void onLevelChangeEvent(int index)
    {
        // The new LevelType is stored first, because IsDigitalMode is read straight after it and
        // must reflect the new choice.
        LevelTraverse.LevelType = index + 1;
        // A digital level locks both K inputs, unlocks the repeat count and resizes each station's
        // repeat data; any other level does the opposite and resizes nothing.
        if (LevelTraverse.IsDigitalMode)
        {
            settingItems[5].setInteractable(false);
            settingItems[6].setInteractable(false);
            settingItems[7].setInteractable(true);
            foreach (LevelStation station in calculator.Stations)
            {
                station.ResizeRepeatData();
            }
        }
        else
        {
            settingItems[5].setInteractable(true);
            settingItems[6].setInteractable(true);
            settingItems[7].setInteractable(false);
        }
    }

    private void OnRouteTypeChangeEvent(int selectedIndex)
    {
        // Index 0 makes the begin and end items types 1 and 2, links them as each other's parent
        // and copies the begin point's value and name onto the end point. This acts on the menu
        // items at once, while LevelTraverse.Type only changes in applySettings.
        if (selectedIndex == 0)
        {
            stationList[0].MenuType = 1;
            stationList[stationAmounts - 1].MenuType = 2;
            stationList[stationAmounts - 1].ParentItem = stationList[0];
            stationList[0].ParentItem = stationList[stationAmounts - 1];

            stationList[stationAmounts - 1].ItemInfo.Value = stationList[0].ItemInfo.Value;
            stationList[stationAmounts - 1].ItemInfo.Name = stationList[0].ItemInfo.Name;
            return;
        }
        // Any other index makes them types 4 and 5 and unlinks them. The end name becomes "s+", or
        // the DecodeRouteText name when the begin point is already "s+", so the two names never
        // match.
        stationList[0].MenuType = 4;
        stationList[stationAmounts - 1].MenuType = 5;
        stationList[stationAmounts - 1].ParentItem = null;
        stationList[0].ParentItem = null;
        if (stationList[0].ItemInfo.Name == "s+")
        {
            stationList[stationAmounts - 1].ItemInfo.Name = StringDecoder.DecodeRouteText("/k0uQQ==");
            return;
        }
        stationList[stationAmounts - 1].ItemInfo.Name = "s+";
    }

    private void applySettings()
    {
        // Each dropdown index is stored as a flag or as index+1, the reverse of the mapping used
        // in BuildSettingsDialog.
        if (settingItems[1].SelectedIndex == 0)
            LevelTraverse.isCaluclateMode = false;
        else
            LevelTraverse.isCaluclateMode = true;
        LevelTraverse.Type = settingItems[2].SelectedIndex + 1;
        if (settingItems[3].SelectedIndex == 0)
            LevelTraverse.IsCheckAndAlert = true;
        else
            LevelTraverse.IsCheckAndAlert = false;
        LevelTraverse.LevelType = settingItems[4].SelectedIndex + 1;
        double temp = 0d;
        // TryParse sets temp to 0 when the text does not parse, so a blank K field is stored as 0.
        double.TryParse(settingItems[5].Text, out temp);
        LevelTraverse.BackRuleK = temp;
        double.TryParse(settingItems[6].Text, out temp);
        LevelTraverse.ForeRuleK = temp;
        int repeatTimes;
        int.TryParse(settingItems[7].Text, out repeatTimes);
        // Uses the same 1 to 5 range as DigitalRepeatEvent, but falls back to 1 without a toast.
        if (repeatTimes <= 0 || repeatTimes >= 6)
            repeatTimes = 1;
        LevelTraverse.DigitalRepeatTimes = repeatTimes;
        LevelTraverse.ReadingUnit = settingItems[8].SelectedIndex + 1;
        if (settingItems[9].SelectedIndex == 0)
            LevelTraverse.IsOpticalMicrometer = true;
        else
            LevelTraverse.IsOpticalMicrometer = false;
        LevelTraverse.Landforms = settingItems[10].SelectedIndex + 1;
        if (settingItems[11].SelectedIndex == 0)
            LevelTraverse.IsStationNumsAdjust = true;
        else
            LevelTraverse.IsStationNumsAdjust = false;
        LevelStation.Mode = 4;
        LevelStation.IsDigital = LevelTraverse.IsDigitalMode;
        LevelStation.DigitalRepeatTimes = LevelTraverse.DigitalRepeatTimes;
        // Runs after all the statics are updated so that the calculator starts from the new
        // values.
        calculator.setInitialParas();
    }

    private void OnSettingsConfirmEvent()
    {
        // Order matters: the settings are applied before they are saved, so the file holds the
        // confirmed values, and the scroll view is pointed back before the stations are redrawn.
        applySettings();
        SaveSettingsFile();
        settingsDialog.close();
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.DecodeScrollText("")).GetComponent<ScrollRect>();
        refreshStations();
    }

    private void refreshStations()
    {
        // Relabels every item, then makes the current page redraw its record table.
        ShowAllStations();
        ShowRecordTable();
    }

    public void ShowAllStations()
    {
        foreach (MenuItem item in stationList)
        {
            item.UpdateLabel();
        }
    }

    public void ShowRecordTable()
    {
        // Needs a current page; this throws when MenuItem.CurrentPage is null.
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    public void ScheduleRefresh()
    {
        // Invoke finds the method by the name that DecodeRefreshText returns and calls it after
        // 0.05 seconds, so that name must match a method on this component.
        Invoke(StringDecoder.DecodeRefreshText(""), 0.05f);
    }

    public void setHierarchy()
    {
        currentPanel.setHierarchy();
    }

    //===============static摘要==============
    void OnShowUnitChangeEvent(bool isShow)
    {
        // The preference is stored at once, but only the input view's current page is updated
        // right away; the toast is shown in every view.
        Preferences.isShowUnit = isShow;

        if (status == ScreenState.InputData)
            currentPanel.ApplyUnitVisibility();
        new ToastMessage("输入页面已更新", false);
    }

    private void OnRoundChangeEvent(int selectedIndex)
    {
        // Index 0 stores rounding type 1 and anything else stores 2. Each branch shows its own
        // toast, and one more toast follows in both cases.
        if (selectedIndex == 0)
        {
            Preferences.RoundingType = 1;
            new ToastMessage(StringDecoder.DecodeRoundingText(""), false);
        }
        else
        {
            Preferences.RoundingType = 2;
            new ToastMessage(StringDecoder.DecodeRoundingText(""), false);
        }
        new ToastMessage(StringDecoder.DecodeRoundingText(""), false);
    }

    private void OnObserveOrderChangeEvent(int selectedIndex)
    {
        // Stores the raw index, then reorders the current page at once, so a current page must
        // exist.
        Preferences.observeOrder = selectedIndex;
        currentPanel.setHierarchy();
        new ToastMessage(StringDecoder.DecodeOrderText(""), false);
    }

    void OnOpenSettingsEvent()
    {
        // Builds a new dialog and a new settingItems array on every open, then hides a child of a
        // named canvas.
        BuildSettingsDialog();
        GameObject.Find(StringDecoder.DecodeSettingsOpenText("gGFudmFz")).transform.Find(StringDecoder.DecodeSettingsOpenText("")).gameObject.SetActive(false);
    }

    void OnCopyResultEvent()
    {
        Transform canvasTransform = GameObject.Find(StringDecoder.DecodeCopyResultText("FGFudmFz")).transform;
        // A 6 from getLicenseLevel hides the popup and then shows either the contact dialog or the
        // recharge dialog; nothing is copied.
        if (getLicenseLevel() == 6)
        {
            canvasTransform.Find(StringDecoder.DecodeCopyResultText("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.DecodeCopyResultText(""), StringDecoder.DecodeCopyResultText(""));
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find(StringDecoder.DecodeCopyResultText("")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        // The calculator's output goes onto the system clipboard before the dialog opens; the
        // dialog's cancel button replaces the clipboard with fixed text and closes it.
        GUIUtility.systemCopyBuffer = calculator.outputStrs();
        MessageDialog resultDialog = new MessageDialog(true);
        resultDialog.Label.lineSpacing = 1.5f;
        resultDialog.setContent(StringDecoder.DecodeCopyResultText(""), StringDecoder.DecodeCopyResultText("sKGu5a6a"), StringDecoder.DecodeCopyResultText(""));
        resultDialog.addConfirmListener(() => resultDialog.close());
        resultDialog.addCancelListener(() =>
        {
            GUIUtility.systemCopyBuffer = StringDecoder.DecodeClipboardText("");
            new ToastMessage(StringDecoder.DecodeClipboardText(""), false);
            resultDialog.close();
        });
        canvasTransform.Find(StringDecoder.DecodeCopyResultText("")).gameObject.SetActive(false);
    }

    private void OnAutoBtnEvent(bool isOn)
    {
        // A 6 from getLicenseLevel puts the toggle back to off. Listeners are removed around
        // setElement(false) so the revert does not call this handler again, and this handler is
        // added back afterwards.
        if (getLicenseLevel() == 6)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.DecodeAutoSaveText(""), StringDecoder.DecodeAutoSaveText(""));
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
            }
            else
            {
                GameObject.Find(StringDecoder.DecodeAutoSaveText("")).GetComponent<MusicManager>().ShowRechargeDialog();
            }
            settingPrefs[5].removeAllListeners();
            settingPrefs[5].setElement(false);
            GameObject.Find(StringDecoder.DecodeAutoSaveText("uGFudmFz")).transform.Find(StringDecoder.DecodeAutoSaveText("")).gameObject.SetActive(false);
            settingPrefs[5].addListener(OnAutoBtnEvent);
            return;
        }
        // With a high enough level, the preference follows the toggle, and a toast appears only
        // when auto-save is turned on.
        Preferences.isAutoSaveInOL = isOn;

        if (isOn)
            new ToastMessage(StringDecoder.DecodeAutoSaveText("E4eq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
    }

    private int getLicenseLevel()
    {
        try
        {
            // Returns 9 only when the stored key exists, six characters of the account token
            // starting at index 2 equal six characters drawn from the device identifier and stored
            // values, and CodeUtil.ValidateCode succeeds. Any mismatch, or any exception such as a
            // too-short string, ends at the 6 below.
            if (ObscuredPrefs.HasKey(StringDecoder.DecodeLicenseText("")))
            {
                string strDog = Preferences.AccountToken;
                string tempStr = strDog.Substring(2, 6);
                string Uuid = SystemInfo.deviceUniqueIdentifier;
                string lastDigits = ObscuredPrefs.GetInt(StringDecoder.DecodeLicenseText("2G9udGg="), 0).ToString();
                string tempIndentOfSth = Uuid.ToLower().Substring(8, 1) + ObscuredPrefs.GetString("SecurityKey", "")[3].ToString()
                    + Uuid.ToUpper().Substring(3, 1) + ObscuredPrefs.GetInt("SecurityKey", 0).ToString().Substring(0, 1)
                    + lastDigits.Substring(lastDigits.Length - 1, 1)
                    + Uuid.ToLower().Substring(0, 1);
                if (tempStr == tempIndentOfSth && CodeUtil.ValidateCode("SecurityKey", strDog, ObscuredPrefs.GetString("SecurityKey", "")))
                {
                    return 9;
                }
            }
        }
        catch (Exception)
        {
        }
        return 6;
    }

    //--------------------------------
    public void SaveRecordFile()
    {
        // Does nothing when auto-save is off, so OnDestroy can call it without checking.
        if (!Preferences.isAutoSaveInOL)
            return;
        XmlDocument xmlDoc = new XmlDocument();
        // ToFileTime gives the current local time as a count of 100-nanosecond intervals, stored
        // as a plain number.
        string systemDateTime = System.DateTime.Now.ToFileTime().ToString();
        string fileUrl = Application.persistentDataPath + StringDecoder.DecodeRecordSaveText("EUF1dG8=");
        string fullFileName = fileUrl + StringDecoder.DecodeRecordSaveText("EQ==") + fileName + StringDecoder.DecodeRecordSaveText("");

        if (!System.IO.Directory.Exists(fileUrl))
            System.IO.Directory.CreateDirectory(fileUrl);

        XmlElement root = xmlDoc.CreateElement(StringDecoder.DecodeRecordSaveText("bWF2ZUZpbGU="));
        root.SetAttribute(StringDecoder.DecodeRecordSaveText("anlwZQ=="), fileName);
        root.SetAttribute(StringDecoder.DecodeRecordSaveText("anlwZVN0cg=="), remark);
        root.SetAttribute(StringDecoder.DecodeRecordSaveText("bXByaXRlU3Ry"), memo);
        root.SetAttribute(StringDecoder.DecodeRecordSaveText("emF0ZQ=="), systemDateTime);
        root.SetAttribute("ArriveTitle", StringDecoder.DecodeRecordSaveText(""));
        xmlDoc.AppendChild(root);

        // Children go in the order LoadRecord reads them: index 0 holds the calculator's output
        // text, and indices 1 to 4 hold the start and end label parts.
        XmlElement element = xmlDoc.CreateElement("Result");
        element.SetAttribute("Value", calculator.outputStrs());
        root.AppendChild(element);

        element = xmlDoc.CreateElement("StartName");
        element.SetAttribute("Value", MenuItem.BestScore.Prefix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement("StartMRName");
        element.SetAttribute("Value", MenuItem.BestScore.Suffix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement("EndName");
        element.SetAttribute("Value", MenuItem.LastScore.Prefix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement("EndMRName");
        element.SetAttribute("Value", MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        xmlDoc.Save(fullFileName);
    }

    public void ExportReportNamed(string value)
    {
        XmlDocument xmlDoc = new XmlDocument();
        string systemDateTime = System.DateTime.Now.ToFileTime().ToString();
        // The file name includes the current file time, so each export writes a new file instead
        // of replacing the last one.
        string fullFileName = Application.persistentDataPath + StringDecoder.DecodeExportText("") + fileName + StringDecoder.DecodeExportText("IA==") + systemDateTime + StringDecoder.DecodeExportText("");

        XmlElement root = xmlDoc.CreateElement(StringDecoder.DecodeExportText("XWF2ZUZpbGU="));
        // The caller's value is written as the first root attribute, ahead of the same fields that
        // SaveRecordFile writes.
        root.SetAttribute(StringDecoder.DecodeExportText(""), value);
        root.SetAttribute(StringDecoder.DecodeExportText(""), fileName);
        root.SetAttribute(StringDecoder.DecodeExportText(""), remark);
        root.SetAttribute(StringDecoder.DecodeExportText("XXByaXRlU3Ry"), memo);
        root.SetAttribute(StringDecoder.DecodeExportText("SmF0ZQ=="), systemDateTime);
        root.SetAttribute(StringDecoder.DecodeExportText(""), StringDecoder.DecodeExportText(""));
        xmlDoc.AppendChild(root);

        XmlElement element = xmlDoc.CreateElement(StringDecoder.DecodeExportText(""));
        element.SetAttribute(StringDecoder.DecodeExportText("WGFsdWU="), calculator.outputStrs());
        root.AppendChild(element);

        element = xmlDoc.CreateElement(StringDecoder.DecodeExportText(""));
        element.SetAttribute(StringDecoder.DecodeExportText("WGFsdWU="), MenuItem.BestScore.Prefix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement(StringDecoder.DecodeExportText(""));
        element.SetAttribute(StringDecoder.DecodeExportText("WGFsdWU="), MenuItem.BestScore.Suffix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement(StringDecoder.DecodeExportText(""));
        element.SetAttribute(StringDecoder.DecodeExportText("WGFsdWU="), MenuItem.LastScore.Prefix);
        root.AppendChild(element);
        element = xmlDoc.CreateElement(StringDecoder.DecodeExportText(""));
        element.SetAttribute(StringDecoder.DecodeExportText("WGFsdWU="), MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        xmlDoc.Save(fullFileName);
        new ToastMessage(StringDecoder.DecodeExportText(""), false);
    }

    public void LoadRecord(string value)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // Looks in the data folder first, and moves to the GameManagerHelper.TypeNumber subfolder
        // when Preferences.lastMessage contains that number after the DecodeRecordText prefix.
        string fileUrl = Application.persistentDataPath + @"/_sys_Data/Data/" + value;
        if (Preferences.lastMessage.Contains(StringDecoder.DecodeRecordText("3g==") + GameManagerHelper.TypeNumber))
            fileUrl = Application.persistentDataPath + @"/_sys_Data/Data/" + GameManagerHelper.TypeNumber + StringDecoder.DecodeRecordText("pw==") + value;
        // Has no try/catch, so a missing or malformed file throws out of this method and out of
        // Start.
        xmlDoc.Load(fileUrl);

        XmlNodeList nodeList = xmlDoc.SelectSingleNode(StringDecoder.DecodeRecordText("22F2ZUZpbGU=")).ChildNodes;

        #region  initialize all data container
        // Child 0 rebuilds the calculator from its text, and children 1 to 4 rebuild the two
        // labels.
        calculator = new LevelTraverse(nodeList[0].Attributes["Value"].Value);
        MenuItem.LevelCalculator = calculator;
        MenuItem.BestScore = new NumberedLabel(nodeList[1].Attributes["Value"].Value, nodeList[2].Attributes["Value"].Value);
        MenuItem.LastScore = new NumberedLabel(nodeList[3].Attributes["Value"].Value, nodeList[4].Attributes["Value"].Value);
        // Saved straight away so that the settings file carries the loaded record's label names.
        SaveSettingsFile();

        // Replaces the list created in Start; the begin item's menu type depends on the current
        // static LevelTraverse.Type.
        stationList = new List<MenuItem>();
        MenuItem beginItem = new MenuItem(LevelTraverse.Type == 1 ? 1 : 4, InstantiateStationItem(), null, calculator.StartPoint, false);
        stationList.Add(beginItem);

        for (int i = 0; i < calculator.StationCount; i++)
        {
            bool editable = true;
            // The first and last stations are built as not editable, and the ones between as
            // editable.
            if (i == 0 || i == calculator.StationCount - 1)
                editable = false;

            MenuItem item = new MenuItem(3, InstantiateStationItem(), calculator.Stations[i], null, editable);
            stationList.Add(item);
        }

        // Only Type 1 links the begin and end items to each other; any other type adds an unlinked
        // type-5 end item.
        if (LevelTraverse.Type == 1)
        {
            MenuItem endItem = new MenuItem(2, InstantiateStationItem(), null, calculator.EndPoint, false);
            stationList.Add(endItem);
            beginItem.ParentItem = endItem;
            endItem.ParentItem = beginItem;
        }
        else
        {
            MenuItem endItem = new MenuItem(5, InstantiateStationItem(), null, calculator.EndPoint, false);
            stationList.Add(endItem);
        }
        // Selecting the begin item makes it the current page, which later code that uses
        // currentPanel needs.
        beginItem.Toggle.isOn = true;
        #endregion

        new ToastMessage("加载成功", false);
    }

    public void LoadRecordFile()
    {
        // Same rebuild as LoadRecord, but the file is named from fileName and its root is
        // Worksheet.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string fileUrl = Application.persistentDataPath + @"/_sys_Data/Data/" + fileName + ".xml";
        xmlDoc.Load(fileUrl);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Worksheet").ChildNodes;

        calculator = new LevelTraverse(nodeList[0].Attributes["Value"].Value);
        MenuItem.LevelCalculator = calculator;

        MenuItem.BestScore = new NumberedLabel(nodeList[1].Attributes["Value"].Value, nodeList[2].Attributes["Value"].Value);
        MenuItem.LastScore = new NumberedLabel(nodeList[3].Attributes["Value"].Value, nodeList[4].Attributes["Value"].Value);
        SaveSettingsFile();

        #region  initialize all data container
        stationList = new List<MenuItem>();
        MenuItem beginItem = new MenuItem(LevelTraverse.Type == 1 ? 1 : 4, InstantiateStationItem(), null, calculator.StartPoint, false);
        stationList.Add(beginItem);
        for (int i = 0; i < calculator.StationCount; i++)
        {
            bool editable = true;
            if (i == 0 || i == calculator.StationCount - 1)
                editable = false;

            MenuItem item = new MenuItem(3, InstantiateStationItem(), calculator.Stations[i], null, editable);
            stationList.Add(item);
        }

        if (LevelTraverse.Type == 1)
        {
            MenuItem endItem = new MenuItem(2, InstantiateStationItem(), null, calculator.EndPoint, false);
            stationList.Add(endItem);
            beginItem.ParentItem = endItem;
            endItem.ParentItem = beginItem;
        }
        else
        {
            MenuItem endItem = new MenuItem(5, InstantiateStationItem(), null, calculator.EndPoint, false);
            stationList.Add(endItem);
        }
        beginItem.Toggle.isOn = true;
        #endregion
        new ToastMessage("加载成功", false);
    }

    public void CreateDefaultRecord()
    {
        // Builds a new traverse with one begin point, two stations and one end point.
        calculator = new LevelTraverse();
        MenuItem.LevelCalculator = calculator;

        // Runs before LevelTraverse.Type and BestScore are read below, since it loads the settings
        // file, which sets Type and guarantees the labels exist.
        BuildSettingsDialog();
        calculator.StartPoint = new LevelSegment(StringDecoder.DecodeNewRecordText("Bk0uQQ=="), 0d);

        // For Type 1 the end point takes the same name as the start point; for any other type it
        // is named "C".
        if (LevelTraverse.Type == 1)
            calculator.EndPoint = new LevelSegment(StringDecoder.DecodeNewRecordText("Bk0uQQ=="), 0d);
        else
            calculator.EndPoint = new LevelSegment("C", 0d);

        LevelStation firstStation = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        calculator.Stations.Add(firstStation);
        // The second station is named after the end point.
        LevelStation secondStation = new LevelStation(calculator.EndPoint.Name, 2, 3);
        calculator.Stations.Add(secondStation);

        MenuItem beginItem = new MenuItem(LevelTraverse.Type == 1 ? 1 : 4, InstantiateStationItem(), null, calculator.StartPoint, false);
        stationList.Add(beginItem);
        // Both default stations are built as not editable.
        MenuItem firstItem = new MenuItem(3, InstantiateStationItem(), firstStation, null, false);
        stationList.Add(firstItem);
        MenuItem secondItem = new MenuItem(3, InstantiateStationItem(), secondStation, null, false);
        stationList.Add(secondItem);
        MenuItem endItem = new MenuItem(LevelTraverse.Type == 1 ? 2 : 5, InstantiateStationItem(), null, calculator.EndPoint, false);
        stationList.Add(endItem);
        // As in LoadRecord, only Type 1 links the begin and end items.
        if (LevelTraverse.Type == 1)
        {
            beginItem.ParentItem = endItem;
            endItem.ParentItem = beginItem;
        }
        beginItem.Toggle.isOn = true;
    }

    private void OnDestroy()
    {
        // Rewrites the last four children of the settings file, by position, with the current
        // label parts, and then auto-saves the record.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        string fileUrl = Application.persistentDataPath + @"/Setting/" + fileName + ".xml";
        // A missing settings file returns here, before the auto-save and the static cleanup below.
        if (!System.IO.File.Exists(fileUrl))
            return;
        xmlDoc.Load(fileUrl);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Worksheet").ChildNodes; int count = nodeList.Count;
        // Positions count back from the end of the child list and so depend on SaveSettingsFile
        // writing the label parts last.
        nodeList[count - 4].Attributes["DataStyle"].Value = MenuItem.BestScore.Prefix;
        nodeList[count - 3].Attributes["DataStyle"].Value = MenuItem.BestScore.Suffix;
        nodeList[count - 2].Attributes["DataStyle"].Value = MenuItem.LastScore.Prefix;
        nodeList[count - 1].Attributes["DataStyle"].Value = MenuItem.LastScore.Suffix;
        xmlDoc.Save(fileUrl);

        SaveRecordFile();//自动保存
        // The static current item and the panel stack are cleared last, after both saves have read
        // from them.
        MenuItem.ClearCurrent();
        StationPanel.ClearScreenStack();
    }
}
