/*
 * Runs one levelling-survey screen. It builds a list of station rows from a named file, a saved
 * level or a default two-station layout, lets the user add and remove stations, edits calculation
 * settings in a dialog, and switches between data input, a compact height table and a wide detail
 * table. Start looks up the scene's UI, binds the popup menu items and then chooses how to fill
 * the level. The calculator, stationItems and the static MenuItem score labels are shared state
 * that each load path replaces together. Settings are written per level id by SaveSettings and
 * read back by index in LoadSettings. OnDestroy updates the stored score values and writes the
 * auto-save file.
 */
using UnityEngine;
using Algorithm;
using System.IO;
using UnityEngine.UI;
using System.Xml;
using InterfaceClass;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.Storage;
using ImageAdapt;

/// <summary>
/// One MonoBehaviour serves all the host interfaces listed here, so MenuItem, SceneBuilder and the
/// popup menu all call back into this single instance. MenuItem.Progress is pointed at it in Start.
/// </summary>
public class GameManager63 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    /// <summary>
    /// Rebuilt on every BuildSettingsDialog call; ApplySettings closes it after reading its
    /// controls.
    /// </summary>
    private MessageDialog settingsDialog;
    /// <summary>
    /// Slot 0 is a title. Slots 1 to 11 hold, in order: calculate mode, route type, check and
    /// alert, level type, back K, fore K, repeat times, reading unit, optical micrometer, landforms
    /// and station-count adjust. ReadSettingsFromItems and the interactable logic depend on these
    /// positions.
    /// </summary>
    private SettingItem[] settingItems;//所有设置界面项目按钮
    /// <summary>
    /// Slots used here: 0 show unit, 1 rounding, 2 observe order, 3 settings, 4 copy result, 5
    /// auto-save toggle, 6 clear file list.
    /// </summary>
    private PopContainerItem[] PopContainerItems;
    private Text resultText;
    /// <summary>
    /// False while BuildSettingsDialog fills the controls, so OnCalculateModeChanged shows its
    /// toast only for a change the user makes.
    /// </summary>
    private bool settingsReady;
    /// <summary>
    /// Set by Calculate from AllStationsFlagFree before the calculation runs, and read by
    /// ResetReadCounts when the screen returns to input.
    /// </summary>
    private bool isStationReset;
    private LevelSurveyCalculator calculator;
    /// <summary>
    /// Recreated on every Calculate call. ShowResultText joins it into resultText, so it must not
    /// be null when the small result view opens.
    /// </summary>
    private List<string> _testResultStrings;//测试结果展示
    /// <summary>
    /// Part of every settings, auto-save and save-as path, so each level id keeps its own files.
    /// </summary>
    private string _levelId;
    private ScreenState _currentMode;
    /// <summary>
    /// Index 0 is shown in input mode, 1 in the height table and 2 in the detail view.
    /// </summary>
    private Sprite[] goBackSprites;
    private string typeString;
    private string remark;
    /// <summary>
    /// A single ScrollRect whose content is swapped between fixtedInputArea, multiInputArea and
    /// computeArea as the mode changes.
    /// </summary>
    private ScrollRect inputArea;
    private Scrollbar inputAreaScrollBar;
    private RectTransform fixtedInputArea;
    private RectTransform multiInputArea;
    private RectTransform computeArea;
    private Transform stationRoot;
    private Button inputDataButton;
    private Button switchButton;
    private Image typeImage;
    /// <summary>
    /// Index 0 is always the start-point row and the last index is the end-point row, with station
    /// rows in between. newAddStation, RemoveSelectedStation and
    /// measurementType_dropdownvalueChanged index from both ends on that assumption.
    /// </summary>
    private List<MenuItem> stationItems;

    /// <summary>
    /// Setting this only records the mode. SwitchMode and ShowDetailView are what actually
    /// reconfigure the UI.
    /// </summary>
    public ScreenState State
    {
        get
        {
            return _currentMode;
        }

        set
        {
            _currentMode = value;
        }
    }

    /// <summary>
    /// Written into the root element of save-as and auto-save files.
    /// </summary>
    public string TypeString
    {
        get
        {
            return typeString;
        }

        set
        {
            typeString = value;
        }
    }

    /// <summary>
    /// Written into the root element of save-as and auto-save files, next to TypeString.
    /// </summary>
    public string Remark
    {
        get
        {
            return remark;
        }

        set
        {
            remark = value;
        }
    }

    /// <summary>
    /// Checks only whether the file exists under the persistent data path for the current level id.
    /// Its contents are not read here.
    /// </summary>
    public bool HasSavedFile
    {
        get
        {
            string path = Application.persistentDataPath + StringDecoder.cgh("ekF1dG8v") + _levelId + StringDecoder.cgh("");
            if (File.Exists(path))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Includes the start and end rows, so a level with two stations reports 4.
    /// </summary>
    private int ItemCount
    {
        get
        {
            return stationItems.Count;
        }
    }

    /// <summary>
    /// May be null when no page is selected, which is why HideInputArea checks it.
    /// </summary>
    private StationPanel CurrentPanel
    {
        get
        {
            return MenuItem.CurrentPage;
        }
    }

    /// <summary>
    /// Field lookups must finish before SceneBuilder.BuildMenu and the popup bindings run, because
    /// both reach back into this instance. Level data is filled in last.
    /// </summary>
    private void Start()
    {
        // Records an analytics event keyed by the same StringDecoder value later used as the level
        // id.
        Umeng.Analytics.bby(StringDecoder.cgi("3zM="));
        stationItems = new List<MenuItem>();
        MenuItem.PageIndex = 0;
        _levelId = StringDecoder.cgi("3zM=");

        goBackSprites = new Sprite[3];
        goBackSprites[0] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        goBackSprites[1] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        goBackSprites[2] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        // MenuItem calls back into this instance as its progress host, so this must be set before
        // any MenuItem is created below.
        MenuItem.Progress = this;

        Transform MainCanvas = GameObject.Find(StringDecoder.cgi("")).transform;

        inputArea = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<ScrollRect>();
        inputAreaScrollBar = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Scrollbar>();
        fixtedInputArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        multiInputArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        computeArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        // MenuItem draws station panels into the fixed input area. The other two areas are filled
        // only by the result views.
        MenuItem.SetContentRoot(fixtedInputArea);
        stationRoot = MainCanvas.Find(StringDecoder.cgi("")).transform;

        inputDataButton = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Button>();
        switchButton = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Button>();
        typeImage = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Image>();
        resultText = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Text>();

        SceneBuilder.BuildMenu(StringDecoder.cgi("sW1scy8=") + _levelId, this);
        switchButton.onClick.AddListener(newAddStation);

        PopContainerItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cgi("sW1scy8=") + _levelId);
        PopContainerItems[0].setElement(Preferences.isShowUnit);
        PopContainerItems[0].addListener(OnShowUnitChanged);
        // RoundingType is stored 1-based (1 or 2) but the dropdown is 0-based.
        // roundingType_dropdownvalueChanged maps it back.
        PopContainerItems[1].setElement(Preferences.RoundingType - 1);
        PopContainerItems[1].addListener(roundingType_dropdownvalueChanged);
        PopContainerItems[2].setElement(Preferences.observeOrder);
        PopContainerItems[2].addListener(observeOrder_dropdownvalueChanged);
        PopContainerItems[3].addListener(OpenSettings);
        PopContainerItems[4].addListener(CopyResult);
        PopContainerItems[5].setElement(Preferences.isAutoSaveInOL);
        PopContainerItems[5].addListener(isAutoSaveInOL_toggled);
        // The clear-file-list action is taken from a GameManagerHelper found on the object
        // literally named "Canvas".
        PopContainerItems[6].addListener(GameObject.Find("Canvas").GetComponent<GameManagerHelper>().ClearFileList);

        GameManagerHelper.isMonitorRightSlide = false;

        // A pending file name takes priority: that file is loaded and the default and auto-save
        // checks are skipped.
        if (Preferences.lastMessage != "")
        {
            LoadLevelFile(Preferences.lastMessage);
            return;
        }
        // A default level is built when auto-save is off or no saved file exists. When auto-save
        // is on and a file exists, Start builds no level itself.
        if (!Preferences.isAutoSaveInOL || !HasSavedFile)
        {
            CreateDefaultLevel();
        }
    }

    /// <summary>
    /// From input mode this leaves the scene after setting MainManager.nodeID. From either result
    /// view it goes straight back to input, so the detail view does not step back through the
    /// height table.
    /// </summary>
    public void OnBackPressed()
    {
        if (State == ScreenState.InputData)
        {
            MainManager.nodeID = StringDecoder.cgj("czM=");
            SceneManager.LoadScene(StringDecoder.cgj(""));
            return;
        }
        SwitchMode(ScreenState.InputData);
    }

    /// <summary>
    /// Button clicks and the back key follow the same path.
    /// </summary>
    public void OnBackClicked()
    {
        OnBackPressed();
    }

    /// <summary>
    /// The new state is stored before the switch runs, so code triggered inside a branch already
    /// sees the new mode.
    /// </summary>
    private void SwitchMode(ScreenState mode)
    {
        State = mode;
        switch (State)
        {
            case ScreenState.InputData:
                // Runs before the tables are cleared, using the isStationReset flag that the last
                // Calculate captured.
                ResetReadCounts();
                ClearHeightTable();
                ClearDetailTable();
                fixtedInputArea.gameObject.SetActive(true);
                typeImage.sprite = goBackSprites[0];
                // The shared switch button is rebound on every mode change. RemoveAllListeners
                // stops handlers from earlier modes from stacking up.
                switchButton.onClick.RemoveAllListeners();
                switchButton.onClick.AddListener(newAddStation);
                inputDataButton.gameObject.SetActive(true);
                resultText.gameObject.SetActive(false);
                inputArea.horizontal = false;
                inputArea.horizontalScrollbar = null;
                inputArea.content = fixtedInputArea;
                inputAreaScrollBar.gameObject.SetActive(false);
                stationRoot.parent.gameObject.SetActive(true);
                // Selecting the start row reopens its panel. This requires stationItems to be
                // non-empty.
                stationItems[0].Toggle.isOn = true;
                break;
            case ScreenState.SmallResultOutput:
                inputDataButton.gameObject.SetActive(false);
                resultText.gameObject.SetActive(true);
                stationRoot.parent.gameObject.SetActive(false);
                // Deselects the current page's toggle before the input area is cleared, so no
                // station panel stays selected while results are shown.
                CurrentPanel.screenData.Toggle.isOn = false;
                ShowHeightTable();
                ShowResultText();
                break;
            case ScreenState.BigResultOutput:
                ShowDetailView();
                break;
        }
    }

    /// <summary>
    /// Joins the result lines with a separator between them and none at the end. For example,
    /// ["a","b","c"] becomes a, sep, b, sep, c. An empty list leaves the text empty.
    /// </summary>
    private void ShowResultText()
    {
        resultText.text = "";
        for (int i = 0; i < _testResultStrings.Count; i++)
        {
            if (i == (_testResultStrings.Count - 1))
            {
                resultText.text += _testResultStrings[i];
            }
            else
            {
                resultText.text = resultText.text + _testResultStrings[i] + StringDecoder.cgv("ZQ==");
            }
        }
    }

    /// <summary>
    /// The input is pre-filled with calculator.PreCorrection rounded to 4 decimals. On confirm,
    /// text that does not parse becomes 0 through TryParse, so "abc" sets PreCorrection to 0. The
    /// calculation then reruns and the small result view opens.
    /// </summary>
    public void OpenLevelValueDialog()
    {
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.cgl(""), StringDecoder.cgl(""), StringDecoder.cgl("8m0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(calculator.PreCorrection, 4, true);
        dialog.addConfirmListener(delegate
        {
            double value = 0d;
            double.TryParse(inputField.text, out value);
            calculator.PreCorrection = value;
            Calculate();
        });
    }

    public void OpenLevelValueEditor()
    {
        OpenLevelValueDialog();
    }

    /// <summary>
    /// Each run starts from a new result list. The station-flag snapshot is taken before calculate
    /// so ResetReadCounts acts on the state the user entered.
    /// </summary>
    private void Calculate()
    {
        _testResultStrings = new List<string>();
        isStationReset = calculator.AllStationsFlagFree();
        calculator.calculate(ref _testResultStrings, false);
        SwitchMode(ScreenState.SmallResultOutput);
    }

    /// <summary>
    /// Reloads the saved settings into a fresh dialog each time, then hides a child of the canvas.
    /// </summary>
    private void OpenSettings()
    {
        BuildSettingsDialog();
        GameObject.Find(StringDecoder.cgq("K2FudmFz")).transform.Find(StringDecoder.cgq("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// When JudgeKeyAvailability reports -100, nothing is copied. A senior account gets a prompt
    /// whose button opens the contact panel, and any other account gets the recharge dialog.
    /// Otherwise calculator.outputStrs() goes to the system clipboard and a dialog opens. Its
    /// confirm button only closes it, while its cancel button replaces the clipboard text, shows a
    /// toast and closes it.
    /// </summary>
    private void CopyResult()
    {
        Transform canvas = GameObject.Find(StringDecoder.cgr("")).transform;
        if (JudgeKeyAvailability() == -100)
        {
            canvas.Find(StringDecoder.cgr("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                dialog.show();
                dialog.addBtnListener(delegate
                {
                    MainManager.mainManager.ShowContactPanelCheck();
                });
                return;
            }
            GameObject.Find("ContainerScaleManagerOne").GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        GUIUtility.systemCopyBuffer = calculator.outputStrs();
        MessageDialog resultDialog = new MessageDialog(true);
        resultDialog.Label.lineSpacing = 1.5f;
        resultDialog.setContent(StringDecoder.cgr(""), StringDecoder.cgr(""), StringDecoder.cgr(""));
        resultDialog.addConfirmListener(delegate
        {
            resultDialog.close();
        });
        resultDialog.addCancelListener(delegate
        {
            GUIUtility.systemCopyBuffer = StringDecoder.cgg("");
            new ToastMessage(StringDecoder.cgg(""), false);
            resultDialog.close();
        });
        canvas.Find(StringDecoder.cgr("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts at child 1 so the first child stays in place. Unity delays Destroy until the end of
    /// the frame, so childCount does not shrink while the loop runs and forward indexing reaches
    /// every row.
    /// </summary>
    private void ClearDetailTable()
    {
        for (int i = 1; i < computeArea.childCount; i++)
        {
            Destroy(computeArea.GetChild(i).gameObject);
        }
        computeArea.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same pattern as ClearDetailTable, applied to the height-table area.
    /// </summary>
    private void ClearHeightTable()
    {
        for (int i = 1; i < multiInputArea.childCount; i++)
        {
            Destroy(multiInputArea.GetChild(i).gameObject);
        }
        multiInputArea.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the station prefab from Resources and parents it with worldPositionStays false, so it
    /// follows stationRoot's layout instead of keeping a world position. New nodes are appended as
    /// the last sibling.
    /// </summary>
    public GameObject SpawnStationNode()
    {
        GameObject gameObject = Instantiate(Resources.Load(StringDecoder.cgw("")) as GameObject);
        gameObject.transform.SetParent(stationRoot, false);
        return gameObject;
    }

    public GameObject SpawnStationNodeSlot()
    {
        return SpawnStationNode();
    }

    /// <summary>
    /// Creates one height-table row under multiInputArea. ShowHeightTable fills its text.
    /// </summary>
    public GameObject SpawnHeightRowSlot()
    {
        GameObject gameObject = Instantiate(Resources.Load(StringDecoder.cgx("")) as GameObject);
        gameObject.transform.SetParent(multiInputArea, false);
        return gameObject;
    }

    public GameObject SpawnHeightRow()
    {
        return SpawnHeightRowSlot();
    }

    /// <summary>
    /// Creates one detail-table row under computeArea from a fixed Resources path. ShowDetailView
    /// fills its seven fields.
    /// </summary>
    public GameObject SpawnDetailRowSlot()
    {
        GameObject gameObject = Instantiate(Resources.Load("_Prefab/Universal/Levelling/Prefabs/DynamicTestResultInputColumn/ComputeInfoWithInputField") as GameObject);
        gameObject.transform.SetParent(computeArea, false);
        return gameObject;
    }

    public GameObject SpawnDetailRow()
    {
        return SpawnDetailRowSlot();
    }

    /// <summary>
    /// The order matters. Controls are read into the static settings, then written to disk, and the
    /// dialog is closed. SceneBuilder.ScrollView is then pointed back at the main scroll view,
    /// because BuildSettingsDialog had pointed it at the dialog's own ScrollRect.
    /// </summary>
    private void ApplySettings()
    {
        ReadSettingsFromItems();
        SaveSettings();
        settingsDialog.close();
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.chm("")).GetComponent<ScrollRect>();
        RefreshAll();
    }

    /// <summary>
    /// Relabels every row, then re-raises the current page's selection so its panel is redrawn with
    /// the new settings.
    /// </summary>
    private void RefreshAll()
    {
        RefreshNodeList();
        EnableHierarchy();
    }

    /// <summary>
    /// Setting XmlResolver to null stops the loader from resolving external resources. The root's
    /// children are read by position: 0 holds the calculator data string, 1 and 2 the best-score
    /// prefix and suffix, and 3 and 4 the last-score values. This is the layout that SaveLevelAs
    /// and WriteAutoSave write.
    /// </summary>
    public void RestoreLevelFromFile()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string path = Application.persistentDataPath + StringDecoder.chd("") + _levelId + StringDecoder.chd("");
        xmlDocument.Load(path);
        XmlNodeList childNodeList = xmlDocument.SelectSingleNode(StringDecoder.chd("")).ChildNodes;
        calculator = new LevelSurveyCalculator(childNodeList[0].Attributes[StringDecoder.chd("")].Value);
        MenuItem.LevelCalculator = calculator;
        MenuItem.BestScore = new NumberedLabel(childNodeList[1].Attributes[StringDecoder.chd("")].Value, childNodeList[2].Attributes[StringDecoder.chd("")].Value);
        MenuItem.LastScore = new NumberedLabel(childNodeList[3].Attributes[StringDecoder.chd("")].Value, childNodeList[4].Attributes[StringDecoder.chd("")].Value);
        // Writes the current static settings to the per-level settings file straight after loading
        // the data.
        SaveSettings();
        stationItems = new List<MenuItem>();
        // Row kinds depend on LevelSurveyCalculator.Type. Type 1 uses kinds 1 and 2 for the start
        // and end rows and links them to each other; any other Type uses kinds 4 and 5, which are
        // not linked.
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, calculator.StartPoint, false);
        stationItems.Add(startRow);
        for (var i = 0; i < calculator.StationCount; i++)
        {
            // Only stations strictly between the first and last are marked as middle. For 3
            // stations the flags are false, true, false, and the list ends up with 5 rows.
            bool isMiddle = true;
            if (i == 0 || i == calculator.StationCount - 1)
            {
                isMiddle = false;
            }
            MenuItem row = new MenuItem(3, SpawnStationNode(), calculator.Stations[i], null, isMiddle);
            stationItems.Add(row);
        }
        if (LevelSurveyCalculator.Type == 1)
        {
            MenuItem endRow = new MenuItem(2, SpawnStationNode(), null, calculator.EndPoint, false);
            stationItems.Add(endRow);
            startRow.ParentItem = endRow;
            endRow.ParentItem = startRow;
        }
        else
        {
            MenuItem endRow = new MenuItem(5, SpawnStationNode(), null, calculator.EndPoint, false);
            stationItems.Add(endRow);
        }
        startRow.Toggle.isOn = true;
        new ToastMessage(StringDecoder.chd(""), false);
    }

    public void LoadSavedLevel()
    {
        RestoreLevelFromFile();
    }

    /// <summary>
    /// A value of 1 turns calculate mode on. This locks the repeat-times field and forces
    /// station-count adjust to option 0 and locks it. Any other value unlocks station-count adjust,
    /// and unlocks repeat times only for a digital level. The calculator must already exist because
    /// it is queried on that branch.
    /// </summary>
    public void OnCalculateModeChanged(int value)//isCaluclateMode
    {
        if (value == 1)
        {
            LevelSurveyCalculator.isCaluclateMode = true;
            settingItems[7].setInteractable(false);
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.chi("");
            settingItems[11].setInteractable(false);
            if (settingsReady)
            {
                new ToastMessage(StringDecoder.chi(""), false);
            }
        }
        else
        {
            LevelSurveyCalculator.isCaluclateMode = false;
            settingItems[11].setInteractable(true);
            if (calculator.getIsDigitalLevel())
            {
                settingItems[7].setInteractable(true);
            }
        }
    }

    /// <summary>
    /// Stores the new order and re-lays out the current panel straight away.
    /// </summary>
    private void observeOrder_dropdownvalueChanged(int value)
    {
        Preferences.observeOrder = value;
        CurrentPanel.setHierarchy();
        new ToastMessage(StringDecoder.cgp(""), false);
    }

    /// <summary>
    /// Writes a root with 16 children in a fixed order. LoadSettings reads them back by index 0 to
    /// 15, and OnDestroy overwrites the last four (12 to 15, the score values), so adding or
    /// reordering nodes must be done in all three places. Booleans are written with bool.ToString.
    /// </summary>
    private void SaveSettings()
    {
        XmlDocument xmlDocument = new XmlDocument();
        string savePath = Application.persistentDataPath + StringDecoder.chg("") + _levelId + StringDecoder.chg("");
        string folderPath = Application.persistentDataPath + StringDecoder.chg("");
        // Creates the settings folder on first use so that Save does not fail on a missing
        // directory.
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlDocument.AppendChild(xmlElement);
        XmlElement xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.IsRecordMode.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.IsCheckAndAlert.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.Type.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.IsStationNumsAdjust.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.LevelType.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.BackRuleK.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.ForeRuleK.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.IsOpticalMicrometer.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.Landforms.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.ReadingUnit.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.DigitalRepeatTimes.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), LevelSurveyCalculator.isCaluclateMode.ToString());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), MenuItem.BestScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), MenuItem.BestScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), MenuItem.LastScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chg(""));
        xmlNode.SetAttribute(StringDecoder.chg(""), MenuItem.LastScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlDocument.Save(savePath);
    }

    /// <summary>
    /// Inserts the new station just before the last station row. With [start, s1, s2, end] (count
    /// 4) it goes in at index 2, giving [start, s1, new, s2, end]. The transform sibling index is
    /// then ItemCount-3 = 2, so the visible order matches the list.
    /// </summary>
    private void newAddStation()
    {
        LevelStation station = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        calculator.addNewStation(station, null);
        MenuItem row = new MenuItem(3, SpawnStationNode(), station, null, true);
        stationItems.Insert(ItemCount - 2, row);
        row.Toggle.transform.SetSiblingIndex(ItemCount - 3);
        row.Toggle.isOn = true;
        // When there are more than five rows, stationRoot is shifted 160 world units to the left
        // on each add.
        if (ItemCount > 5)
        {
            RectTransform rt = stationRoot as RectTransform;
            rt.position = new Vector3(rt.position.x - 160f, rt.position.y, rt.position.z);
        }
        // After the insert, ItemCount-2 points at the last station row, which sits directly after
        // the new one. Its label is refreshed.
        stationItems[ItemCount - 2].UpdateLabel();
    }

    /// <summary>
    /// Calls the current page's toggle handler with true, which reopens that page's panel. The page
    /// must be non-null.
    /// </summary>
    public void EnableHierarchy()
    {
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    public void ShowHierarchyPanel()
    {
        EnableHierarchy();
    }

    /// <summary>
    /// Returns 100 only when the stored key exists, a six-character slice of the account token
    /// equals characters gathered from the device identifier and stored prefs, and
    /// CodeUtil.ValidateCode accepts the token. Any other outcome, including an exception from a
    /// short string or a missing value, returns -100.
    /// </summary>
    private int JudgeKeyAvailability()
    {
        try
        {
            if (ObscuredPrefs.HasKey(StringDecoder.cgu("")))
            {
                string accountToken = Preferences.AccountToken;
                // Substring(2, 6) throws for a token shorter than 8 characters. The catch below
                // turns that into -100.
                string code = accountToken.Substring(2, 6);
                string[] parts = new string[6];
                parts[0] = SystemInfo.deviceUniqueIdentifier.ToLower().Substring(8, 1);
                parts[1] = ObscuredPrefs.GetString(StringDecoder.cgu(""), "")[3].ToString();
                parts[2] = SystemInfo.deviceUniqueIdentifier.ToUpper().Substring(3, 1);
                parts[3] = ObscuredPrefs.GetInt(StringDecoder.cgu(""), 0).ToString().Substring(0, 1);
                string month = ObscuredPrefs.GetInt(StringDecoder.cgu("v29udGg="), 0).ToString();
                parts[4] = month.Substring(month.Length - 1, 1);
                parts[5] = SystemInfo.deviceUniqueIdentifier.ToLower().Substring(0, 1);
                if (code == string.Concat(parts) && CodeUtil.ValidateCode(StringDecoder.cgu(""), accountToken, ObscuredPrefs.GetString(StringDecoder.cgu(""), "")))
                {
                    return 100;
                }
            }
        }
        catch (Exception)
        {
        }
        return -100;
    }

    /// <summary>
    /// Switches the shared scroll view to vertical-only over multiInputArea and clears the input
    /// panel and any detail rows. It then adds one three-field row per line of
    /// calculator.ConsoleHeightTable(). The switch button now leads to the detail view.
    /// </summary>
    public void ShowHeightTable()
    {
        typeImage.sprite = goBackSprites[1];
        switchButton.onClick.RemoveAllListeners();
        switchButton.onClick.AddListener(ShowDetailView);
        inputAreaScrollBar.gameObject.SetActive(false);
        HideInputArea();
        ClearDetailTable();
        multiInputArea.gameObject.SetActive(true);
        inputArea.horizontal = false;
        inputArea.horizontalScrollbar = null;
        inputArea.content = multiInputArea;
        string[] heightTableStrings = calculator.ConsoleHeightTable();
        for (var i = 0; i < heightTableStrings.Length; i++)
        {
            LevelInfoPanel levelInfoPanel = new LevelInfoPanel(SpawnHeightRowSlot(), 3);
            levelInfoPanel.SetThreeFieldsFromText(heightTableStrings[i]);
        }
    }

    public void ShowHeightView()
    {
        ShowHeightTable();
    }

    /// <summary>
    /// Accepts 1 to 5. Empty or non-numeric text parses to 0, and that value, like 7, resets to 1
    /// with a toast. Both static copies are updated before every station resizes its repeat
    /// readings.
    /// </summary>
    private void readingTimes_Changed(string text)//DigitalRepeatTimes
    {
        int repeatTime = 0;

        int.TryParse(text, out repeatTime);
        if (repeatTime <= 0 || repeatTime >= 6)
        {
            repeatTime = 1;
            new ToastMessage(StringDecoder.chk(""), true);
        }

        LevelSurveyCalculator.DigitalRepeatTimes = repeatTime;
        LevelStation.DigitalRepeatTimes = repeatTime;
        foreach (LevelStation station in calculator.Stations)
        {
            station.ResizeRepeatData();
        }
    }

    /// <summary>
    /// Dropdown index 0 stores RoundingType 1 and any other index stores 2, which matches the
    /// minus-one conversion in Start.
    /// </summary>
    private void roundingType_dropdownvalueChanged(int value)//RoundingType
    {
        if (value == 0)
        {
            Preferences.RoundingType = 1;
            new ToastMessage(StringDecoder.cgo(""), false);
        }
        else
        {
            Preferences.RoundingType = 2;
            new ToastMessage(StringDecoder.cgo(""), false);
        }

        new ToastMessage(StringDecoder.cgo(""), false);
    }

    /// <summary>
    /// The save path joins the level id with DateTime.Now.ToFileTime(), so each save writes a new
    /// file. The root carries the given file name, level id, TypeString, Remark and the same
    /// timestamp. The children hold the data string and four score values in the order that
    /// LoadLevelFile reads by index.
    /// </summary>
    public void SaveLevelAs(string fileName)
    {
        XmlDocument xmlDocument = new XmlDocument();
        string createTime = DateTime.Now.ToFileTime().ToString();
        string savePath = Application.persistentDataPath + StringDecoder.cha("") + _levelId + StringDecoder.cha("xQ==") + createTime + StringDecoder.cha("");
        XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.cha("uGF2ZUZpbGU="));
        xmlElement.SetAttribute(StringDecoder.cha(""), fileName);
        xmlElement.SetAttribute(StringDecoder.cha("v3lwZQ=="), _levelId);
        xmlElement.SetAttribute(StringDecoder.cha("v3lwZVN0cg=="), typeString);
        xmlElement.SetAttribute(StringDecoder.cha("uHByaXRlU3Ry"), remark);
        xmlElement.SetAttribute(StringDecoder.cha("r2F0ZQ=="), createTime);
        xmlElement.SetAttribute(StringDecoder.cha(""), StringDecoder.cha(""));
        xmlDocument.AppendChild(xmlElement);
        XmlElement xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), calculator.outputStrs());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), MenuItem.BestScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), MenuItem.BestScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), MenuItem.LastScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), MenuItem.LastScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlDocument.Save(savePath);

        new ToastMessage(StringDecoder.cha(""), false);
    }

    public void SaveLevelFile(string fileName)
    {
        SaveLevelAs(fileName);
    }

    /// <summary>
    /// Follows the same gate as CopyResult. When it passes, the shared scroll view gets horizontal
    /// scrolling with its scrollbar over computeArea. One seven-field row is added per line of
    /// calculator.ConsoleDetailedAdjustmentTable(), and the switch button leads back to the height
    /// table.
    /// </summary>
    public void ShowDetailView()
    {
        if (JudgeKeyAvailability() == -100)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                dialog.show();
                dialog.addBtnListener(delegate
                {
                    MainManager.mainManager.ShowContactPanelCheck();
                });
                return;
            }
            GameObject.Find("ContainerScaleManagerOne").GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        State = ScreenState.BigResultOutput;
        typeImage.sprite = goBackSprites[2];
        switchButton.onClick.RemoveAllListeners();
        switchButton.onClick.AddListener(ShowHeightTable);
        inputAreaScrollBar.gameObject.SetActive(true);
        HideInputArea();
        ClearHeightTable();
        computeArea.gameObject.SetActive(true);
        inputArea.horizontal = true;
        inputArea.horizontalScrollbar = inputAreaScrollBar;
        inputArea.content = computeArea;

        string[] lines = calculator.ConsoleDetailedAdjustmentTable();
        int lineCount = lines.Length;
        for (var i = 0; i < lineCount; i++)
        {
            LevelInfoPanel levelInfoPanel = new LevelInfoPanel(SpawnDetailRowSlot(), 7);
            levelInfoPanel.SetSevenFieldsFromText(lines[i]);
        }
    }

    public void OpenDetailPanel()
    {
        ShowDetailView();
    }

    /// <summary>
    /// Creates a row under computeArea and sets the text of its seven labels, each found by child
    /// name.
    /// </summary>
    public void CreateDetailHeaderRow()
    {
        GameObject emptyGameObject = Instantiate(Resources.Load(StringDecoder.cgk("")) as GameObject);
        emptyGameObject.transform.SetParent(computeArea, false);
        emptyGameObject.transform.Find(StringDecoder.cgk("")).GetComponent<Text>().text = StringDecoder.cgk("eoK55Y+3");
        emptyGameObject.transform.Find(StringDecoder.cgk("0WFiZWwy")).GetComponent<Text>().text = StringDecoder.cgk("");
        emptyGameObject.transform.Find(StringDecoder.cgk("")).GetComponent<Text>().text = StringDecoder.cgk("dbed56a7Cmtt");
        emptyGameObject.transform.Find(StringDecoder.cgk("0WFiZWw0")).GetComponent<Text>().text = StringDecoder.cgk("");
        emptyGameObject.transform.Find(StringDecoder.cgk("0WFiZWw1")).GetComponent<Text>().text = StringDecoder.cgk("");
        emptyGameObject.transform.Find(StringDecoder.cgk("0WFiZWw2")).GetComponent<Text>().text = StringDecoder.cgk("");
        emptyGameObject.transform.Find(StringDecoder.cgk("0WFiZWw3")).GetComponent<Text>().text = StringDecoder.cgk("");
    }

    public void CreateDetailHeaderItem()
    {
        CreateDetailHeaderRow();
    }

    /// <summary>
    /// Unity's Invoke calls a method on this component by name after 0.05 seconds, so the refresh
    /// happens on a later frame.
    /// </summary>
    public void ScheduleRefresh()
    {
        Invoke(StringDecoder.cgt(""), 0.05f);
    }

    public void ScheduleRefreshDelayed()
    {
        ScheduleRefresh();
    }

    /// <summary>
    /// Finds the first selected row. If none is selected, index ends up equal to ItemCount and the
    /// guard returns. The guard also protects the start row (index 0) and the end row (the last
    /// index).
    /// </summary>
    public void RemoveSelectedStation()
    {
        int index = 0;
        foreach (MenuItem row in stationItems)
        {
            if (row.Toggle.isOn)
            {
                break;
            }
            index++;
        }
        if (index < 1 || index >= ItemCount - 1)
        {
            return;
        }

        // Selection moves to the previous row before the removal, so a row is still selected
        // afterwards. With [start, s1, s2, end] and s1 selected, the start row becomes selected.
        stationItems[index].Toggle.isOn = false;
        stationItems[index - 1].Toggle.isOn = true;
        calculator.removeStation(stationItems[index].Station.Number);
        stationItems[index].RemoveToggle();
        stationItems.RemoveAt(index);
        // Rows from the removed position onward shift down by one, so their labels are refreshed.
        for (var i = index; i < ItemCount; i++)
        {
            stationItems[i].UpdateLabel();
        }
    }

    public void RemoveStationAt()
    {
        RemoveSelectedStation();
    }

    /// <summary>
    /// The path is relative to the persistent data path. When Preferences.lastMessage contains a
    /// marker followed by GameManagerHelper.TypeNumber, a type-specific folder is put in front. The
    /// rest mirrors RestoreLevelFromFile: positional reads of the data string and score values, a
    /// settings write, and a full rebuild of the station rows.
    /// </summary>
    public void LoadLevelFile(string xmlFilePath)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string path = Application.persistentDataPath + StringDecoder.chb("") + xmlFilePath;
        if (Preferences.lastMessage.Contains(StringDecoder.chb("UA==") + GameManagerHelper.TypeNumber))
        {
            path = Application.persistentDataPath + StringDecoder.chb("") + GameManagerHelper.TypeNumber + StringDecoder.chb("KQ==") + xmlFilePath;
        }
        xmlDocument.Load(path);
        XmlNodeList childNodeList = xmlDocument.SelectSingleNode(StringDecoder.chb("VWF2ZUZpbGU=")).ChildNodes;
        calculator = new LevelSurveyCalculator(childNodeList[0].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        MenuItem.LevelCalculator = calculator;
        MenuItem.BestScore = new NumberedLabel(childNodeList[1].Attributes[StringDecoder.chb("UGFsdWU=")].Value, childNodeList[2].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        MenuItem.LastScore = new NumberedLabel(childNodeList[3].Attributes[StringDecoder.chb("UGFsdWU=")].Value, childNodeList[4].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        SaveSettings();
        stationItems = new List<MenuItem>();
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, calculator.StartPoint, false);
        stationItems.Add(startRow);
        for (var i = 0; i < calculator.StationCount; i++)
        {
            bool isMiddle = true;
            if (i == 0 || i == calculator.StationCount - 1)
            {
                isMiddle = false;
            }
            MenuItem row = new MenuItem(3, SpawnStationNode(), calculator.Stations[i], null, isMiddle);
            stationItems.Add(row);
        }
        if (LevelSurveyCalculator.Type == 1)
        {
            MenuItem endRow = new MenuItem(2, SpawnStationNode(), null, calculator.EndPoint, false);
            stationItems.Add(endRow);
            startRow.ParentItem = endRow;
            endRow.ParentItem = startRow;
        }
        else
        {
            MenuItem endRow = new MenuItem(5, SpawnStationNode(), null, calculator.EndPoint, false);
            stationItems.Add(endRow);
        }
        startRow.Toggle.isOn = true;
        new ToastMessage(StringDecoder.chb(""), false);
    }

    public void LoadLevelByName(string xmlFilePath)
    {
        LoadLevelFile(xmlFilePath);
    }

    /// <summary>
    /// The dropdown index is 0-based and LevelType is 1-based, so index 2 becomes LevelType 3. A
    /// digital level disables the two K fields, enables repeat times and resizes each station's
    /// repeat data, which requires calculator to be set.
    /// </summary>
    private void levelType_dropdownvalueChanged(int value)//LevelType
    {
        LevelSurveyCalculator.LevelType = value + 1;
        if (LevelSurveyCalculator.IsDigitalLevel)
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

    /// <summary>
    /// Does nothing when no settings file exists. Otherwise the four score values are found by
    /// counting back from the last child. With the 16 nodes SaveSettings writes, they are indexes
    /// 12 to 15. The file is saved, the auto-save is written, and the static MenuItem and
    /// StationPanel state is cleared so the next scene starts empty.
    /// </summary>
    private void OnDestroy()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string savePath = Application.persistentDataPath + StringDecoder.cgz("") + _levelId + StringDecoder.cgz("");
        if (!File.Exists(savePath))
        {
            return;
        }
        xmlDocument.Load(savePath);
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode(StringDecoder.cgz("")).ChildNodes;
        int cnlength = xmlNodeList.Count;
        xmlNodeList[cnlength - 4].Attributes[StringDecoder.cgz("")].Value = MenuItem.BestScore.Prefix;
        xmlNodeList[cnlength - 3].Attributes[StringDecoder.cgz("")].Value = MenuItem.BestScore.Suffix;
        xmlNodeList[cnlength - 2].Attributes[StringDecoder.cgz("")].Value = MenuItem.LastScore.Prefix;
        xmlNodeList[cnlength - 1].Attributes[StringDecoder.cgz("")].Value = MenuItem.LastScore.Suffix;
        xmlDocument.Save(savePath);
        WriteAutoSave();
        MenuItem.ClearCurrent();
        StationPanel.ClearScreenStack();
    }

    /// <summary>
    /// The calculator must exist before BuildSettingsDialog runs, because that dialog's handlers
    /// query it. BuildSettingsDialog also loads the saved Type, which the branches below then use.
    /// </summary>
    public void CreateDefaultLevel()
    {
        calculator = new LevelSurveyCalculator();
        MenuItem.LevelCalculator = calculator;
        BuildSettingsDialog();
        calculator.StartPoint = new LevelSegment(StringDecoder.che("w00uQQ=="), 0d);
        // For Type 1 the end point takes the same name as the start point. Other types use a
        // separate name.
        if (LevelSurveyCalculator.Type == 1)
        {
            calculator.EndPoint = new LevelSegment(StringDecoder.che("w00uQQ=="), 0d);
        }
        else
        {
            calculator.EndPoint = new LevelSegment(StringDecoder.che(""), 0d);
        }
        // Creates two stations. The first is named from BestScore.Next() and the second after the
        // end point, so the default level has four rows.
        LevelStation firstStation = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        calculator.Stations.Add(firstStation);
        LevelStation secondStation = new LevelStation(calculator.EndPoint.Name, 2, 3);
        calculator.Stations.Add(secondStation);
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, calculator.StartPoint, false);
        stationItems.Add(startRow);
        MenuItem firstRow = new MenuItem(3, SpawnStationNode(), firstStation, null, false);
        stationItems.Add(firstRow);
        MenuItem secondRow = new MenuItem(3, SpawnStationNode(), secondStation, null, false);
        stationItems.Add(secondRow);
        MenuItem endRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 2 : 5, SpawnStationNode(), null, calculator.EndPoint, false);
        stationItems.Add(endRow);
        if (LevelSurveyCalculator.Type == 1)
        {
            startRow.ParentItem = endRow;
            endRow.ParentItem = startRow;
        }
        startRow.Toggle.isOn = true;
    }

    public void CreateDefaultLevelData()
    {
        CreateDefaultLevel();
    }

    /// <summary>
    /// When the gate fails, a prompt is shown and the toggle is forced back to off. The listener is
    /// removed before setElement(false) and re-added after it, so any change event from that reset
    /// does not reach this handler.
    /// </summary>
    private void isAutoSaveInOL_toggled(bool isOn)
    {
        if (JudgeKeyAvailability() == -100)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                dialog.show();
                dialog.addBtnListener(delegate
                {
                    MainManager.mainManager.ShowContactPanelCheck();
                });
            }
            else
            {
                GameObject.Find("ContainerScaleManagerOne").GetComponent<MusicManager>().ShowRechargeDialog();
            }
            PopContainerItems[5].removeAllListeners();
            PopContainerItems[5].setElement(false);
            GameObject.Find(StringDecoder.cgs("iWFudmFz")).transform.Find(StringDecoder.cgs("")).gameObject.SetActive(false);
            PopContainerItems[5].addListener(isAutoSaveInOL_toggled);
            return;
        }
        // Saves the preference. A toast appears only when auto-save is turned on.
        Preferences.isAutoSaveInOL = isOn;
        if (isOn)
        {
            new ToastMessage(StringDecoder.cgs("Ioeq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
        }
    }

    /// <summary>
    /// Does nothing while auto-save is off. The file path contains only the level id, so each call
    /// overwrites the same file, and the timestamp is kept as a root attribute. The layout matches
    /// SaveLevelAs except that the user file name is missing.
    /// </summary>
    public void WriteAutoSave()
    {
        if (!Preferences.isAutoSaveInOL)
        {
            return;
        }
        XmlDocument xmlDocument = new XmlDocument();
        string createTime = DateTime.Now.ToFileTime().ToString();
        string folderPath = Application.persistentDataPath + StringDecoder.chc("QEF1dG8=");
        string savePath = folderPath + StringDecoder.chc("QA==") + _levelId + StringDecoder.chc("");
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.chc("PGF2ZUZpbGU="));
        xmlElement.SetAttribute(StringDecoder.chc("O3lwZQ=="), _levelId);
        xmlElement.SetAttribute(StringDecoder.chc("O3lwZVN0cg=="), typeString);
        xmlElement.SetAttribute(StringDecoder.chc("PHByaXRlU3Ry"), remark);
        xmlElement.SetAttribute(StringDecoder.chc("K2F0ZQ=="), createTime);
        xmlElement.SetAttribute(StringDecoder.chc(""), StringDecoder.chc(""));
        xmlDocument.AppendChild(xmlElement);
        XmlElement xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), calculator.outputStrs());
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), MenuItem.BestScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), MenuItem.BestScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), MenuItem.LastScore.Prefix);
        xmlElement.AppendChild(xmlNode);
        xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), MenuItem.LastScore.Suffix);
        xmlElement.AppendChild(xmlNode);
        xmlDocument.Save(savePath);
    }

    public void SaveRecordFile()
    {
        WriteAutoSave();
    }

    /// <summary>
    /// With no settings file, only missing score labels are created and the static settings keep
    /// their current values. A file that fails to load or parse is deleted and the same defaults
    /// apply. Every path leaves BestScore and LastScore non-null.
    /// </summary>
    private void LoadSettings()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string path = Application.persistentDataPath + StringDecoder.chh("") + _levelId + StringDecoder.chh("");
        if (!File.Exists(path))
        {
            if (ReferenceEquals(MenuItem.BestScore, null))
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.chh("T1A="), "");
            }
            if (ReferenceEquals(MenuItem.LastScore, null))
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.chh("WU0="), "");
            }
            return;
        }
        try
        {
            xmlDocument.Load(path);
            XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode(StringDecoder.chh("")).ChildNodes;
            LevelSurveyCalculator.IsRecordMode = xmlNodeList[0].Attributes[StringDecoder.chh("TWFsdWU=")].Value == StringDecoder.chh("T3J1ZQ==");
            LevelSurveyCalculator.IsCheckAndAlert = xmlNodeList[1].Attributes[StringDecoder.chh("TWFsdWU=")].Value == StringDecoder.chh("T3J1ZQ==");
            LevelSurveyCalculator.Type = int.Parse(xmlNodeList[2].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.IsStationNumsAdjust = xmlNodeList[3].Attributes[StringDecoder.chh("TWFsdWU=")].Value == StringDecoder.chh("T3J1ZQ==");
            LevelSurveyCalculator.LevelType = int.Parse(xmlNodeList[4].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.BackRuleK = double.Parse(xmlNodeList[5].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.ForeRuleK = double.Parse(xmlNodeList[6].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.IsOpticalMicrometer = xmlNodeList[7].Attributes[StringDecoder.chh("TWFsdWU=")].Value == StringDecoder.chh("T3J1ZQ==");
            LevelSurveyCalculator.Landforms = int.Parse(xmlNodeList[8].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.ReadingUnit = int.Parse(xmlNodeList[9].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.DigitalRepeatTimes = int.Parse(xmlNodeList[10].Attributes[StringDecoder.chh("TWFsdWU=")].Value);
            LevelSurveyCalculator.isCaluclateMode = xmlNodeList[11].Attributes[StringDecoder.chh("TWFsdWU=")].Value == StringDecoder.chh("T3J1ZQ==");
            string firstValue = xmlNodeList[12].Attributes[StringDecoder.chh("TWFsdWU=")].Value;
            string secondValue = xmlNodeList[13].Attributes[StringDecoder.chh("TWFsdWU=")].Value;
            // If both parts of a stored label are empty, the default prefix is used in their
            // place.
            if (firstValue == "" && secondValue == "")
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.chh("T1A="), "");
            }
            else
            {
                MenuItem.BestScore = new NumberedLabel(firstValue, secondValue);
            }
            firstValue = xmlNodeList[14].Attributes[StringDecoder.chh("TWFsdWU=")].Value;
            secondValue = xmlNodeList[15].Attributes[StringDecoder.chh("TWFsdWU=")].Value;
            if (firstValue == "" && secondValue == "")
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.chh("WU0="), "");
            }
            else
            {
                MenuItem.LastScore = new NumberedLabel(firstValue, secondValue);
            }
            // The LevelStation statics are copied from the loaded settings so station objects use
            // the same digital flag and repeat count.
            LevelStation.Mode = 3;
            LevelStation.IsDigital = LevelSurveyCalculator.IsDigitalLevel;
            LevelStation.DigitalRepeatTimes = LevelSurveyCalculator.DigitalRepeatTimes;
        }
        catch (Exception e)
        {
            File.Delete(path);
            if (ReferenceEquals(MenuItem.BestScore, null))
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.chh("T1A="), "");
            }
            if (ReferenceEquals(MenuItem.LastScore, null))
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.chh("WU0="), "");
            }
            Debug.Log(string.Format(StringDecoder.chh(""), e));
        }
    }

    /// <summary>
    /// Applies only when the last Calculate found every station flag free. It resets RecordType on
    /// every station except the last one, so with 4 stations indexes 0 to 2 are reset.
    /// </summary>
    private void ResetReadCounts()
    {
        if (isStationReset)
        {
            for (var i = 0; i < calculator.StationCount - 1; i++)
            {
                calculator.Stations[i].RecordType = 1;
            }
        }
    }

    /// <summary>
    /// Converts the dialog controls into the static settings. Option 0 means off for calculate mode
    /// but on for check-and-alert, optical micrometer and station-count adjust. Type, LevelType,
    /// ReadingUnit and Landforms are index plus one.
    /// </summary>
    private void ReadSettingsFromItems()
    {
        if (settingItems[1].SelectedIndex == 0)
        {
            LevelSurveyCalculator.isCaluclateMode = false;
        }
        else
        {
            LevelSurveyCalculator.isCaluclateMode = true;
        }
        LevelSurveyCalculator.Type = settingItems[2].SelectedIndex + 1;
        if (settingItems[3].SelectedIndex == 0)
        {
            LevelSurveyCalculator.IsCheckAndAlert = true;
        }
        else
        {
            LevelSurveyCalculator.IsCheckAndAlert = false;
        }
        LevelSurveyCalculator.LevelType = settingItems[4].SelectedIndex + 1;
        double localK = 0d;
        // TryParse sets localK to 0 when the text does not parse, so a bad K value is saved as 0
        // rather than keeping the previous one.
        double.TryParse(settingItems[5].Text, out localK);
        LevelSurveyCalculator.BackRuleK = localK;
        double.TryParse(settingItems[6].Text, out localK);
        LevelSurveyCalculator.ForeRuleK = localK;
        int repeatTime;
        int.TryParse(settingItems[7].Text, out repeatTime);
        // Same 1-to-5 limit as readingTimes_Changed, but it falls back to 1 without a toast.
        if (repeatTime <= 0 || repeatTime >= 6)
        {
            repeatTime = 1;
        }
        LevelSurveyCalculator.DigitalRepeatTimes = repeatTime;
        LevelSurveyCalculator.ReadingUnit = settingItems[8].SelectedIndex + 1;
        if (settingItems[9].SelectedIndex == 0)
        {
            LevelSurveyCalculator.IsOpticalMicrometer = true;
        }
        else
        {
            LevelSurveyCalculator.IsOpticalMicrometer = false;
        }
        LevelSurveyCalculator.Landforms = settingItems[10].SelectedIndex + 1;
        if (settingItems[11].SelectedIndex == 0)
        {
            LevelSurveyCalculator.IsStationNumsAdjust = true;
        }
        else
        {
            LevelSurveyCalculator.IsStationNumsAdjust = false;
        }
        LevelStation.Mode = 3;
        LevelStation.IsDigital = LevelSurveyCalculator.IsDigitalLevel;
        LevelStation.DigitalRepeatTimes = LevelSurveyCalculator.DigitalRepeatTimes;
        // Runs after the LevelStation statics are updated, so the calculator sees the new
        // settings.
        calculator.setInitialParas();
    }

    /// <summary>
    /// Changes only the row kinds and links. LevelSurveyCalculator.Type itself is updated when
    /// ApplySettings runs. Option 0 links the end row to the start row and copies the start's name
    /// and value to it. Any other option unlinks the two and renames the end row depending on the
    /// start's name.
    /// </summary>
    private void measurementType_dropdownvalueChanged(int value)//Type
    {
        if (value == 0)
        {
            stationItems[0].MenuType = 1;
            stationItems[ItemCount - 1].MenuType = 2;
            stationItems[ItemCount - 1].ParentItem = stationItems[0];
            stationItems[0].ParentItem = stationItems[ItemCount - 1];
            stationItems[ItemCount - 1].ItemInfo.Value = stationItems[0].ItemInfo.Value;
            stationItems[ItemCount - 1].ItemInfo.Name = stationItems[0].ItemInfo.Name;
            return;
        }
        stationItems[0].MenuType = 4;
        stationItems[ItemCount - 1].MenuType = 5;
        stationItems[ItemCount - 1].ParentItem = null;
        stationItems[0].ParentItem = null;
        if (stationItems[0].ItemInfo.Name == StringDecoder.chj(""))
        {
            stationItems[ItemCount - 1].ItemInfo.Name = StringDecoder.chj("e00uQQ==");
            return;
        }
        stationItems[ItemCount - 1].ItemInfo.Name = StringDecoder.chj("");
    }

    /// <summary>
    /// Clears the current panel's children, when there is a current panel, before the fixed input
    /// area is hidden.
    /// </summary>
    private void HideInputArea()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.ClearChildren();
        }
        fixtedInputArea.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the saved settings first so the controls start from saved values, and points
    /// SceneBuilder.ScrollView at the dialog while it is open. The cancel button opens a URL
    /// instead of discarding changes.
    /// </summary>
    private void BuildSettingsDialog()
    {
        LoadSettings();
        settingsDialog = new MessageDialog(StringDecoder.chf(""), StringDecoder.chf("Driu5Yqp5paH5qGj"), true);
        SceneBuilder.ScrollView = settingsDialog.Content.GetComponentInParent<ScrollRect>();
        settingsDialog.addConfirmListener(ApplySettings);
        settingsDialog.addCancelListener(delegate
        {
            Application.OpenURL(StringDecoder.cgf(""));
        });
        settingItems = new SettingItem[12];
        settingItems[0] = settingsDialog.addTitle(StringDecoder.chf(""));
        settingItems[1] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DYmL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.chf(""));
        settingItems[2] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), null);
        settingItems[3] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DZivfOWQpg=="), StringDecoder.chf("DaOA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        settingItems[4] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf(""));
        settingItems[5] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("hm0="));
        settingItems[6] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("hm0="));
        settingItems[7] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("Dayh"));
        settingItems[8] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("hm18Y218bQ=="), StringDecoder.chf(""));
        settingItems[9] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DZivfOWQpg=="), StringDecoder.chf("JZRS4omkMS4w44CBzpRo4omkMS41fM6UUuKJpDIuMOOAgc6UaOKJpDMuMA=="));
        settingItems[10] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf(""));
        settingItems[11] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), null);
        // The change handlers are called directly during the fill to set the interactable states.
        // They are registered only at the end, so setting SelectedIndex here cannot trigger them.
        settingsReady = false;
        if (LevelSurveyCalculator.isCaluclateMode)
        {
            settingItems[1].SelectedIndex = 1;
            settingItems[1].Text = StringDecoder.chf("");
        }
        else
        {
            settingItems[1].SelectedIndex = 0;
            settingItems[1].Text = StringDecoder.chf("DYmL6JaE5qih5byP");
        }
        OnCalculateModeChanged(settingItems[1].SelectedIndex);
        if (LevelSurveyCalculator.Type == 1)
        {
            settingItems[2].SelectedIndex = 0;
            settingItems[2].Text = StringDecoder.chf("");
        }
        else
        {
            settingItems[2].SelectedIndex = 1;
            settingItems[2].Text = StringDecoder.chf("");
        }
        if (LevelSurveyCalculator.IsCheckAndAlert)
        {
            settingItems[3].SelectedIndex = 0;
            settingItems[3].Text = StringDecoder.chf("DZiv");
        }
        else
        {
            settingItems[3].SelectedIndex = 1;
            settingItems[3].Text = StringDecoder.chf("DpCm");
        }
        // Only LevelType 1 to 4 are mapped. Any other value leaves the dropdown at its initial
        // selection.
        switch (LevelSurveyCalculator.LevelType)
        {
            case 1:
                settingItems[4].SelectedIndex = 0;
                settingItems[4].Text = StringDecoder.chf("r1Mz");
                break;
            case 2:
                settingItems[4].SelectedIndex = 1;
                settingItems[4].Text = StringDecoder.chf("");
                break;
            case 3:
                settingItems[4].SelectedIndex = 2;
                settingItems[4].Text = StringDecoder.chf("r1Mx");
                break;
            case 4:
                settingItems[4].SelectedIndex = 3;
                settingItems[4].Text = StringDecoder.chf("");
                break;
        }
        levelType_dropdownvalueChanged(settingItems[4].SelectedIndex);
        // The K values are shown using the default formatting for double.
        settingItems[5].Text = LevelSurveyCalculator.BackRuleK + "";
        settingItems[6].Text = LevelSurveyCalculator.ForeRuleK + "";
        settingItems[7].Text = LevelSurveyCalculator.DigitalRepeatTimes + "";
        // Only ReadingUnit 1 to 3 are mapped.
        switch (LevelSurveyCalculator.ReadingUnit)
        {
            case 1:
                settingItems[8].SelectedIndex = 0;
                settingItems[8].Text = StringDecoder.chf("hm0=");
                break;
            case 2:
                settingItems[8].SelectedIndex = 1;
                settingItems[8].Text = StringDecoder.chf("iG0=");
                break;
            case 3:
                settingItems[8].SelectedIndex = 2;
                settingItems[8].Text = StringDecoder.chf("j20=");
                break;
        }
        if (LevelSurveyCalculator.IsOpticalMicrometer)
        {
            settingItems[9].SelectedIndex = 0;
            settingItems[9].Text = StringDecoder.chf("DZiv");
        }
        else
        {
            settingItems[9].SelectedIndex = 1;
            settingItems[9].Text = StringDecoder.chf("DpCm");
        }
        // Landforms value 1 selects option 0. Every other value selects option 1.
        if (LevelSurveyCalculator.Landforms == 1)
        {
            settingItems[10].SelectedIndex = 0;
            settingItems[10].Text = StringDecoder.chf("");
        }
        else
        {
            settingItems[10].SelectedIndex = 1;
            settingItems[10].Text = StringDecoder.chf("DrGx5Yy6");
        }
        if (LevelSurveyCalculator.IsStationNumsAdjust)
        {
            settingItems[11].SelectedIndex = 0;
            settingItems[11].Text = StringDecoder.chf("");
        }
        else
        {
            settingItems[11].SelectedIndex = 1;
            settingItems[11].Text = StringDecoder.chf("");
        }
        settingItems[1].addIndexListener(OnCalculateModeChanged);
        settingItems[2].addIndexListener(measurementType_dropdownvalueChanged);
        settingItems[4].addIndexListener(levelType_dropdownvalueChanged);
        settingItems[7].addTextListener(readingTimes_Changed);
        settingsReady = true;
    }

    /// <summary>
    /// Relabels every row in list order. The list must already be built.
    /// </summary>
    public void RefreshNodeList()
    {
        foreach (MenuItem row in stationItems)
        {
            row.UpdateLabel();
        }
    }

    public void RefreshAllNodes()
    {
        RefreshNodeList();
    }

    /// <summary>
    /// Only input mode shows the station panel, so the unit change is applied straight away only
    /// there. The preference is stored in every mode.
    /// </summary>
    private void OnShowUnitChanged(bool value)//isShowUnit
    {
        Preferences.isShowUnit = value;
        if (State == ScreenState.InputData)
        {
            CurrentPanel.ApplyUnitVisibility();
        }
        new ToastMessage(StringDecoder.cgn(""), false);
    }

    /// <summary>
    /// Forwards to the current page, which must be non-null.
    /// </summary>
    public void setHierarchy()
    {
        CurrentPanel.setHierarchy();
    }
}
