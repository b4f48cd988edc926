using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Storage;
using InterfaceClass;
using Algorithm;
using ImageAdapt;

public class GameManager62 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    /// <summary>
    /// 设置窗口
    /// </summary>
    private MessageDialog m_md_Settings;

    /// <summary>
    /// 输入项
    /// </summary>
    private SettingItem[] m_aINs;

    private PopContainerItem[] _page15;

    private Text m_tx_Result;

    private bool m_isSettingsReady;

    private bool m_isStationReset;

    //平差类//
    private LevelSurvey2 calculate_03;

    /// <summary>
    /// 最后输出结果
    /// </summary>
    private List<string> out_strs;

    /// <summary>
    /// 当前文件名字
    /// </summary>
    private string m_sCurFile;

    /// <summary>
    /// 当前窗口
    /// </summary>
    private ScreenState m_ePage;

    //存储一些工具
    private Sprite[] Tool_Mg;

    private string m_sExtraInfo;

    private string m_sOutputNote;

    private ScrollRect m_sr;
    private Scrollbar m_sb;
    /// <summary>
    /// 输入数据
    /// </summary>
    private RectTransform m_rt_ID;
    private RectTransform m_rt_RG;
    private RectTransform m_rt_DS;
    /// <summary>
    /// 滑动控制的界面
    /// </summary>
    private Transform m_ts_TranslateAll;
    /// <summary>
    /// 输入数据按钮
    /// </summary>
    private Button m_bt_ID;
    /// <summary>
    /// 输出按钮
    /// </summary>
    private Button m_bt_EO;
    /// <summary>
    /// 出入按钮图片
    /// </summary>
    private Image m_im_IO;

    private List<MenuItem> m_iv_Ctrl;

    public ScreenState CurrentOutputMode
    {
        get { return m_ePage; }
        set { m_ePage = value; }
    }

    public string OutputNote
    {
        get { return m_sOutputNote; }
        set { m_sOutputNote = value; }
    }

    public string ExtraInfo
    {
        get { return m_sExtraInfo; }
        set { m_sExtraInfo = value; }
    }

    public bool HasAutoSaveFile
    {
        get
        {
            if (File.Exists(Application.persistentDataPath + StringDecoder.cez("VEF1dG8v") + m_sCurFile + StringDecoder.cez("")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private int ItemCount
    {
        get { return m_iv_Ctrl.Count; }
    }

    private StationPanel CurrentPanel
    {
        get { return MenuItem.CurrentPage; }
    }

    void Start()
    {
        Umeng.Analytics.bby(StringDecoder.cfa("1jI="));
        m_iv_Ctrl = new List<MenuItem>();
        MenuItem.PageIndex = 0;
        m_sCurFile = StringDecoder.cfa("1jI=");
        Tool_Mg = new Sprite[3];
        //输入数据
        Tool_Mg[0] = SurveyHelpers.LoadPlainSprite("input");
        //出入
        Tool_Mg[1] = SurveyHelpers.LoadPlainSprite("cu");
        //详细
        Tool_Mg[2] = SurveyHelpers.LoadPlainSprite("details");

        MenuItem.Progress = this;
        Transform _TEO = GameObject.Find("EO").transform;

        m_sr = _TEO.Find("Contents").GetComponent<ScrollRect>();
        m_sb = _TEO.Find("ScrollBar").GetComponent<Scrollbar>();
        m_rt_ID = _TEO.Find("Input_data").transform as RectTransform;
        m_rt_RG = _TEO.Find("height_differences_table").transform as RectTransform;
        m_rt_DS = _TEO.Find("detailed_adjustment_table").transform as RectTransform;
        MenuItem.SetContentRoot(m_rt_ID);

        m_ts_TranslateAll = _TEO.Find("Translate_all");

        //button按钮//
        m_bt_ID = _TEO.Find("Input_data_button").GetComponent<Button>();
        m_bt_EO = _TEO.Find("Show_Console_Button").GetComponent<Button>();

        m_im_IO = _TEO.Find("Input_or_output_image").GetComponent<Image>();
        m_tx_Result = _TEO.Find(StringDecoder.cfa("")).GetComponent<Text>();

        SceneBuilder.BuildMenu(StringDecoder.cfa("uG1scy8=") + m_sCurFile, this);

        m_bt_EO.onClick.AddListener(AddStation);

        _page15 = PopFactory.GetSettingPrefabContainer(StringDecoder.cfa("uG1scy8=") + m_sCurFile);

        _page15[0].setElement(Preferences.isShowUnit);
        _page15[0].addListener(OnShowUnitChanged);
        _page15[1].setElement(Preferences.RoundingType - 1);
        _page15[1].addListener(OnRoundingChanged);
        _page15[2].setElement(Preferences.observeOrder);
        _page15[2].addListener(OnObserveOrderChanged);
        _page15[3].addListener(OnSettingsClicked);
        _page15[4].addListener(OnCopyResultClicked);
        _page15[5].setElement(Preferences.isAutoSaveInOL);
        _page15[5].addListener(OnAutoSaveChanged);
        _page15[6].addListener(GameObject.Find("GameManagerHelper").GetComponent<GameManagerHelper>().ClearFileList);

        GameManagerHelper.isMonitorRightSlide = false;

        if (Preferences.lastMessage != "")
        {
            LoadLevelsByName(Preferences.lastMessage);
            return;
        }

        if (!Preferences.isAutoSaveInOL || !HasAutoSaveFile)
        {
            //界面重置
            CreateDefaultSession();
        }
    }

    void OnDestroy()
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfr("") + m_sCurFile + StringDecoder.cfr("");

        if (!File.Exists(url))
        {
            return;
        }

        document.Load(url);

        XmlNodeList documentSteps = document.SelectSingleNode(StringDecoder.cfr("")).ChildNodes;

        int uxkumxvg = documentSteps.Count;

        documentSteps[uxkumxvg - 4].Attributes[StringDecoder.cfr("")].Value = MenuItem.BestScore.Prefix;
        documentSteps[uxkumxvg - 3].Attributes[StringDecoder.cfr("")].Value = MenuItem.BestScore.Suffix;
        documentSteps[uxkumxvg - 2].Attributes[StringDecoder.cfr("")].Value = MenuItem.LastScore.Prefix;
        documentSteps[uxkumxvg - 1].Attributes[StringDecoder.cfr("")].Value = MenuItem.LastScore.Suffix;

        document.Save(url);

        SaveRecordFile();

        MenuItem.ClearCurrent();

        StationPanel.ClearScreenStack();
    }

    private string GetLicenseState()
    {
        try
        {
            if (ObscuredPrefs.HasKey(StringDecoder.cff("")))
            {
                string _Md5 = Preferences.AccountToken;

                if (_Md5.Substring(2, 6) == SystemInfo.deviceUniqueIdentifier.ToLower().Substring(8, 1) + ObscuredPrefs.GetString(StringDecoder.cff(""), "")[3].ToString() + SystemInfo.deviceUniqueIdentifier.ToUpper().Substring(3, 1) + ObscuredPrefs.GetInt(StringDecoder.cff("DGVjb25k"), 0).ToString().Substring(0, 1) + ObscuredPrefs.GetInt(StringDecoder.cff("Em9udGg="), 0).ToString().Substring(ObscuredPrefs.GetInt(StringDecoder.cff("Em9udGg="), 0).ToString().Length - 1, 1) + SystemInfo.deviceUniqueIdentifier.ToLower().Substring(0, 1)
                    && CodeUtil.ValidateCode(StringDecoder.cff(""), _Md5, ObscuredPrefs.GetString(StringDecoder.cff(""), "")))
                {
                    return StringDecoder.cff("K3J1ZQ==");
                }
            }
        }
        catch (Exception)
        {
        }

        return StringDecoder.cff("");
    }

    #region 窗口显示
    public void OnBackClicked()
    {
        if (CurrentOutputMode == ScreenState.InputData)
        {
            MainManager.nodeID = StringDecoder.cfb("sjI=");
            SceneManager.LoadScene(StringDecoder.cfb(""));
            return;
        }
        SwitchScreen(ScreenState.InputData);
    }

    private void SwitchScreen(ScreenState state)
    {
        CurrentOutputMode = state;
        switch (CurrentOutputMode)
        {
            case ScreenState.InputData:
                ResetStationFlags();
                ClearHeightTable();
                ClearDetailTable();
                m_rt_ID.gameObject.SetActive(true);
                m_im_IO.sprite = Tool_Mg[0];
                m_bt_EO.onClick.RemoveAllListeners();
                m_bt_EO.onClick.AddListener(AddStation);
                m_bt_ID.gameObject.SetActive(true);
                m_tx_Result.gameObject.SetActive(false);
                //不能左右移动//
                m_sr.horizontal = false;
                m_sr.horizontalScrollbar = null;
                m_sr.content = m_rt_ID;
                m_sb.gameObject.SetActive(false);
                m_ts_TranslateAll.parent.gameObject.SetActive(true);
                m_iv_Ctrl[0].Toggle.isOn = true;
                break;
            case ScreenState.SmallResultOutput:
                m_bt_ID.gameObject.SetActive(false);
                m_tx_Result.gameObject.SetActive(true);
                m_ts_TranslateAll.parent.gameObject.SetActive(false);
                CurrentPanel.screenData.Toggle.isOn = false;
                ShowHeightResult();
                ShowResultText();
                break;
            case ScreenState.BigResultOutput:
                ShowBigResultPanel();
                break;
        }
    }

    public void ShowBigResultPanel()
    {
        if (GetLicenseState() != StringDecoder.cfe("HXJ1ZQ=="))
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog ad_t = new ConfirmDialog(true);
                ad_t.setPromptContent(StringDecoder.cfe(""), StringDecoder.cfe(""));
                ad_t.show();
                ad_t.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find(StringDecoder.cfe("")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }

        CurrentOutputMode = ScreenState.BigResultOutput;
        m_im_IO.sprite = Tool_Mg[2];
        m_bt_EO.onClick.RemoveAllListeners();
        m_bt_EO.onClick.AddListener(ShowHeightResult);
        m_sb.gameObject.SetActive(true);
        ClearInputPanel();
        ClearHeightTable();
        m_rt_DS.gameObject.SetActive(true);
        m_sr.horizontal = true;
        m_sr.horizontalScrollbar = m_sb;
        m_sr.content = m_rt_DS;

        string[] lines = calculate_03.ConsoleDetailedAdjustmentTable();
        for (int p = 0; p < lines.Length; p++)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateDetailItem(), 7);
            panel.SetSevenFieldsFromText(lines[p]);
        }
    }

    public void ShowHeightResult()
    {
        m_im_IO.sprite = Tool_Mg[1];
        m_bt_EO.onClick.RemoveAllListeners();
        m_bt_EO.onClick.AddListener(ShowBigResultPanel);
        m_sb.gameObject.SetActive(false);
        ClearInputPanel();
        ClearDetailTable();
        m_rt_RG.gameObject.SetActive(true);
        m_sr.horizontal = false;
        m_sr.horizontalScrollbar = null;
        m_sr.content = m_rt_RG;

        string[] lines = calculate_03.ConsoleHeightTable();
        for (int p = 0; p < lines.Length; p++)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateHeightItemAlt(), 3);
            panel.SetThreeFieldsFromText(lines[p]);
        }
    }

    public void ShowDetailEntry()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfc("")));
        item.transform.SetParent(m_rt_DS, false);
        item.transform.Find(StringDecoder.cfc("omFiZWwx")).GetComponent<Text>().text = StringDecoder.cfc("CYK55Y+3");
        item.transform.Find(StringDecoder.cfc("omFiZWwy")).GetComponent<Text>().text = StringDecoder.cfc("CLWL56uZ5pWw");
        item.transform.Find(StringDecoder.cfc("omFiZWwz")).GetComponent<Text>().text = StringDecoder.cfc("Bred56a7Cmtt");
        item.transform.Find(StringDecoder.cfc("omFiZWw0")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw1")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw2")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw3")).GetComponent<Text>().text = StringDecoder.cfc("");
    }

    public void ShowRuleInput()
    {
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.cfd(""), StringDecoder.cfd(""), StringDecoder.cfd("cW0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(calculate_03.PreCorrection, 4, true);
        dialog.addConfirmListener(() =>
        {
            double value = 0d;
            double.TryParse(inputField.text, out value);
            calculate_03.PreCorrection = value;
            Calculate();
        });
    }

    public void ShowSharedPanel()
    {
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    private void ShowResultText()
    {
        m_tx_Result.text = "";
        for (int m = 0; m < out_strs.Count; m++)
        {
            if (m == out_strs.Count - 1)
            {
                m_tx_Result.text += out_strs[m];
            }
            else
            {
                m_tx_Result.text = m_tx_Result.text + out_strs[m] + StringDecoder.cfn("Yg==");
            }
        }
    }
    #endregion

    #region 重置与删除
    private void ClearHeightTable()
    {
        for (int m = 1; m < m_rt_RG.childCount; m++)
        {
            Destroy(m_rt_RG.GetChild(m).gameObject);
        }
        m_rt_RG.gameObject.SetActive(false);
    }

    private void ClearDetailTable()
    {
        for (int m = 1; m < m_rt_DS.childCount; m++)
        {
            Destroy(m_rt_DS.GetChild(m).gameObject);
        }
        m_rt_DS.gameObject.SetActive(false);
    }

    private void ClearInputPanel()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.ClearChildren();
        }
        m_rt_ID.gameObject.SetActive(false);
    }

    private void ResetStationFlags()
    {
        if (m_isStationReset)
        {
            for (int m = 0; m < calculate_03.StationCount - 1; m++)
            {
                calculate_03.Stations[m].RecordType = 1;
            }
        }
    }

    public void RemoveSelectedStation()
    {
        int index = 0;

        foreach (MenuItem item in m_iv_Ctrl)
        {
            if (item.Toggle.isOn)
            {
                break;
            }
            index++;
        }
        if (index < 1 || index >= ItemCount - 1)
        {
            return;
        }

        //跳转上一个//
        m_iv_Ctrl[index].Toggle.isOn = false;
        m_iv_Ctrl[index - 1].Toggle.isOn = true;

        calculate_03.removeStation(m_iv_Ctrl[index].Station.Number);

        m_iv_Ctrl[index].RemoveToggle();

        //删除一个控件，排序后续的//
        m_iv_Ctrl.RemoveAt(index);

        for (int p = index; p < ItemCount; p++)
        {
            m_iv_Ctrl[p].UpdateLabel();
        }
    }
    #endregion

    #region 输入类方法
    private void AddStation()
    {
        LevelStation station = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        calculate_03.addNewStation(station, (LevelStation)null);

        MenuItem item = new MenuItem(3, CreateLevelItem(), station, null, true);
        m_iv_Ctrl.Insert(ItemCount - 2, item);
        item.Toggle.transform.SetSiblingIndex(ItemCount - 3);
        item.Toggle.isOn = true;

        if (ItemCount > 5)
        {
            RectTransform rt = m_ts_TranslateAll as RectTransform;
            rt.position = new Vector3(rt.position.x - 160f, rt.position.y, rt.position.z);
        }

        m_iv_Ctrl[ItemCount - 2].UpdateLabel();
    }

    public GameObject CreateLevelItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfo("")));
        item.transform.SetParent(m_ts_TranslateAll, false);
        return item;
    }

    public GameObject CreateHeightItemAlt()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfp("")));
        item.transform.SetParent(m_rt_RG, false);
        return item;
    }

    public GameObject CreateDetailItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfq("")));
        item.transform.SetParent(m_rt_DS, false);
        return item;
    }

    public void RefreshItemsInPlace()
    {
        foreach (MenuItem item in m_iv_Ctrl)
        {
            item.UpdateLabel();
        }
    }

    private void RefreshAll()
    {
        RefreshItemsInPlace();
        ShowSharedPanel();
    }

    public void ScheduleRefresh()
    {
        Invoke(StringDecoder.cfm(""), 0.05f);
    }

    public void setHierarchy()
    {
        CurrentPanel.setHierarchy();
    }

    private void Calculate()
    {
        out_strs = new List<string>();
        m_isStationReset = calculate_03.AreStationsUnmarked();
        calculate_03.calculate(ref out_strs, false);
        SwitchScreen(ScreenState.SmallResultOutput);
    }
    #endregion

    #region 菜单事件
    private void OnShowUnitChanged(bool show)
    {
        Preferences.isShowUnit = show;
        if (CurrentOutputMode == ScreenState.InputData)
        {
            CurrentPanel.ApplyUnitVisibility();
        }
        new ToastMessage(StringDecoder.cfg(""), false);
    }

    private void OnRoundingChanged(int index)
    {
        if (index == 0)
        {
            Preferences.RoundingType = 1;
            new ToastMessage(StringDecoder.cfh(""), false);
        }
        else
        {
            Preferences.RoundingType = 2;
            new ToastMessage(StringDecoder.cfh(""), false);
        }
        new ToastMessage(StringDecoder.cfh(""), false);
    }

    private void OnObserveOrderChanged(int index)
    {
        Preferences.observeOrder = index;
        CurrentPanel.setHierarchy();
        new ToastMessage(StringDecoder.cfi(""), false);
    }

    private void OnSettingsClicked()
    {
        OpenSettingsDialog();
        GameObject.Find(StringDecoder.cfj("eGFudmFz")).transform.Find(StringDecoder.cfj("")).gameObject.SetActive(false);
    }

    private void OnCopyResultClicked()
    {
        Transform Tabin = GameObject.Find(StringDecoder.cfk("lmFudmFz")).transform;

        if (GetLicenseState() != StringDecoder.cfk("oXJ1ZQ=="))
        {
            Tabin.Find(StringDecoder.cfk("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog ad_t = new ConfirmDialog(true);
                ad_t.setPromptContent(StringDecoder.cfk(""), StringDecoder.cfk(""));
                ad_t.show();
                ad_t.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find(StringDecoder.cfk("")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }

        GUIUtility.systemCopyBuffer = calculate_03.outputStrs();

        MessageDialog resultDialog = new MessageDialog(true);
        resultDialog.Label.lineSpacing = 1.5f;
        resultDialog.setContent(StringDecoder.cfk(""), StringDecoder.cfk("MqGu5a6a"), StringDecoder.cfk(""));
        resultDialog.addConfirmListener(() => resultDialog.close());
        resultDialog.addCancelListener(() =>
        {
            GUIUtility.systemCopyBuffer = StringDecoder.cey("");
            new ToastMessage(StringDecoder.cey(""), false);
            resultDialog.close();
        });

        Tabin.Find(StringDecoder.cfk("")).gameObject.SetActive(false);
    }

    private void OnAutoSaveChanged(bool a)
    {
        if (GetLicenseState() != StringDecoder.cfl("5HJ1ZQ=="))
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog ad_t = new ConfirmDialog(true);
                ad_t.setPromptContent(StringDecoder.cfl(""), StringDecoder.cfl(""));
                ad_t.show();
                ad_t.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
            }
            else
            {
                GameObject.Find(StringDecoder.cfl("")).GetComponent<MusicManager>().ShowRechargeDialog();
            }
            _page15[5].removeAllListeners();
            _page15[5].setElement(false);
            GameObject.Find(StringDecoder.cfl("02FudmFz")).transform.Find(StringDecoder.cfl("")).gameObject.SetActive(false);
            _page15[5].addListener(OnAutoSaveChanged);
            return;
        }

        Preferences.isAutoSaveInOL = a;

        if (a)
        {
            new ToastMessage(StringDecoder.cfl("eIeq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
        }
    }
    #endregion

    #region 设置窗口
    private void OpenSettingsDialog()
    {
        LoadSettingsFile();

        m_md_Settings = new MessageDialog(StringDecoder.cfx(""), StringDecoder.cfx(""), true);
        SceneBuilder.ScrollView = m_md_Settings.Content.GetComponentInParent<ScrollRect>();
        m_md_Settings.addConfirmListener(OnSettingsConfirmed);
        m_md_Settings.addCancelListener(() => Application.OpenURL(StringDecoder.cex("")));

        m_aINs = new SettingItem[13];
        m_aINs[0] = m_md_Settings.addTitle(StringDecoder.cfx(""));
        m_aINs[1] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L4mL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.cfx(""));
        m_aINs[2] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), null);
        m_aINs[3] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L5ivfOWQpg=="), StringDecoder.cfx("L6OA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        m_aINs[4] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("Ib6T5YWl5LiK5LiL5Lid6K+75pWwfOebtOaOpei+k+WFpei3neemuw=="));
        m_aINs[5] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("pG0="));
        m_aINs[6] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("pG0="));
        m_aINs[7] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("L6yh"));
        m_aINs[8] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("pG18Y218bQ=="), StringDecoder.cfx(""));
        m_aINs[9] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("+S41Y218MWNt"), StringDecoder.cfx("B5Ry4omkMS41fM6UcuKJpDMuMA=="));
        m_aINs[10] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx(""));
        m_aINs[11] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L5ivfOWQpg=="), StringDecoder.cfx(""));
        m_aINs[12] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), null);

        m_isSettingsReady = false;

        if (LevelSurvey2.isCaluclateMode)
        {
            m_aINs[1].SelectedIndex = 1;
            m_aINs[1].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aINs[1].SelectedIndex = 0;
            m_aINs[1].Text = StringDecoder.cfx("");
        }
        OnCalculateModeChanged(m_aINs[1].SelectedIndex);

        if (LevelSurvey2.Type == 1)
        {
            m_aINs[2].SelectedIndex = 0;
            m_aINs[2].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aINs[2].SelectedIndex = 1;
            m_aINs[2].Text = StringDecoder.cfx("");
        }

        if (LevelSurvey2.IsCheckAndAlert)
        {
            m_aINs[3].SelectedIndex = 0;
            m_aINs[3].Text = StringDecoder.cfx("L5iv");
        }
        else
        {
            m_aINs[3].SelectedIndex = 1;
            m_aINs[3].Text = StringDecoder.cfx("LJCm");
        }

        switch (LevelSurvey2.LevelType)
        {
            case 1:
                m_aINs[4].SelectedIndex = 0;
                m_aINs[4].Text = StringDecoder.cfx("jVMx");
                break;
            case 2:
                m_aINs[4].SelectedIndex = 1;
                m_aINs[4].Text = StringDecoder.cfx("");
                break;
        }
        OnLevelTypeChanged(m_aINs[4].SelectedIndex);

        m_aINs[5].Text = Convert.ToString(LevelSurvey2.BackRuleK);
        m_aINs[6].Text = Convert.ToString(LevelSurvey2.ForeRuleK);
        m_aINs[7].Text = Convert.ToString(LevelSurvey2.DigitalRepeatTimes);

        switch (LevelSurvey2.ReadingUnit)
        {
            case 1:
                m_aINs[8].SelectedIndex = 0;
                m_aINs[8].Text = StringDecoder.cfx("pG0=");
                break;
            case 2:
                m_aINs[8].SelectedIndex = 1;
                m_aINs[8].Text = StringDecoder.cfx("qm0=");
                break;
            case 3:
                m_aINs[8].SelectedIndex = 2;
                m_aINs[8].Text = StringDecoder.cfx("rW0=");
                break;
        }

        if (LevelSurvey2.Is1CmRule)
        {
            m_aINs[9].SelectedIndex = 1;
            m_aINs[9].Text = StringDecoder.cfx("+GNt");
        }
        else
        {
            m_aINs[9].SelectedIndex = 0;
            m_aINs[9].Text = StringDecoder.cfx("+S41Y20=");
        }

        if (LevelSurvey2.Landforms == 1)
        {
            m_aINs[10].SelectedIndex = 0;
            m_aINs[10].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aINs[10].SelectedIndex = 1;
            m_aINs[10].Text = StringDecoder.cfx("LLGx5Yy6");
        }

        if (LevelSurvey2.IsDoubleSetLevel)
        {
            m_aINs[11].SelectedIndex = 0;
            m_aINs[11].Text = StringDecoder.cfx("L5iv");
        }
        else
        {
            m_aINs[11].SelectedIndex = 1;
            m_aINs[11].Text = StringDecoder.cfx("LJCm");
        }

        if (LevelSurvey2.IsStationNumsAdjust)
        {
            m_aINs[12].SelectedIndex = 0;
            m_aINs[12].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aINs[12].SelectedIndex = 1;
            m_aINs[12].Text = StringDecoder.cfx("");
        }

        m_aINs[1].addIndexListener(OnCalculateModeChanged);
        m_aINs[2].addIndexListener(OnRouteTypeChanged);
        m_aINs[4].addIndexListener(OnLevelTypeChanged);
        m_aINs[7].addTextListener(OnRepeatTimesChanged);

        m_isSettingsReady = true;
    }

    private void OnSettingsConfirmed()
    {
        ApplySettings();
        SaveSettingsFile();
        m_md_Settings.close();
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.cge("")).GetComponent<ScrollRect>();
        RefreshAll();
    }

    private void ApplySettings()
    {
        if (m_aINs[1].SelectedIndex == 0)
        {
            LevelSurvey2.isCaluclateMode = false;
        }
        else
        {
            LevelSurvey2.isCaluclateMode = true;
        }

        LevelSurvey2.Type = m_aINs[2].SelectedIndex + 1;

        if (m_aINs[3].SelectedIndex == 0)
        {
            LevelSurvey2.IsCheckAndAlert = true;
        }
        else
        {
            LevelSurvey2.IsCheckAndAlert = false;
        }

        LevelSurvey2.LevelType = m_aINs[4].SelectedIndex + 1;

        double value = 0d;
        double.TryParse(m_aINs[5].Text, out value);
        LevelSurvey2.BackRuleK = value;
        double.TryParse(m_aINs[6].Text, out value);
        LevelSurvey2.ForeRuleK = value;

        int t;
        int.TryParse(m_aINs[7].Text, out t);
        if (t <= 0 || t >= 6)
        {
            t = 1;
        }
        LevelSurvey2.DigitalRepeatTimes = t;

        LevelSurvey2.ReadingUnit = m_aINs[8].SelectedIndex + 1;

        if (m_aINs[9].SelectedIndex == 0)
        {
            LevelSurvey2.Is1CmRule = false;
        }
        else
        {
            LevelSurvey2.Is1CmRule = true;
        }

        LevelSurvey2.Landforms = m_aINs[10].SelectedIndex + 1;

        if (m_aINs[11].SelectedIndex == 0)
        {
            LevelSurvey2.IsDoubleSetLevel = true;
        }
        else
        {
            LevelSurvey2.IsDoubleSetLevel = false;
        }

        if (m_aINs[12].SelectedIndex == 0)
        {
            LevelSurvey2.IsStationNumsAdjust = true;
        }
        else
        {
            LevelSurvey2.IsStationNumsAdjust = false;
        }

        LevelStation.Mode = 2;
        LevelStation.IsDigital = LevelSurvey2.IsDigital;
        LevelStation.DigitalRepeatTimes = LevelSurvey2.DigitalRepeatTimes;
        LevelStation.IsSimplified = LevelSurvey2.IsDoubleSetLevel;

        calculate_03.setInitialParas();
    }

    private void OnCalculateModeChanged(int mode)
    {
        if (mode == 1)
        {
            LevelSurvey2.isCaluclateMode = true;
            m_aINs[7].setInteractable(false);
            m_aINs[11].SelectedIndex = 0;
            m_aINs[11].Text = StringDecoder.cga("");
            m_aINs[11].setInteractable(false);
            if (m_isSettingsReady)
            {
                new ToastMessage(StringDecoder.cga(""), false);
            }
        }
        else
        {
            LevelSurvey2.isCaluclateMode = false;
            m_aINs[11].setInteractable(true);
            if (calculate_03.getIsDigitalLevel())
            {
                m_aINs[7].setInteractable(true);
            }
        }
    }

    private void OnRouteTypeChanged(int index)
    {
        if (index == 0)
        {
            m_iv_Ctrl[0].MenuType = 1;
            m_iv_Ctrl[ItemCount - 1].MenuType = 2;
            m_iv_Ctrl[ItemCount - 1].ParentItem = m_iv_Ctrl[0];
            m_iv_Ctrl[0].ParentItem = m_iv_Ctrl[ItemCount - 1];
            m_iv_Ctrl[ItemCount - 1].ItemInfo.Value = m_iv_Ctrl[0].ItemInfo.Value;
            m_iv_Ctrl[ItemCount - 1].ItemInfo.Name = m_iv_Ctrl[0].ItemInfo.Name;
            return;
        }

        m_iv_Ctrl[0].MenuType = 4;
        m_iv_Ctrl[ItemCount - 1].MenuType = 5;
        m_iv_Ctrl[ItemCount - 1].ParentItem = null;
        m_iv_Ctrl[0].ParentItem = null;

        if (m_iv_Ctrl[0].ItemInfo.Name == StringDecoder.cgb("ek0uQg=="))
        {
            m_iv_Ctrl[ItemCount - 1].ItemInfo.Name = StringDecoder.cgb("ek0uQQ==");
            return;
        }
        m_iv_Ctrl[ItemCount - 1].ItemInfo.Name = StringDecoder.cgb("ek0uQg==");
    }

    private void OnLevelTypeChanged(int index)
    {
        LevelSurvey2.LevelType = index + 1;
        if (LevelSurvey2.IsDigital)
        {
            m_aINs[5].setInteractable(false);
            m_aINs[6].setInteractable(false);
            m_aINs[9].setInteractable(false);
            m_aINs[7].setInteractable(true);
            foreach (LevelStation station in calculate_03.Stations)
            {
                station.ResizeRepeatData();
            }
        }
        else
        {
            m_aINs[5].setInteractable(true);
            m_aINs[6].setInteractable(true);
            m_aINs[9].setInteractable(true);
            m_aINs[7].setInteractable(false);
        }
    }

    private void OnRepeatTimesChanged(string text)
    {
        int times = 0;
        int.TryParse(text, out times);
        if (times <= 0 || times >= 6)
        {
            times = 1;
            new ToastMessage(StringDecoder.cgc(""), true);
        }
        LevelSurvey2.DigitalRepeatTimes = times;
        LevelStation.DigitalRepeatTimes = times;
        foreach (LevelStation station in calculate_03.Stations)
        {
            station.ResizeRepeatData();
        }
    }
    #endregion

    #region LoadingFile相关
    public void CreateDefaultSession()
    {
        calculate_03 = new LevelSurvey2();

        MenuItem.LevelCalculator = calculate_03;

        OpenSettingsDialog();

        calculate_03.StartPoint = new LevelSegment(StringDecoder.cfw("wE0uQQ=="), 0d);

        if (LevelSurvey2.Type == 1)
        {
            calculate_03.EndPoint = new LevelSegment(StringDecoder.cfw("wE0uQQ=="), 0d);
        }
        else
        {
            calculate_03.EndPoint = new LevelSegment(StringDecoder.cfw(""), 0d);
        }

        LevelStation first = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        calculate_03.Stations.Add(first);
        LevelStation second = new LevelStation(calculate_03.EndPoint.Name, 2, 3);
        calculate_03.Stations.Add(second);

        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, calculate_03.StartPoint, false);
        m_iv_Ctrl.Add(begin);
        MenuItem firstItem = new MenuItem(3, CreateLevelItem(), first, null, false);
        m_iv_Ctrl.Add(firstItem);
        MenuItem secondItem = new MenuItem(3, CreateLevelItem(), second, null, false);
        m_iv_Ctrl.Add(secondItem);
        MenuItem end = new MenuItem(LevelSurvey2.Type == 1 ? 2 : 5, CreateLevelItem(), null, calculate_03.EndPoint, false);
        m_iv_Ctrl.Add(end);

        if (LevelSurvey2.Type == 1)
        {
            begin.ParentItem = end;
            end.ParentItem = begin;
        }

        begin.Toggle.isOn = true;
    }

    public void LoadLevelsFromFile()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfv("") + m_sCurFile + StringDecoder.cfv("OnhtbA==");

        doc.Load(url);

        XmlNodeList n1 = doc.SelectSingleNode(StringDecoder.cfv("R2F2ZUZpbGU=")).ChildNodes;

        calculate_03 = new LevelSurvey2(n1[0].Attributes[StringDecoder.cfv("")].Value);

        MenuItem.LevelCalculator = calculate_03;

        MenuItem.BestScore = new NumberedLabel(n1[1].Attributes[StringDecoder.cfv("")].Value, n1[2].Attributes[StringDecoder.cfv("")].Value);

        MenuItem.LastScore = new NumberedLabel(n1[3].Attributes[StringDecoder.cfv("")].Value, n1[4].Attributes[StringDecoder.cfv("")].Value);

        SaveSettingsFile();

        m_iv_Ctrl = new List<MenuItem>();

        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, calculate_03.StartPoint, false);
        m_iv_Ctrl.Add(begin);

        for (int p = 0; p < calculate_03.StationCount; p++)
        {
            bool editable = true;
            if (p == 0 || p == calculate_03.StationCount - 1)
            {
                editable = false;
            }
            MenuItem item = new MenuItem(3, CreateLevelItem(), calculate_03.Stations[p], null, editable);
            m_iv_Ctrl.Add(item);
        }

        if (LevelSurvey2.Type == 1)
        {
            MenuItem end = new MenuItem(2, CreateLevelItem(), null, calculate_03.EndPoint, false);
            m_iv_Ctrl.Add(end);
            begin.ParentItem = end;
            end.ParentItem = begin;
        }
        else
        {
            MenuItem end = new MenuItem(5, CreateLevelItem(), null, calculate_03.EndPoint, false);
            m_iv_Ctrl.Add(end);
        }

        begin.Toggle.isOn = true;

        new ToastMessage(StringDecoder.cfv(""), false);
    }

    public void LoadLevelsByName(string tt)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cft("") + tt;

        if (Preferences.lastMessage.Contains(StringDecoder.cft("wg==") + GameManagerHelper.TypeNumber))
        {
            url = Application.persistentDataPath + StringDecoder.cft("") + GameManagerHelper.TypeNumber + StringDecoder.cft("uw==") + tt;
        }

        doc.Load(url);

        XmlNodeList n1 = doc.SelectSingleNode(StringDecoder.cft("x2F2ZUZpbGU=")).ChildNodes;

        calculate_03 = new LevelSurvey2(n1[0].Attributes[StringDecoder.cft("")].Value);

        MenuItem.LevelCalculator = calculate_03;

        MenuItem.BestScore = new NumberedLabel(n1[1].Attributes[StringDecoder.cft("")].Value, n1[2].Attributes[StringDecoder.cft("")].Value);

        MenuItem.LastScore = new NumberedLabel(n1[3].Attributes[StringDecoder.cft("")].Value, n1[4].Attributes[StringDecoder.cft("")].Value);

        SaveSettingsFile();

        m_iv_Ctrl = new List<MenuItem>();

        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, calculate_03.StartPoint, false);
        m_iv_Ctrl.Add(begin);

        for (int p = 0; p < calculate_03.StationCount; p++)
        {
            bool editable = true;
            if (p == 0 || p == calculate_03.StationCount - 1)
            {
                editable = false;
            }
            MenuItem item = new MenuItem(3, CreateLevelItem(), calculate_03.Stations[p], null, editable);
            m_iv_Ctrl.Add(item);
        }

        if (LevelSurvey2.Type == 1)
        {
            MenuItem end = new MenuItem(2, CreateLevelItem(), null, calculate_03.EndPoint, false);
            m_iv_Ctrl.Add(end);
            begin.ParentItem = end;
            end.ParentItem = begin;
        }
        else
        {
            MenuItem end = new MenuItem(5, CreateLevelItem(), null, calculate_03.EndPoint, false);
            m_iv_Ctrl.Add(end);
        }

        begin.Toggle.isOn = true;

        new ToastMessage(StringDecoder.cft(""), false);
    }

    private void LoadSettingsFile()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfz("") + m_sCurFile + StringDecoder.cfz("");

        if (!File.Exists(url))
        {
            if ((object)MenuItem.BestScore == null)
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            if ((object)MenuItem.LastScore == null)
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            return;
        }

        try
        {
            doc.Load(url);

            XmlNodeList s = doc.SelectSingleNode(StringDecoder.cfz("")).ChildNodes;

            LevelSurvey2.IsDoubleSetLevel = s[0].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.IsCheckAndAlert = s[1].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.Type = int.Parse(s[2].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.IsStationNumsAdjust = s[3].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.LevelType = int.Parse(s[4].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.BackRuleK = double.Parse(s[5].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.ForeRuleK = double.Parse(s[6].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.Is1CmRule = s[7].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.Landforms = int.Parse(s[8].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.ReadingUnit = int.Parse(s[9].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.DigitalRepeatTimes = int.Parse(s[10].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.isCaluclateMode = s[11].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");

            string name = s[12].Attributes[StringDecoder.cfz("")].Value;
            string height = s[13].Attributes[StringDecoder.cfz("")].Value;
            if (name == "" && height == "")
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            else
            {
                MenuItem.BestScore = new NumberedLabel(name, height);
            }

            name = s[14].Attributes[StringDecoder.cfz("")].Value;
            height = s[15].Attributes[StringDecoder.cfz("")].Value;
            if (name == "" && height == "")
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            else
            {
                MenuItem.LastScore = new NumberedLabel(name, height);
            }

            LevelStation.Mode = 2;
            LevelStation.IsDigital = LevelSurvey2.IsDigital;
            LevelStation.DigitalRepeatTimes = LevelSurvey2.DigitalRepeatTimes;
            LevelStation.IsSimplified = LevelSurvey2.IsDoubleSetLevel;
        }
        catch (Exception e)
        {
            File.Delete(url);
            if ((object)MenuItem.BestScore == null)
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            if ((object)MenuItem.LastScore == null)
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            Debug.Log(string.Format(StringDecoder.cfz(""), e));
        }
    }
    #endregion

    #region 保存
    private void SaveSettingsFile()
    {
        XmlDocument document = new XmlDocument();

        string url = Application.persistentDataPath + StringDecoder.cfy("") + m_sCurFile + StringDecoder.cfy("");

        string dir = Application.persistentDataPath + StringDecoder.cfy("");

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        XmlElement element1 = document.CreateElement(StringDecoder.cfy(""));

        document.AppendChild(element1);

        XmlElement element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsDoubleSetLevel.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsCheckAndAlert.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Type.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsStationNumsAdjust.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.LevelType.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.BackRuleK.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.ForeRuleK.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Is1CmRule.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Landforms.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.ReadingUnit.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.DigitalRepeatTimes.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.isCaluclateMode.ToString());
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), MenuItem.BestScore.Prefix);
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), MenuItem.BestScore.Suffix);
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), MenuItem.LastScore.Prefix);
        element1.AppendChild(element3);

        element3 = document.CreateElement(StringDecoder.cfy(""));
        element3.SetAttribute(StringDecoder.cfy(""), MenuItem.LastScore.Suffix);
        element1.AppendChild(element3);

        document.Save(url);
    }

    public void SaveRecordFile()
    {
        if (!Preferences.isAutoSaveInOL)
        {
            return;
        }

        XmlDocument doc = new XmlDocument();

        string time = DateTime.Now.ToFileTime().ToString();

        string ser = Application.persistentDataPath + StringDecoder.cfu("vUF1dG8=");

        string url = ser + StringDecoder.cfu("vQ==") + m_sCurFile + ".xml";

        if (!Directory.Exists(ser))
        {
            Directory.CreateDirectory(ser);
        }

        XmlElement xmlinfo = doc.CreateElement(StringDecoder.cfu("wWF2ZUZpbGU="));

        xmlinfo.SetAttribute(StringDecoder.cfu(""), m_sCurFile);

        xmlinfo.SetAttribute(StringDecoder.cfu(""), m_sExtraInfo);

        xmlinfo.SetAttribute(StringDecoder.cfu("wXByaXRlU3Ry"), m_sOutputNote);

        xmlinfo.SetAttribute(StringDecoder.cfu("1mF0ZQ=="), time);

        xmlinfo.SetAttribute(StringDecoder.cfu(""), StringDecoder.cfu(""));

        doc.AppendChild(xmlinfo);

        XmlElement input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), calculate_03.outputStrs());
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), MenuItem.BestScore.Prefix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), MenuItem.BestScore.Suffix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), MenuItem.LastScore.Prefix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), MenuItem.LastScore.Suffix);
        xmlinfo.AppendChild(input_conclude);

        doc.Save(url);
    }

    public void SaveResultFileAlt(string name)
    {
        XmlDocument doc = new XmlDocument();

        string time = DateTime.Now.ToFileTime().ToString();

        string url = Application.persistentDataPath + StringDecoder.cfs("") + m_sCurFile + StringDecoder.cfs("Ag==") + time + StringDecoder.cfs("AnhtbA==");

        XmlElement xmlinfo = doc.CreateElement(StringDecoder.cfs("f2F2ZUZpbGU="));

        xmlinfo.SetAttribute(StringDecoder.cfs("amlsZU5hbWU="), name);

        xmlinfo.SetAttribute(StringDecoder.cfs(""), m_sCurFile);

        xmlinfo.SetAttribute(StringDecoder.cfs(""), m_sExtraInfo);

        xmlinfo.SetAttribute(StringDecoder.cfs("f3ByaXRlU3Ry"), m_sOutputNote);

        xmlinfo.SetAttribute(StringDecoder.cfs("aGF0ZQ=="), time);

        xmlinfo.SetAttribute(StringDecoder.cfs(""), StringDecoder.cfs(""));

        doc.AppendChild(xmlinfo);

        XmlElement input_conclude = doc.CreateElement(StringDecoder.cfs(""));
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), calculate_03.outputStrs());
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfs(""));
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), MenuItem.BestScore.Prefix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfs(""));
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), MenuItem.BestScore.Suffix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfs(""));
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), MenuItem.LastScore.Prefix);
        xmlinfo.AppendChild(input_conclude);

        input_conclude = doc.CreateElement(StringDecoder.cfs(""));
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), MenuItem.LastScore.Suffix);
        xmlinfo.AppendChild(input_conclude);

        doc.Save(url);

        new ToastMessage(StringDecoder.cfs(""), false);
    }
    #endregion
}
