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

public class GameManager63 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    private MessageDialog settingsDialog;
    private SettingItem[] AndroidUniversalSettingsButtons;//所有设置界面项目按钮
    private PopContainerItem[] PopContainerItems;
    private Text selfInput_OutputText;
    private bool isCaluclateModeAmending;
    private bool isDigitalLevel;
    private LevelSurveyCalculator readingRecord;
    private List<string> _testResultStrings;//测试结果展示
    private string _leveLMode;
    private ScreenState _currentMode;
    private Sprite[] goBackSprites;
    private string objNoInputInfo;
    private string remark;
    private ScrollRect inputArea;
    private Scrollbar inputAreaScrollBar;
    private RectTransform fixtedInputArea;
    private RectTransform multiInputArea;
    private RectTransform computeArea;
    private Transform smallOrBigOrinputAreaParentTransform;
    private Button advanceGoBackOrRecordOrAddStationButton;
    private Button goBackToResultOutputTableBtn;
    private Image typeImage;
    private List<MenuItem> dynamicRowNumberContainer;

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

    public string TypeString
    {
        get
        {
            return objNoInputInfo;
        }

        set
        {
            objNoInputInfo = value;
        }
    }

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

    public bool HasSavedFile
    {
        get
        {
            string path = Application.persistentDataPath + StringDecoder.cgh("ekF1dG8v") + _leveLMode + StringDecoder.cgh("");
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

    private int rowIndex
    {
        get
        {
            return dynamicRowNumberContainer.Count;
        }
    }

    private StationPanel CurrentPanel
    {
        get
        {
            return MenuItem.CurrentPage;
        }
    }

    private void Start()
    {
        Umeng.Analytics.bby(StringDecoder.cgi("3zM="));
        dynamicRowNumberContainer = new List<MenuItem>();
        MenuItem.PageIndex = 0;
        _leveLMode = StringDecoder.cgi("3zM=");

        goBackSprites = new Sprite[3];
        goBackSprites[0] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        goBackSprites[1] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        goBackSprites[2] = SurveyHelpers.LoadPlainSprite(StringDecoder.cgi(""));
        MenuItem.Progress = this;

        Transform MainCanvas = GameObject.Find(StringDecoder.cgi("")).transform;

        inputArea = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<ScrollRect>();
        inputAreaScrollBar = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Scrollbar>();
        fixtedInputArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        multiInputArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        computeArea = MainCanvas.Find(StringDecoder.cgi("")).transform as RectTransform;
        MenuItem.SetContentRoot(fixtedInputArea);
        smallOrBigOrinputAreaParentTransform = MainCanvas.Find(StringDecoder.cgi("")).transform;

        advanceGoBackOrRecordOrAddStationButton = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Button>();
        goBackToResultOutputTableBtn = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Button>();
        typeImage = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Image>();
        selfInput_OutputText = MainCanvas.Find(StringDecoder.cgi("")).GetComponent<Text>();

        SceneBuilder.BuildMenu(StringDecoder.cgi("sW1scy8=") + _leveLMode, this);
        goBackToResultOutputTableBtn.onClick.AddListener(newAddStation);

        PopContainerItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cgi("sW1scy8=") + _leveLMode);
        PopContainerItems[0].setElement(Preferences.isShowUnit);
        PopContainerItems[0].addListener(isPrintedInDirectionOfPerspective_toggled);
        PopContainerItems[1].setElement(Preferences.RoundingType - 1);
        PopContainerItems[1].addListener(roundingType_dropdownvalueChanged);
        PopContainerItems[2].setElement(Preferences.observeOrder);
        PopContainerItems[2].addListener(observeOrder_dropdownvalueChanged);
        PopContainerItems[3].addListener(OpenSettings);
        PopContainerItems[4].addListener(CopyResult);
        PopContainerItems[5].setElement(Preferences.isAutoSaveInOL);
        PopContainerItems[5].addListener(isAutoSaveInOL_toggled);
        PopContainerItems[6].addListener(GameObject.Find("Canvas").GetComponent<GameManagerHelper>().ClearFileList);

        GameManagerHelper.isMonitorRightSlide = false;

        if (Preferences.lastMessage != "")
        {
            LoadLevelFile(Preferences.lastMessage);
            return;
        }
        if (!Preferences.isAutoSaveInOL || !HasSavedFile)
        {
            CreateDefaultLevel();
        }
    }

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

    public void OnBackClicked()
    {
        OnBackPressed();
    }

    private void SwitchMode(ScreenState mode)
    {
        State = mode;
        switch (State)
        {
            case ScreenState.InputData:
                ResetReadCounts();
                ClearHeightTable();
                ClearDetailTable();
                fixtedInputArea.gameObject.SetActive(true);
                typeImage.sprite = goBackSprites[0];
                goBackToResultOutputTableBtn.onClick.RemoveAllListeners();
                goBackToResultOutputTableBtn.onClick.AddListener(newAddStation);
                advanceGoBackOrRecordOrAddStationButton.gameObject.SetActive(true);
                selfInput_OutputText.gameObject.SetActive(false);
                inputArea.horizontal = false;
                inputArea.horizontalScrollbar = null;
                inputArea.content = fixtedInputArea;
                inputAreaScrollBar.gameObject.SetActive(false);
                smallOrBigOrinputAreaParentTransform.parent.gameObject.SetActive(true);
                dynamicRowNumberContainer[0].Toggle.isOn = true;
                break;
            case ScreenState.SmallResultOutput:
                advanceGoBackOrRecordOrAddStationButton.gameObject.SetActive(false);
                selfInput_OutputText.gameObject.SetActive(true);
                smallOrBigOrinputAreaParentTransform.parent.gameObject.SetActive(false);
                CurrentPanel.screenData.Toggle.isOn = false;
                ShowHeightTable();
                ShowResultText();
                break;
            case ScreenState.BigResultOutput:
                ShowDetailView();
                break;
        }
    }

    private void ShowResultText()
    {
        selfInput_OutputText.text = "";
        for (int i = 0; i < _testResultStrings.Count; i++)
        {
            if (i == (_testResultStrings.Count - 1))
            {
                selfInput_OutputText.text += _testResultStrings[i];
            }
            else
            {
                selfInput_OutputText.text = selfInput_OutputText.text + _testResultStrings[i] + StringDecoder.cgv("ZQ==");
            }
        }
    }

    public void OpenLevelValueDialog()
    {
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.cgl(""), StringDecoder.cgl(""), StringDecoder.cgl("8m0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(readingRecord.PreCorrection, 4, true);
        dialog.addConfirmListener(delegate
        {
            double value = 0d;
            double.TryParse(inputField.text, out value);
            readingRecord.PreCorrection = value;
            Calculate();
        });
    }

    public void OpenLevelValueEditor()
    {
        OpenLevelValueDialog();
    }

    private void Calculate()
    {
        _testResultStrings = new List<string>();
        isDigitalLevel = readingRecord.AllStationsFlagFree();
        ((LevelCalculationInDegree)readingRecord).calculate(ref _testResultStrings, false);
        SwitchMode(ScreenState.SmallResultOutput);
    }

    private void OpenSettings()
    {
        BuildSettingsDialog();
        GameObject.Find(StringDecoder.cgq("K2FudmFz")).transform.Find(StringDecoder.cgq("")).gameObject.SetActive(false);
    }

    private void CopyResult()
    {
        Transform canvas = GameObject.Find(StringDecoder.cgr("")).transform;
        if (JudgeKeyAvailability() == -100)
        {
            canvas.Find(StringDecoder.cgr("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog aw = new ConfirmDialog(true);
                aw.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                aw.show();
                aw.addBtnListener(delegate
                {
                    MainManager.mainManager.ShowContactPanelCheck();
                });
                return;
            }
            GameObject.Find("ContainerScaleManagerOne").GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }
        GUIUtility.systemCopyBuffer = ((LevelCalculationInDegree)readingRecord).outputStrs();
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

    private void ClearDetailTable()
    {
        for (int i = 1; i < computeArea.childCount; i++)
        {
            Destroy(computeArea.GetChild(i).gameObject);
        }
        computeArea.gameObject.SetActive(false);
    }

    private void ClearHeightTable()
    {
        for (int i = 1; i < multiInputArea.childCount; i++)
        {
            Destroy(multiInputArea.GetChild(i).gameObject);
        }
        multiInputArea.gameObject.SetActive(false);
    }

    public GameObject SpawnStationNode()
    {
        GameObject gameObject = Instantiate(Resources.Load(StringDecoder.cgw("")) as GameObject);
        gameObject.transform.SetParent(smallOrBigOrinputAreaParentTransform, false);
        return gameObject;
    }

    public GameObject SpawnStationNodeSlot()
    {
        return SpawnStationNode();
    }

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

    private void ApplySettings()
    {
        ReadSettingsFromItems();
        SaveSettings();
        settingsDialog.close();
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.chm("")).GetComponent<ScrollRect>();
        RefreshAll();
    }

    private void RefreshAll()
    {
        RefreshNodeList();
        EnableHierarchy();
    }

    public void RestoreLevelFromFile()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string path = Application.persistentDataPath + StringDecoder.chd("") + _leveLMode + StringDecoder.chd("");
        xmlDocument.Load(path);
        XmlNodeList childNodeList = xmlDocument.SelectSingleNode(StringDecoder.chd("")).ChildNodes;
        readingRecord = new LevelSurveyCalculator(childNodeList[0].Attributes[StringDecoder.chd("")].Value);
        MenuItem.LevelCalculator = readingRecord;
        MenuItem.BestScore = new NumberedLabel(childNodeList[1].Attributes[StringDecoder.chd("")].Value, childNodeList[2].Attributes[StringDecoder.chd("")].Value);
        MenuItem.LastScore = new NumberedLabel(childNodeList[3].Attributes[StringDecoder.chd("")].Value, childNodeList[4].Attributes[StringDecoder.chd("")].Value);
        SaveSettings();
        dynamicRowNumberContainer = new List<MenuItem>();
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, readingRecord.StartPoint, false);
        dynamicRowNumberContainer.Add(startRow);
        for (var i = 0; i < readingRecord.StationCount; i++)
        {
            bool isMiddle = true;
            if (i == 0 || i == readingRecord.StationCount - 1)
            {
                isMiddle = false;
            }
            MenuItem dr = new MenuItem(3, SpawnStationNode(), readingRecord.Stations[i], null, isMiddle);
            dynamicRowNumberContainer.Add(dr);
        }
        if (LevelSurveyCalculator.Type == 1)
        {
            MenuItem endRow = new MenuItem(2, SpawnStationNode(), null, readingRecord.EndPoint, false);
            dynamicRowNumberContainer.Add(endRow);
            startRow.ParentItem = endRow;
            endRow.ParentItem = startRow;
        }
        else
        {
            MenuItem endRow = new MenuItem(5, SpawnStationNode(), null, readingRecord.EndPoint, false);
            dynamicRowNumberContainer.Add(endRow);
        }
        startRow.Toggle.isOn = true;
        new ToastMessage(StringDecoder.chd(""), false);
    }

    public void LoadSavedLevel()
    {
        RestoreLevelFromFile();
    }

    public void outputData_toggled(int value)//isCaluclateMode
    {
        if (value == 1)
        {
            LevelSurveyCalculator.isCaluclateMode = true;
            AndroidUniversalSettingsButtons[7].setInteractable(false);
            AndroidUniversalSettingsButtons[11].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[11].Text = StringDecoder.chi("");
            AndroidUniversalSettingsButtons[11].setInteractable(false);
            if (isCaluclateModeAmending)
            {
                new ToastMessage(StringDecoder.chi(""), false);
            }
        }
        else
        {
            LevelSurveyCalculator.isCaluclateMode = false;
            AndroidUniversalSettingsButtons[11].setInteractable(true);
            if (((LevelCalculationInDegree)readingRecord).getIsDigitalLevel())
            {
                AndroidUniversalSettingsButtons[7].setInteractable(true);
            }
        }
    }

    private void observeOrder_dropdownvalueChanged(int value)
    {
        Preferences.observeOrder = value;
        CurrentPanel.setHierarchy();
        new ToastMessage(StringDecoder.cgp(""), false);
    }

    private void SaveSettings()
    {
        XmlDocument xmlDocument = new XmlDocument();
        string savePath = Application.persistentDataPath + StringDecoder.chg("") + _leveLMode + StringDecoder.chg("");
        string folderPath = Application.persistentDataPath + StringDecoder.chg("");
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

    private void newAddStation()
    {
        LevelStation station = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        ((LevelCalculationInDegree)readingRecord).addNewStation(station, null);
        MenuItem dr = new MenuItem(3, SpawnStationNode(), station, null, true);
        dynamicRowNumberContainer.Insert(rowIndex - 2, dr);
        dr.Toggle.transform.SetSiblingIndex(rowIndex - 3);
        dr.Toggle.isOn = true;
        if (rowIndex > 5)
        {
            RectTransform rt = smallOrBigOrinputAreaParentTransform as RectTransform;
            rt.position = new Vector3(rt.position.x - 160f, rt.position.y, rt.position.z);
        }
        dynamicRowNumberContainer[rowIndex - 2].UpdateLabel();
    }

    public void EnableHierarchy()
    {
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    public void ShowHierarchyPanel()
    {
        EnableHierarchy();
    }

    private int JudgeKeyAvailability()
    {
        try
        {
            if (ObscuredPrefs.HasKey(StringDecoder.cgu("")))
            {
                string accountToken = Preferences.AccountToken;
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

    public void ShowHeightTable()
    {
        typeImage.sprite = goBackSprites[1];
        goBackToResultOutputTableBtn.onClick.RemoveAllListeners();
        goBackToResultOutputTableBtn.onClick.AddListener(ShowDetailView);
        inputAreaScrollBar.gameObject.SetActive(false);
        HideInputArea();
        ClearDetailTable();
        multiInputArea.gameObject.SetActive(true);
        inputArea.horizontal = false;
        inputArea.horizontalScrollbar = null;
        inputArea.content = multiInputArea;
        string[] heightTableStrings = ((LevelCalculationInDegree)readingRecord).ConsoleHeightTable();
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

    private void readingTimes_Changed(string sstr)//DigitalRepeatTimes
    {
        int repeatTime = 0;

        int.TryParse(sstr, out repeatTime);
        if (repeatTime <= 0 || repeatTime >= 6)
        {
            repeatTime = 1;
            new ToastMessage(StringDecoder.chk(""), true);
        }

        LevelSurveyCalculator.DigitalRepeatTimes = repeatTime;
        LevelStation.DigitalRepeatTimes = repeatTime;
        foreach (LevelStation station in readingRecord.Stations)
        {
            station.ResizeRepeatData();
        }
    }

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

    public void SaveLevelAs(string fileName)
    {
        XmlDocument xmlDocument = new XmlDocument();
        string createTime = DateTime.Now.ToFileTime().ToString();
        string savePath = Application.persistentDataPath + StringDecoder.cha("") + _leveLMode + StringDecoder.cha("xQ==") + createTime + StringDecoder.cha("");
        XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.cha("uGF2ZUZpbGU="));
        xmlElement.SetAttribute(StringDecoder.cha(""), fileName);
        xmlElement.SetAttribute(StringDecoder.cha("v3lwZQ=="), _leveLMode);
        xmlElement.SetAttribute(StringDecoder.cha("v3lwZVN0cg=="), objNoInputInfo);
        xmlElement.SetAttribute(StringDecoder.cha("uHByaXRlU3Ry"), remark);
        xmlElement.SetAttribute(StringDecoder.cha("r2F0ZQ=="), createTime);
        xmlElement.SetAttribute(StringDecoder.cha(""), StringDecoder.cha(""));
        xmlDocument.AppendChild(xmlElement);
        XmlElement xmlNode = xmlDocument.CreateElement(StringDecoder.cha(""));
        xmlNode.SetAttribute(StringDecoder.cha(""), ((LevelCalculationInDegree)readingRecord).outputStrs());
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

    public void ShowDetailView()
    {
        if (JudgeKeyAvailability() == -100)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog aw = new ConfirmDialog(true);
                aw.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                aw.show();
                aw.addBtnListener(delegate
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
        goBackToResultOutputTableBtn.onClick.RemoveAllListeners();
        goBackToResultOutputTableBtn.onClick.AddListener(ShowHeightTable);
        inputAreaScrollBar.gameObject.SetActive(true);
        HideInputArea();
        ClearHeightTable();
        computeArea.gameObject.SetActive(true);
        inputArea.horizontal = true;
        inputArea.horizontalScrollbar = inputAreaScrollBar;
        inputArea.content = computeArea;

        string[] ConsoleDetailedAdjustmentTableString = ((LevelCalculationInDegree)readingRecord).ConsoleDetailedAdjustmentTable();
        int ConsoleDetailedAdjustmentTableStringLength = ConsoleDetailedAdjustmentTableString.Length;
        for (var i = 0; i < ConsoleDetailedAdjustmentTableStringLength; i++)
        {
            LevelInfoPanel levelInfoPanel = new LevelInfoPanel(SpawnDetailRowSlot(), 7);
            levelInfoPanel.SetSevenFieldsFromText(ConsoleDetailedAdjustmentTableString[i]);
        }
    }

    public void OpenDetailPanel()
    {
        ShowDetailView();
    }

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

    public void ScheduleRefresh()
    {
        Invoke(StringDecoder.cgt(""), 0.05f);
    }

    public void ScheduleRefreshDelayed()
    {
        ScheduleRefresh();
    }

    public void RemoveSelectedStation()
    {
        int index = 0;
        foreach (MenuItem drn in dynamicRowNumberContainer)
        {
            if (drn.Toggle.isOn)
            {
                break;
            }
            index++;
        }
        if (index < 1 || index >= rowIndex - 1)
        {
            return;
        }

        dynamicRowNumberContainer[index].Toggle.isOn = false;
        dynamicRowNumberContainer[index - 1].Toggle.isOn = true;
        ((LevelCalculationInDegree)readingRecord).removeStation(dynamicRowNumberContainer[index].Station.Number);
        dynamicRowNumberContainer[index].RemoveToggle();
        dynamicRowNumberContainer.RemoveAt(index);
        for (var i = index; i < rowIndex; i++)
        {
            dynamicRowNumberContainer[i].UpdateLabel();
        }
    }

    public void RemoveStationAt()
    {
        RemoveSelectedStation();
    }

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
        readingRecord = new LevelSurveyCalculator(childNodeList[0].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        MenuItem.LevelCalculator = readingRecord;
        MenuItem.BestScore = new NumberedLabel(childNodeList[1].Attributes[StringDecoder.chb("UGFsdWU=")].Value, childNodeList[2].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        MenuItem.LastScore = new NumberedLabel(childNodeList[3].Attributes[StringDecoder.chb("UGFsdWU=")].Value, childNodeList[4].Attributes[StringDecoder.chb("UGFsdWU=")].Value);
        SaveSettings();
        dynamicRowNumberContainer = new List<MenuItem>();
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, readingRecord.StartPoint, false);
        dynamicRowNumberContainer.Add(startRow);
        for (var i = 0; i < readingRecord.StationCount; i++)
        {
            bool isMiddle = true;
            if (i == 0 || i == readingRecord.StationCount - 1)
            {
                isMiddle = false;
            }
            MenuItem dr = new MenuItem(3, SpawnStationNode(), readingRecord.Stations[i], null, isMiddle);
            dynamicRowNumberContainer.Add(dr);
        }
        if (LevelSurveyCalculator.Type == 1)
        {
            MenuItem endRow = new MenuItem(2, SpawnStationNode(), null, readingRecord.EndPoint, false);
            dynamicRowNumberContainer.Add(endRow);
            startRow.ParentItem = endRow;
            endRow.ParentItem = startRow;
        }
        else
        {
            MenuItem endRow = new MenuItem(5, SpawnStationNode(), null, readingRecord.EndPoint, false);
            dynamicRowNumberContainer.Add(endRow);
        }
        startRow.Toggle.isOn = true;
        new ToastMessage(StringDecoder.chb(""), false);
    }

    public void LoadLevelByName(string xmlFilePath)
    {
        LoadLevelFile(xmlFilePath);
    }

    private void levelType_dropdownvalueChanged(int value)//LevelType
    {
        LevelSurveyCalculator.LevelType = value + 1;
        if (LevelSurveyCalculator.IsDigitalLevel)
        {
            AndroidUniversalSettingsButtons[5].setInteractable(false);
            AndroidUniversalSettingsButtons[6].setInteractable(false);
            AndroidUniversalSettingsButtons[7].setInteractable(true);
            foreach (LevelStation station in readingRecord.Stations)
            {
                station.ResizeRepeatData();
            }
        }
        else
        {
            AndroidUniversalSettingsButtons[5].setInteractable(true);
            AndroidUniversalSettingsButtons[6].setInteractable(true);
            AndroidUniversalSettingsButtons[7].setInteractable(false);
        }
    }

    private void OnDestroy()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string savePath = Application.persistentDataPath + StringDecoder.cgz("") + _leveLMode + StringDecoder.cgz("");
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

    public void CreateDefaultLevel()
    {
        readingRecord = new LevelSurveyCalculator();
        MenuItem.LevelCalculator = readingRecord;
        BuildSettingsDialog();
        readingRecord.StartPoint = new LevelSegment(StringDecoder.che("w00uQQ=="), 0d);
        if (LevelSurveyCalculator.Type == 1)
        {
            readingRecord.EndPoint = new LevelSegment(StringDecoder.che("w00uQQ=="), 0d);
        }
        else
        {
            readingRecord.EndPoint = new LevelSegment(StringDecoder.che(""), 0d);
        }
        LevelStation firstStation = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        readingRecord.Stations.Add(firstStation);
        LevelStation secondStation = new LevelStation(readingRecord.EndPoint.Name, 2, 3);
        readingRecord.Stations.Add(secondStation);
        MenuItem startRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 1 : 4, SpawnStationNode(), null, readingRecord.StartPoint, false);
        dynamicRowNumberContainer.Add(startRow);
        MenuItem firstRow = new MenuItem(3, SpawnStationNode(), firstStation, null, false);
        dynamicRowNumberContainer.Add(firstRow);
        MenuItem secondRow = new MenuItem(3, SpawnStationNode(), secondStation, null, false);
        dynamicRowNumberContainer.Add(secondRow);
        MenuItem endRow = new MenuItem(LevelSurveyCalculator.Type == 1 ? 2 : 5, SpawnStationNode(), null, readingRecord.EndPoint, false);
        dynamicRowNumberContainer.Add(endRow);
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

    private void isAutoSaveInOL_toggled(bool isOn)
    {
        if (JudgeKeyAvailability() == -100)
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog aw = new ConfirmDialog(true);
                aw.setPromptContent("解锁题材", "该题材为高级收费题材，请先到示例几何支付页面解锁此题材，再来编辑极坐标。想买亲专业极限编辑版或::专业解锁版::请到控制台问客服支付宝555-0100联系解锁（费用国际站1292.78元），更多题材只要1299.66元。极限编辑版功能（更多项目，更多样点，更多计算类型）");
                aw.show();
                aw.addBtnListener(delegate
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
        Preferences.isAutoSaveInOL = isOn;
        if (isOn)
        {
            new ToastMessage(StringDecoder.cgs("Ioeq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
        }
    }

    public void WriteAutoSave()
    {
        if (!Preferences.isAutoSaveInOL)
        {
            return;
        }
        XmlDocument xmlDocument = new XmlDocument();
        string createTime = DateTime.Now.ToFileTime().ToString();
        string folderPath = Application.persistentDataPath + StringDecoder.chc("QEF1dG8=");
        string savePath = folderPath + StringDecoder.chc("QA==") + _leveLMode + StringDecoder.chc("");
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.chc("PGF2ZUZpbGU="));
        xmlElement.SetAttribute(StringDecoder.chc("O3lwZQ=="), _leveLMode);
        xmlElement.SetAttribute(StringDecoder.chc("O3lwZVN0cg=="), objNoInputInfo);
        xmlElement.SetAttribute(StringDecoder.chc("PHByaXRlU3Ry"), remark);
        xmlElement.SetAttribute(StringDecoder.chc("K2F0ZQ=="), createTime);
        xmlElement.SetAttribute(StringDecoder.chc(""), StringDecoder.chc(""));
        xmlDocument.AppendChild(xmlElement);
        XmlElement xmlNode = xmlDocument.CreateElement(StringDecoder.chc(""));
        xmlNode.SetAttribute(StringDecoder.chc("OWFsdWU="), ((LevelCalculationInDegree)readingRecord).outputStrs());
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

    private void LoadSettings()
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        string path = Application.persistentDataPath + StringDecoder.chh("") + _leveLMode + StringDecoder.chh("");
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

    private void ResetReadCounts()
    {
        if (isDigitalLevel)
        {
            for (var i = 0; i < readingRecord.StationCount - 1; i++)
            {
                readingRecord.Stations[i].RecordType = 1;
            }
        }
    }

    private void ReadSettingsFromItems()
    {
        if (AndroidUniversalSettingsButtons[1].SelectedIndex == 0)
        {
            LevelSurveyCalculator.isCaluclateMode = false;
        }
        else
        {
            LevelSurveyCalculator.isCaluclateMode = true;
        }
        LevelSurveyCalculator.Type = AndroidUniversalSettingsButtons[2].SelectedIndex + 1;
        if (AndroidUniversalSettingsButtons[3].SelectedIndex == 0)
        {
            LevelSurveyCalculator.IsCheckAndAlert = true;
        }
        else
        {
            LevelSurveyCalculator.IsCheckAndAlert = false;
        }
        LevelSurveyCalculator.LevelType = AndroidUniversalSettingsButtons[4].SelectedIndex + 1;
        double localK = 0d;
        double.TryParse(AndroidUniversalSettingsButtons[5].Text, out localK);
        LevelSurveyCalculator.BackRuleK = localK;
        double.TryParse(AndroidUniversalSettingsButtons[6].Text, out localK);
        LevelSurveyCalculator.ForeRuleK = localK;
        int repeatTime;
        int.TryParse(AndroidUniversalSettingsButtons[7].Text, out repeatTime);
        if (repeatTime <= 0 || repeatTime >= 6)
        {
            repeatTime = 1;
        }
        LevelSurveyCalculator.DigitalRepeatTimes = repeatTime;
        LevelSurveyCalculator.ReadingUnit = AndroidUniversalSettingsButtons[8].SelectedIndex + 1;
        if (AndroidUniversalSettingsButtons[9].SelectedIndex == 0)
        {
            LevelSurveyCalculator.IsOpticalMicrometer = true;
        }
        else
        {
            LevelSurveyCalculator.IsOpticalMicrometer = false;
        }
        LevelSurveyCalculator.Landforms = AndroidUniversalSettingsButtons[10].SelectedIndex + 1;
        if (AndroidUniversalSettingsButtons[11].SelectedIndex == 0)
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
        ((LevelCalculationInDegree)readingRecord).setInitialParas();
    }

    private void measurementType_dropdownvalueChanged(int value)//Type
    {
        if (value == 0)
        {
            dynamicRowNumberContainer[0].MenuType = 1;
            dynamicRowNumberContainer[rowIndex - 1].MenuType = 2;
            dynamicRowNumberContainer[rowIndex - 1].ParentItem = dynamicRowNumberContainer[0];
            dynamicRowNumberContainer[0].ParentItem = dynamicRowNumberContainer[rowIndex - 1];
            dynamicRowNumberContainer[rowIndex - 1].ItemInfo.Value = dynamicRowNumberContainer[0].ItemInfo.Value;
            dynamicRowNumberContainer[rowIndex - 1].ItemInfo.Name = dynamicRowNumberContainer[0].ItemInfo.Name;
            return;
        }
        dynamicRowNumberContainer[0].MenuType = 4;
        dynamicRowNumberContainer[rowIndex - 1].MenuType = 5;
        dynamicRowNumberContainer[rowIndex - 1].ParentItem = null;
        dynamicRowNumberContainer[0].ParentItem = null;
        if (dynamicRowNumberContainer[0].ItemInfo.Name == StringDecoder.chj(""))
        {
            dynamicRowNumberContainer[rowIndex - 1].ItemInfo.Name = StringDecoder.chj("e00uQQ==");
            return;
        }
        dynamicRowNumberContainer[rowIndex - 1].ItemInfo.Name = StringDecoder.chj("");
    }

    private void HideInputArea()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.ClearChildren();
        }
        fixtedInputArea.gameObject.SetActive(false);
    }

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
        AndroidUniversalSettingsButtons = new SettingItem[12];
        AndroidUniversalSettingsButtons[0] = settingsDialog.addTitle(StringDecoder.chf(""));
        AndroidUniversalSettingsButtons[1] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DYmL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.chf(""));
        AndroidUniversalSettingsButtons[2] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), null);
        AndroidUniversalSettingsButtons[3] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DZivfOWQpg=="), StringDecoder.chf("DaOA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        AndroidUniversalSettingsButtons[4] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf(""));
        AndroidUniversalSettingsButtons[5] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("hm0="));
        AndroidUniversalSettingsButtons[6] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("hm0="));
        AndroidUniversalSettingsButtons[7] = settingsDialog.addInputField(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf("Dayh"));
        AndroidUniversalSettingsButtons[8] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("hm18Y218bQ=="), StringDecoder.chf(""));
        AndroidUniversalSettingsButtons[9] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf("DZivfOWQpg=="), StringDecoder.chf("JZRS4omkMS4w44CBzpRo4omkMS41fM6UUuKJpDIuMOOAgc6UaOKJpDMuMA=="));
        AndroidUniversalSettingsButtons[10] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), StringDecoder.chf(""));
        AndroidUniversalSettingsButtons[11] = settingsDialog.addDropdown(StringDecoder.chf(""), StringDecoder.chf(""), null);
        isCaluclateModeAmending = false;
        if (LevelSurveyCalculator.isCaluclateMode)
        {
            AndroidUniversalSettingsButtons[1].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[1].Text = StringDecoder.chf("");
        }
        else
        {
            AndroidUniversalSettingsButtons[1].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[1].Text = StringDecoder.chf("DYmL6JaE5qih5byP");
        }
        outputData_toggled(AndroidUniversalSettingsButtons[1].SelectedIndex);
        if (LevelSurveyCalculator.Type == 1)
        {
            AndroidUniversalSettingsButtons[2].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[2].Text = StringDecoder.chf("");
        }
        else
        {
            AndroidUniversalSettingsButtons[2].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[2].Text = StringDecoder.chf("");
        }
        if (LevelSurveyCalculator.IsCheckAndAlert)
        {
            AndroidUniversalSettingsButtons[3].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[3].Text = StringDecoder.chf("DZiv");
        }
        else
        {
            AndroidUniversalSettingsButtons[3].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[3].Text = StringDecoder.chf("DpCm");
        }
        switch (LevelSurveyCalculator.LevelType)
        {
            case 1:
                AndroidUniversalSettingsButtons[4].SelectedIndex = 0;
                AndroidUniversalSettingsButtons[4].Text = StringDecoder.chf("r1Mz");
                break;
            case 2:
                AndroidUniversalSettingsButtons[4].SelectedIndex = 1;
                AndroidUniversalSettingsButtons[4].Text = StringDecoder.chf("");
                break;
            case 3:
                AndroidUniversalSettingsButtons[4].SelectedIndex = 2;
                AndroidUniversalSettingsButtons[4].Text = StringDecoder.chf("r1Mx");
                break;
            case 4:
                AndroidUniversalSettingsButtons[4].SelectedIndex = 3;
                AndroidUniversalSettingsButtons[4].Text = StringDecoder.chf("");
                break;
        }
        levelType_dropdownvalueChanged(AndroidUniversalSettingsButtons[4].SelectedIndex);
        AndroidUniversalSettingsButtons[5].Text = LevelSurveyCalculator.BackRuleK + "";
        AndroidUniversalSettingsButtons[6].Text = LevelSurveyCalculator.ForeRuleK + "";
        AndroidUniversalSettingsButtons[7].Text = LevelSurveyCalculator.DigitalRepeatTimes + "";
        switch (LevelSurveyCalculator.ReadingUnit)
        {
            case 1:
                AndroidUniversalSettingsButtons[8].SelectedIndex = 0;
                AndroidUniversalSettingsButtons[8].Text = StringDecoder.chf("hm0=");
                break;
            case 2:
                AndroidUniversalSettingsButtons[8].SelectedIndex = 1;
                AndroidUniversalSettingsButtons[8].Text = StringDecoder.chf("iG0=");
                break;
            case 3:
                AndroidUniversalSettingsButtons[8].SelectedIndex = 2;
                AndroidUniversalSettingsButtons[8].Text = StringDecoder.chf("j20=");
                break;
        }
        if (LevelSurveyCalculator.IsOpticalMicrometer)
        {
            AndroidUniversalSettingsButtons[9].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[9].Text = StringDecoder.chf("DZiv");
        }
        else
        {
            AndroidUniversalSettingsButtons[9].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[9].Text = StringDecoder.chf("DpCm");
        }
        if (LevelSurveyCalculator.Landforms == 1)
        {
            AndroidUniversalSettingsButtons[10].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[10].Text = StringDecoder.chf("");
        }
        else
        {
            AndroidUniversalSettingsButtons[10].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[10].Text = StringDecoder.chf("DrGx5Yy6");
        }
        if (LevelSurveyCalculator.IsStationNumsAdjust)
        {
            AndroidUniversalSettingsButtons[11].SelectedIndex = 0;
            AndroidUniversalSettingsButtons[11].Text = StringDecoder.chf("");
        }
        else
        {
            AndroidUniversalSettingsButtons[11].SelectedIndex = 1;
            AndroidUniversalSettingsButtons[11].Text = StringDecoder.chf("");
        }
        AndroidUniversalSettingsButtons[1].addIndexListener(outputData_toggled);
        AndroidUniversalSettingsButtons[2].addIndexListener(measurementType_dropdownvalueChanged);
        AndroidUniversalSettingsButtons[4].addIndexListener(levelType_dropdownvalueChanged);
        AndroidUniversalSettingsButtons[7].addTextListener(readingTimes_Changed);
        isCaluclateModeAmending = true;
    }

    public void RefreshNodeList()
    {
        foreach (MenuItem dr in dynamicRowNumberContainer)
        {
            dr.UpdateLabel();
        }
    }

    public void RefreshAllNodes()
    {
        RefreshNodeList();
    }

    private void isPrintedInDirectionOfPerspective_toggled(bool value)//isShowUnit
    {
        Preferences.isShowUnit = value;
        if (State == ScreenState.InputData)
        {
            CurrentPanel.ApplyUnitVisibility();
        }
        new ToastMessage(StringDecoder.cgn(""), false);
    }

    public void setHierarchy()
    {
        CurrentPanel.setHierarchy();
    }
}
