/*
 * Runs one leveling-survey entry screen: Start wires scene objects and popup-menu handlers, then
 * either reloads a named record file or, when no auto-save file applies, builds a default session
 * of start point, two stations and end point. Each entry is a MenuItem kept in m_stationItems
 * alongside the LevelSurvey2 calculator's Stations list, and AddStation and RemoveSelectedStation
 * update both together. Calculate runs the calculator, and SwitchScreen moves between the input
 * view and two result tables that share one ScrollRect and one action button whose listener is
 * replaced on each switch. Settings live in static LevelSurvey2 and LevelStation members and pass
 * through the settings dialog and an XML settings file. OnDestroy and the save methods write
 * record XML files under persistentDataPath.
 */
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

/// <summary>
/// Start sets the static MenuItem.Progress to this instance, so MenuItem code reaches the host
/// through that reference. Per-scene state is held in the fields below; calculator options are
/// static and outlive the scene.
/// </summary>
public class GameManager62 : MonoBehaviour, ClickableItem, ActionMarker, ILevelDataProvider, ILevelOptionHost, ILevelResultHost, IDecimalSettings, AutoSaveItem, IAutoSaveHandler, ILevelSettingsHost
{
    /// <summary>
    /// 设置窗口
    /// </summary>
    private MessageDialog m_md_Settings;

    /// <summary>
    /// 输入项
    /// </summary>
    private SettingItem[] m_aSettingItems;

    /// <summary>
    /// Popup menu entries from PopFactory, wired in Start by fixed index: 0 unit display, 1
    /// rounding, 2 observe order, 3 settings, 4 copy result, 5 auto-save, 6 clear file list.
    /// </summary>
    private PopContainerItem[] m_aPopItems;

    /// <summary>
    /// Visible only in SmallResultOutput; ShowResultText fills it from out_strs.
    /// </summary>
    private Text m_tx_Result;

    /// <summary>
    /// Stays false while OpenSettingsDialog fills its controls, so OnCalculateModeChanged shows no
    /// toast for values set by code.
    /// </summary>
    private bool m_isSettingsReady;

    /// <summary>
    /// Set by Calculate from AreStationsUnmarked. When true, going back to input makes
    /// ResetStationFlags set RecordType back to 1 on every station except the last.
    /// </summary>
    private bool m_isStationReset;

    //平差类//
    private LevelSurvey2 m_calculator;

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
    private Sprite[] m_aModeSprites;

    /// <summary>
    /// Copied as an attribute into each record file written by SaveRecordFile and
    /// SaveResultFileAlt.
    /// </summary>
    private string m_sExtraInfo;

    /// <summary>
    /// Written as an attribute into record files, next to ExtraInfo.
    /// </summary>
    private string m_sOutputNote;

    /// <summary>
    /// One scroll view whose content is swapped between the input panel, the height table and the
    /// detailed table. The scrollbar below is attached and shown only for the detailed table.
    /// </summary>
    private ScrollRect m_sr;
    private Scrollbar m_sb;
    /// <summary>
    /// 输入数据
    /// </summary>
    private RectTransform m_rt_InputData;
    /// <summary>
    /// Both result tables keep child 0 as a fixed first row; the Clear methods destroy children
    /// from index 1 on.
    /// </summary>
    private RectTransform m_rt_HeightTable;
    private RectTransform m_rt_DetailTable;
    /// <summary>
    /// 滑动控制的界面
    /// </summary>
    private Transform m_ts_TranslateAll;
    /// <summary>
    /// 输入数据按钮
    /// </summary>
    private Button m_bt_InputData;
    /// <summary>
    /// 输出按钮
    /// </summary>
    private Button m_bt_EO;
    /// <summary>
    /// 出入按钮图片
    /// </summary>
    private Image m_im_IO;

    /// <summary>
    /// Order is start point at index 0, then stations, then end point last; removal and insertion
    /// rely on those two ends staying in place.
    /// </summary>
    private List<MenuItem> m_stationItems;

    /// <summary>
    /// Plain accessor for m_ePage; SwitchScreen and the menu handlers branch on it.
    /// </summary>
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

    /// <summary>
    /// True when a file exists at persistentDataPath plus a StringDecoder path segment, m_sCurFile
    /// and a suffix. Start reads it to decide whether to build a default session.
    /// </summary>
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

    /// <summary>
    /// Counts the start and end point entries as well as the stations, so a new session has 4.
    /// </summary>
    private int ItemCount
    {
        get { return m_stationItems.Count; }
    }

    /// <summary>
    /// The static current page of MenuItem. It can be null, which is why ClearInputPanel checks it.
    /// </summary>
    private StationPanel CurrentPanel
    {
        get { return MenuItem.CurrentPage; }
    }

    /// <summary>
    /// The order matters: the lists, MenuItem.Progress and the content root are set before any
    /// MenuItem exists, and the popup menu is wired before the session is loaded or created.
    /// </summary>
    void Start()
    {
        // Reports an analytics event through Umeng for this screen.
        Umeng.Analytics.bby(StringDecoder.cfa("1jI="));
        m_stationItems = new List<MenuItem>();
        // Resets a static page index that may still hold a value from an earlier scene.
        MenuItem.PageIndex = 0;
        m_sCurFile = StringDecoder.cfa("1jI=");
        // Sprite slots are used by index: 0 input view, 1 height result, 2 detailed table.
        m_aModeSprites = new Sprite[3];
        //输入数据
        m_aModeSprites[0] = SurveyHelpers.LoadPlainSprite("input");
        //出入
        m_aModeSprites[1] = SurveyHelpers.LoadPlainSprite("cu");
        //详细
        m_aModeSprites[2] = SurveyHelpers.LoadPlainSprite("details");

        MenuItem.Progress = this;
        // Every control below is found by child name under the scene object "EO". A missing name
        // makes GetComponent or transform throw.
        Transform root = GameObject.Find("EO").transform;

        m_sr = root.Find("Contents").GetComponent<ScrollRect>();
        m_sb = root.Find("ScrollBar").GetComponent<Scrollbar>();
        m_rt_InputData = root.Find("Input_data").transform as RectTransform;
        m_rt_HeightTable = root.Find("height_differences_table").transform as RectTransform;
        m_rt_DetailTable = root.Find("detailed_adjustment_table").transform as RectTransform;
        // MenuItem builds its input panels under this root.
        MenuItem.SetContentRoot(m_rt_InputData);

        m_ts_TranslateAll = root.Find("Translate_all");

        //button按钮//
        m_bt_InputData = root.Find("Input_data_button").GetComponent<Button>();
        m_bt_EO = root.Find("Show_Console_Button").GetComponent<Button>();

        m_im_IO = root.Find("Input_or_output_image").GetComponent<Image>();
        m_tx_Result = root.Find(StringDecoder.cfa("")).GetComponent<Text>();

        SceneBuilder.BuildMenu(StringDecoder.cfa("uG1scy8=") + m_sCurFile, this);

        // In the input view the action button adds a station. SwitchScreen and the Show methods
        // remove and replace this listener.
        m_bt_EO.onClick.AddListener(AddStation);

        // Uses the same key as BuildMenu above, so the containers match the menu just built.
        m_aPopItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cfa("uG1scy8=") + m_sCurFile);

        m_aPopItems[0].setElement(Preferences.isShowUnit);
        m_aPopItems[0].addListener(OnShowUnitChanged);
        // RoundingType is stored as 1 or 2 but the popup index is 0 or 1, hence the minus one.
        // OnRoundingChanged maps it back.
        m_aPopItems[1].setElement(Preferences.RoundingType - 1);
        m_aPopItems[1].addListener(OnRoundingChanged);
        m_aPopItems[2].setElement(Preferences.observeOrder);
        m_aPopItems[2].addListener(OnObserveOrderChanged);
        m_aPopItems[3].addListener(OnSettingsClicked);
        m_aPopItems[4].addListener(OnCopyResultClicked);
        m_aPopItems[5].setElement(Preferences.isAutoSaveInOL);
        m_aPopItems[5].addListener(OnAutoSaveChanged);
        // Index 6 is handed straight to GameManagerHelper.ClearFileList, so a GameManagerHelper
        // object must be in the scene.
        m_aPopItems[6].addListener(GameObject.Find("GameManagerHelper").GetComponent<GameManagerHelper>().ClearFileList);

        GameManagerHelper.isMonitorRightSlide = false;

        // A pending lastMessage loads that file and returns early, skipping the default-session
        // path below.
        if (Preferences.lastMessage != "")
        {
            LoadLevelsByName(Preferences.lastMessage);
            return;
        }

        // When auto-save is on and the file exists, neither branch runs here and no calculator is
        // created in Start.
        if (!Preferences.isAutoSaveInOL || !HasAutoSaveFile)
        {
            //界面重置
            CreateDefaultSession();
        }
    }

    /// <summary>
    /// When the scene closes, writes the current BestScore and LastScore prefix and suffix into the
    /// last four children of the stored file, then writes the auto-save record and clears static
    /// MenuItem and StationPanel state. If the file is missing, the method returns before any of
    /// that.
    /// </summary>
    void OnDestroy()
    {
        XmlDocument document = new XmlDocument();
        // A null XmlResolver keeps XmlDocument from resolving external entities or DTDs while
        // loading.
        document.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfr("") + m_sCurFile + StringDecoder.cfr("");

        if (!File.Exists(url))
        {
            return;
        }

        document.Load(url);

        XmlNodeList documentSteps = document.SelectSingleNode(StringDecoder.cfr("")).ChildNodes;

        // The last four children are expected to be the two labels in the order both save methods
        // append them. With 16 children, indices 12 to 15 are patched.
        int count = documentSteps.Count;

        // Throws if the file has fewer than four children or lacks the attribute.
        documentSteps[count - 4].Attributes[StringDecoder.cfr("")].Value = MenuItem.BestScore.Prefix;
        documentSteps[count - 3].Attributes[StringDecoder.cfr("")].Value = MenuItem.BestScore.Suffix;
        documentSteps[count - 2].Attributes[StringDecoder.cfr("")].Value = MenuItem.LastScore.Prefix;
        documentSteps[count - 1].Attributes[StringDecoder.cfr("")].Value = MenuItem.LastScore.Suffix;

        document.Save(url);

        SaveRecordFile();

        MenuItem.ClearCurrent();

        StationPanel.ClearScreenStack();
    }

    /// <summary>
    /// Returns one StringDecoder string on success and another otherwise. Callers compare the
    /// result with their own decoded constant to gate the detailed table, copying results and
    /// auto-save.
    /// </summary>
    private string GetLicenseState()
    {
        try
        {
            if (ObscuredPrefs.HasKey(StringDecoder.cff("")))
            {
                string _Md5 = Preferences.AccountToken;

                // Compares six characters of the stored token, starting at offset 2, with six
                // single characters built in order: a character of the lowercase device id, one of
                // a stored string, one of the uppercase device id, the first digit of one stored
                // int, the last digit of another, and the first lowercase device-id character. For
                // ints 305 and 12 those digits are "3" and "2". Only then is CodeUtil.ValidateCode
                // asked.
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
    /// <summary>
    /// From the input view this sets MainManager.nodeID and loads another scene. From either result
    /// view it only returns to the input view.
    /// </summary>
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

    /// <summary>
    /// Stores the new mode before branching, so handlers that read CurrentOutputMode during the
    /// switch already see it.
    /// </summary>
    private void SwitchScreen(ScreenState state)
    {
        CurrentOutputMode = state;
        switch (CurrentOutputMode)
        {
            // Restores the input layout: clears both result tables, sets the add-station listener
            // again, turns off horizontal scrolling, shows the station strip and re-selects the
            // start-point entry.
            case ScreenState.InputData:
                ResetStationFlags();
                ClearHeightTable();
                ClearDetailTable();
                m_rt_InputData.gameObject.SetActive(true);
                m_im_IO.sprite = m_aModeSprites[0];
                m_bt_EO.onClick.RemoveAllListeners();
                m_bt_EO.onClick.AddListener(AddStation);
                m_bt_InputData.gameObject.SetActive(true);
                m_tx_Result.gameObject.SetActive(false);
                //不能左右移动//
                m_sr.horizontal = false;
                m_sr.horizontalScrollbar = null;
                m_sr.content = m_rt_InputData;
                m_sb.gameObject.SetActive(false);
                m_ts_TranslateAll.parent.gameObject.SetActive(true);
                m_stationItems[0].Toggle.isOn = true;
                break;
            // The height table and text read calculator results and out_strs, so Calculate must
            // have run before this branch.
            case ScreenState.SmallResultOutput:
                m_bt_InputData.gameObject.SetActive(false);
                m_tx_Result.gameObject.SetActive(true);
                m_ts_TranslateAll.parent.gameObject.SetActive(false);
                // Turns off the current page's toggle so no input entry stays selected while
                // results are shown.
                CurrentPanel.screenData.Toggle.isOn = false;
                ShowHeightResult();
                ShowResultText();
                break;
            case ScreenState.BigResultOutput:
                ShowBigResultPanel();
                break;
        }
    }

    /// <summary>
    /// License gate. On failure, a senior account sees a dialog whose button opens the contact
    /// panel and other accounts get the recharge dialog, and the view is left unchanged. On
    /// success, the action button is pointed back at ShowHeightResult and the detailed table is
    /// rebuilt.
    /// </summary>
    public void ShowBigResultPanel()
    {
        if (GetLicenseState() != StringDecoder.cfe("HXJ1ZQ=="))
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.cfe(""), StringDecoder.cfe(""));
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find(StringDecoder.cfe("")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }

        CurrentOutputMode = ScreenState.BigResultOutput;
        m_im_IO.sprite = m_aModeSprites[2];
        m_bt_EO.onClick.RemoveAllListeners();
        m_bt_EO.onClick.AddListener(ShowHeightResult);
        m_sb.gameObject.SetActive(true);
        ClearInputPanel();
        ClearHeightTable();
        m_rt_DetailTable.gameObject.SetActive(true);
        // Only the detailed table scrolls sideways, so the horizontal scrollbar is attached here
        // and removed in the other views.
        m_sr.horizontal = true;
        m_sr.horizontalScrollbar = m_sb;
        m_sr.content = m_rt_DetailTable;

        // Each line from ConsoleDetailedAdjustmentTable becomes one new row under the detailed
        // table, filled as seven fields.
        string[] lines = m_calculator.ConsoleDetailedAdjustmentTable();
        for (int p = 0; p < lines.Length; p++)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateDetailItem(), 7);
            panel.SetSevenFieldsFromText(lines[p]);
        }
    }

    /// <summary>
    /// Builds the height table, one three-field row per line from ConsoleHeightTable. It points the
    /// action button at ShowBigResultPanel, so the button flips between the two result tables. Each
    /// of the two methods clears the other table and the input panel first.
    /// </summary>
    public void ShowHeightResult()
    {
        m_im_IO.sprite = m_aModeSprites[1];
        m_bt_EO.onClick.RemoveAllListeners();
        m_bt_EO.onClick.AddListener(ShowBigResultPanel);
        m_sb.gameObject.SetActive(false);
        ClearInputPanel();
        ClearDetailTable();
        m_rt_HeightTable.gameObject.SetActive(true);
        m_sr.horizontal = false;
        m_sr.horizontalScrollbar = null;
        m_sr.content = m_rt_HeightTable;

        string[] lines = m_calculator.ConsoleHeightTable();
        for (int p = 0; p < lines.Length; p++)
        {
            LevelInfoPanel panel = new LevelInfoPanel(CreateHeightItemAlt(), 3);
            panel.SetThreeFieldsFromText(lines[p]);
        }
    }

    /// <summary>
    /// Adds one row to the detailed table and sets its seven label children, found by name, to
    /// fixed StringDecoder texts.
    /// </summary>
    public void ShowDetailEntry()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfc("")));
        item.transform.SetParent(m_rt_DetailTable, false);
        item.transform.Find(StringDecoder.cfc("omFiZWwx")).GetComponent<Text>().text = StringDecoder.cfc("CYK55Y+3");
        item.transform.Find(StringDecoder.cfc("omFiZWwy")).GetComponent<Text>().text = StringDecoder.cfc("CLWL56uZ5pWw");
        item.transform.Find(StringDecoder.cfc("omFiZWwz")).GetComponent<Text>().text = StringDecoder.cfc("Bred56a7Cmtt");
        item.transform.Find(StringDecoder.cfc("omFiZWw0")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw1")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw2")).GetComponent<Text>().text = StringDecoder.cfc("");
        item.transform.Find(StringDecoder.cfc("omFiZWw3")).GetComponent<Text>().text = StringDecoder.cfc("");
    }

    /// <summary>
    /// Opens an input dialog prefilled with PreCorrection formatted to 4 decimals. Confirming
    /// stores the parsed value and runs Calculate again.
    /// </summary>
    public void ShowRuleInput()
    {
        ConfirmDialog dialog = new ConfirmDialog(true);
        dialog.setInputContent(StringDecoder.cfd(""), StringDecoder.cfd(""), StringDecoder.cfd("cW0="));
        dialog.show();
        InputField inputField = dialog.Root.transform.GetComponentInChildren<InputField>();
        inputField.text = AngleMath.FormatRounded(m_calculator.PreCorrection, 4, true);
        dialog.addConfirmListener(() =>
        {
            double value = 0d;
            // If the text does not parse, TryParse leaves value at 0, so for example "abc" stores
            // a correction of 0.
            double.TryParse(inputField.text, out value);
            m_calculator.PreCorrection = value;
            Calculate();
        });
    }

    /// <summary>
    /// Re-runs the current page's OnValueChanged with true.
    /// </summary>
    public void ShowSharedPanel()
    {
        MenuItem.CurrentPage.screenData.OnValueChanged(true);
    }

    /// <summary>
    /// Puts a separator between lines but not after the last one, so three lines give a, sep, b,
    /// sep, c. An empty list leaves the text empty.
    /// </summary>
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
    /// <summary>
    /// Starts at 1 to keep the first row. Unity's Destroy takes effect at the end of the frame, so
    /// childCount does not shrink during the loop and every later child is reached.
    /// </summary>
    private void ClearHeightTable()
    {
        for (int m = 1; m < m_rt_HeightTable.childCount; m++)
        {
            Destroy(m_rt_HeightTable.GetChild(m).gameObject);
        }
        m_rt_HeightTable.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same rule as ClearHeightTable: keeps child 0 and hides the table.
    /// </summary>
    private void ClearDetailTable()
    {
        for (int m = 1; m < m_rt_DetailTable.childCount; m++)
        {
            Destroy(m_rt_DetailTable.GetChild(m).gameObject);
        }
        m_rt_DetailTable.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the current page's children when there is one, then hides the input panel.
    /// </summary>
    private void ClearInputPanel()
    {
        if (CurrentPanel != null)
        {
            CurrentPanel.ClearChildren();
        }
        m_rt_InputData.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only when the last Calculate found no marked stations. The bound StationCount - 1
    /// leaves the last station unchanged: with 5 stations, indices 0 to 3 are reset.
    /// </summary>
    private void ResetStationFlags()
    {
        if (m_isStationReset)
        {
            for (int m = 0; m < m_calculator.StationCount - 1; m++)
            {
                m_calculator.Stations[m].RecordType = 1;
            }
        }
    }

    /// <summary>
    /// Finds the first entry whose toggle is on. If none is on, index ends at ItemCount.
    /// </summary>
    public void RemoveSelectedStation()
    {
        int index = 0;

        foreach (MenuItem item in m_stationItems)
        {
            if (item.Toggle.isOn)
            {
                break;
            }
            index++;
        }
        // Refuses the start point (index 0), the end point (ItemCount - 1) and the no-selection
        // case. With five entries only indices 1 to 3 pass.
        if (index < 1 || index >= ItemCount - 1)
        {
            return;
        }

        //跳转上一个//
        m_stationItems[index].Toggle.isOn = false;
        m_stationItems[index - 1].Toggle.isOn = true;

        // Removes from the calculator by station number, then removes the toggle and the list
        // entry, keeping both collections the same length.
        m_calculator.removeStation(m_stationItems[index].Station.Number);

        m_stationItems[index].RemoveToggle();

        //删除一个控件，排序后续的//
        m_stationItems.RemoveAt(index);

        // Entries after the removed one have moved up one place, so their labels are refreshed.
        for (int p = index; p < ItemCount; p++)
        {
            m_stationItems[p].UpdateLabel();
        }
    }
    #endregion

    #region 输入类方法
    /// <summary>
    /// Numbers the new station with MenuItem.BestScore.Next() and adds it to the calculator. The
    /// entry goes in at ItemCount - 2, before the last station and the end point: [begin, s1, s2,
    /// end] becomes [begin, s1, new, s2, end].
    /// </summary>
    private void AddStation()
    {
        LevelStation station = new LevelStation(MenuItem.BestScore.Next(), 0, 1);
        m_calculator.addNewStation(station, null);

        MenuItem item = new MenuItem(3, CreateLevelItem(), station, null, true);
        m_stationItems.Insert(ItemCount - 2, item);
        // After the insert, ItemCount - 3 equals the insert index, 2 in the example. That keeps
        // the sibling order under the strip the same as the list order, since CreateLevelItem
        // parents every entry there.
        item.Toggle.transform.SetSiblingIndex(ItemCount - 3);
        item.Toggle.isOn = true;

        // Once there are more than five entries, each addition shifts the strip 160 units left so
        // the new entry stays in view.
        if (ItemCount > 5)
        {
            RectTransform rt = m_ts_TranslateAll as RectTransform;
            rt.position = new Vector3(rt.position.x - 160f, rt.position.y, rt.position.z);
        }

        // Refreshes the entry now just before the end point, the last station, whose label may
        // depend on the new neighbour.
        m_stationItems[ItemCount - 2].UpdateLabel();
    }

    /// <summary>
    /// The prefab comes from Resources. worldPositionStays false makes it take the strip's local
    /// layout. The three Create methods differ only in prefab and parent.
    /// </summary>
    public GameObject CreateLevelItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfo("")));
        item.transform.SetParent(m_ts_TranslateAll, false);
        return item;
    }

    public GameObject CreateHeightItemAlt()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfp("")));
        item.transform.SetParent(m_rt_HeightTable, false);
        return item;
    }

    public GameObject CreateDetailItem()
    {
        GameObject item = Instantiate((GameObject)Resources.Load(StringDecoder.cfq("")));
        item.transform.SetParent(m_rt_DetailTable, false);
        return item;
    }

    /// <summary>
    /// Refreshes the label of every entry, including the start and end points.
    /// </summary>
    public void RefreshItemsInPlace()
    {
        foreach (MenuItem item in m_stationItems)
        {
            item.UpdateLabel();
        }
    }

    /// <summary>
    /// Refreshes the entry labels first, then the visible page, so the page reads the updated
    /// entries.
    /// </summary>
    private void RefreshAll()
    {
        RefreshItemsInPlace();
        ShowSharedPanel();
    }

    /// <summary>
    /// Invokes by name after 0.05 seconds. The StringDecoder result must name a method on this
    /// component, or Unity logs an error and nothing runs.
    /// </summary>
    public void ScheduleRefresh()
    {
        Invoke(StringDecoder.cfm(""), 0.05f);
    }

    public void setHierarchy()
    {
        CurrentPanel.setHierarchy();
    }

    /// <summary>
    /// A new out_strs list is made on each run and filled by calculate through ref. The
    /// unmarked-station flag is taken before calculate runs, then the small result view is shown.
    /// </summary>
    private void Calculate()
    {
        out_strs = new List<string>();
        m_isStationReset = m_calculator.AreStationsUnmarked();
        m_calculator.calculate(ref out_strs, false);
        SwitchScreen(ScreenState.SmallResultOutput);
    }
    #endregion

    #region 菜单事件
    /// <summary>
    /// The preference is saved in any mode, but unit visibility is applied to the panel at once
    /// only in the input view.
    /// </summary>
    private void OnShowUnitChanged(bool show)
    {
        Preferences.isShowUnit = show;
        if (CurrentOutputMode == ScreenState.InputData)
        {
            CurrentPanel.ApplyUnitVisibility();
        }
        new ToastMessage(StringDecoder.cfg(""), false);
    }

    /// <summary>
    /// Maps popup index 0 to RoundingType 1 and any other index to 2. Each branch shows its own
    /// toast and one more toast follows.
    /// </summary>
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

    /// <summary>
    /// Stores the order index and lays out the current page again, so CurrentPanel must not be null
    /// here.
    /// </summary>
    private void OnObserveOrderChanged(int index)
    {
        Preferences.observeOrder = index;
        CurrentPanel.setHierarchy();
        new ToastMessage(StringDecoder.cfi(""), false);
    }

    /// <summary>
    /// Opens the settings dialog, then hides a child of a named scene object.
    /// </summary>
    private void OnSettingsClicked()
    {
        OpenSettingsDialog();
        GameObject.Find(StringDecoder.cfj("eGFudmFz")).transform.Find(StringDecoder.cfj("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// Same license gate as ShowBigResultPanel. On success it puts the calculator's output string
    /// on the system clipboard and shows it in a dialog. Cancel replaces the clipboard with another
    /// string and shows a toast.
    /// </summary>
    private void OnCopyResultClicked()
    {
        Transform canvas = GameObject.Find(StringDecoder.cfk("lmFudmFz")).transform;

        if (GetLicenseState() != StringDecoder.cfk("oXJ1ZQ=="))
        {
            canvas.Find(StringDecoder.cfk("")).gameObject.SetActive(false);
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.cfk(""), StringDecoder.cfk(""));
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
                return;
            }
            GameObject.Find(StringDecoder.cfk("")).GetComponent<MusicManager>().ShowRechargeDialog();
            return;
        }

        GUIUtility.systemCopyBuffer = m_calculator.outputStrs();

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

        canvas.Find(StringDecoder.cfk("")).gameObject.SetActive(false);
    }

    /// <summary>
    /// On license failure it shows the prompt, then sets the auto-save item back to false.
    /// Listeners are removed first so this reset does not call this handler again, and are added
    /// back afterwards. On success it stores the choice; only turning it on shows a toast.
    /// </summary>
    private void OnAutoSaveChanged(bool a)
    {
        if (GetLicenseState() != StringDecoder.cfl("5HJ1ZQ=="))
        {
            if (Preferences.isSeniorAccount)
            {
                ConfirmDialog dialog = new ConfirmDialog(true);
                dialog.setPromptContent(StringDecoder.cfl(""), StringDecoder.cfl(""));
                dialog.show();
                dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
            }
            else
            {
                GameObject.Find(StringDecoder.cfl("")).GetComponent<MusicManager>().ShowRechargeDialog();
            }
            m_aPopItems[5].removeAllListeners();
            m_aPopItems[5].setElement(false);
            GameObject.Find(StringDecoder.cfl("02FudmFz")).transform.Find(StringDecoder.cfl("")).gameObject.SetActive(false);
            m_aPopItems[5].addListener(OnAutoSaveChanged);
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
    /// <summary>
    /// Loads the settings file first so the static LevelSurvey2 values it copies in are the stored
    /// ones. It builds 13 controls and fills each from those statics. Listeners are attached only
    /// after filling, so values set by code do not run the change handlers.
    /// </summary>
    private void OpenSettingsDialog()
    {
        LoadSettingsFile();

        m_md_Settings = new MessageDialog(StringDecoder.cfx(""), StringDecoder.cfx(""), true);
        // SceneBuilder.ScrollView points at the dialog while it is open; OnSettingsConfirmed
        // points it back at the scene's scroll view.
        SceneBuilder.ScrollView = m_md_Settings.Content.GetComponentInParent<ScrollRect>();
        m_md_Settings.addConfirmListener(OnSettingsConfirmed);
        // Cancel opens an external URL through Application.OpenURL and does not close the dialog
        // or apply values.
        m_md_Settings.addCancelListener(() => Application.OpenURL(StringDecoder.cex("")));

        // Index map used here and by ApplySettings: 0 title, 1 calculate mode, 2 route type, 3
        // check and alert, 4 level type, 5 back rule K, 6 fore rule K, 7 repeat times, 8 reading
        // unit, 9 1 cm rule, 10 landforms, 11 double set, 12 station-number adjust.
        m_aSettingItems = new SettingItem[13];
        m_aSettingItems[0] = m_md_Settings.addTitle(StringDecoder.cfx(""));
        m_aSettingItems[1] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L4mL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.cfx(""));
        m_aSettingItems[2] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), null);
        m_aSettingItems[3] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L5ivfOWQpg=="), StringDecoder.cfx("L6OA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
        m_aSettingItems[4] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("Ib6T5YWl5LiK5LiL5Lid6K+75pWwfOebtOaOpei+k+WFpei3neemuw=="));
        m_aSettingItems[5] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("pG0="));
        m_aSettingItems[6] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("pG0="));
        m_aSettingItems[7] = m_md_Settings.addInputField(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx("L6yh"));
        m_aSettingItems[8] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("pG18Y218bQ=="), StringDecoder.cfx(""));
        m_aSettingItems[9] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("+S41Y218MWNt"), StringDecoder.cfx("B5Ry4omkMS41fM6UcuKJpDMuMA=="));
        m_aSettingItems[10] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), StringDecoder.cfx(""));
        m_aSettingItems[11] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx("L5ivfOWQpg=="), StringDecoder.cfx(""));
        m_aSettingItems[12] = m_md_Settings.addDropdown(StringDecoder.cfx(""), StringDecoder.cfx(""), null);

        m_isSettingsReady = false;

        if (LevelSurvey2.isCaluclateMode)
        {
            m_aSettingItems[1].SelectedIndex = 1;
            m_aSettingItems[1].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aSettingItems[1].SelectedIndex = 0;
            m_aSettingItems[1].Text = StringDecoder.cfx("");
        }
        // Called directly once so controls 7 and 11 start with the right interactable state.
        // m_isSettingsReady is still false, so no toast.
        OnCalculateModeChanged(m_aSettingItems[1].SelectedIndex);

        if (LevelSurvey2.Type == 1)
        {
            m_aSettingItems[2].SelectedIndex = 0;
            m_aSettingItems[2].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aSettingItems[2].SelectedIndex = 1;
            m_aSettingItems[2].Text = StringDecoder.cfx("");
        }

        if (LevelSurvey2.IsCheckAndAlert)
        {
            m_aSettingItems[3].SelectedIndex = 0;
            m_aSettingItems[3].Text = StringDecoder.cfx("L5iv");
        }
        else
        {
            m_aSettingItems[3].SelectedIndex = 1;
            m_aSettingItems[3].Text = StringDecoder.cfx("LJCm");
        }

        // Only LevelType 1 or 2 selects an entry; any other value leaves the dropdown at its
        // default.
        switch (LevelSurvey2.LevelType)
        {
            case 1:
                m_aSettingItems[4].SelectedIndex = 0;
                m_aSettingItems[4].Text = StringDecoder.cfx("jVMx");
                break;
            case 2:
                m_aSettingItems[4].SelectedIndex = 1;
                m_aSettingItems[4].Text = StringDecoder.cfx("");
                break;
        }
        // Called directly to set which of controls 5, 6, 7 and 9 are editable for the current
        // level type.
        OnLevelTypeChanged(m_aSettingItems[4].SelectedIndex);

        m_aSettingItems[5].Text = Convert.ToString(LevelSurvey2.BackRuleK);
        m_aSettingItems[6].Text = Convert.ToString(LevelSurvey2.ForeRuleK);
        m_aSettingItems[7].Text = Convert.ToString(LevelSurvey2.DigitalRepeatTimes);

        // ReadingUnit 1 to 3 maps to dropdown indices 0 to 2.
        switch (LevelSurvey2.ReadingUnit)
        {
            case 1:
                m_aSettingItems[8].SelectedIndex = 0;
                m_aSettingItems[8].Text = StringDecoder.cfx("pG0=");
                break;
            case 2:
                m_aSettingItems[8].SelectedIndex = 1;
                m_aSettingItems[8].Text = StringDecoder.cfx("qm0=");
                break;
            case 3:
                m_aSettingItems[8].SelectedIndex = 2;
                m_aSettingItems[8].Text = StringDecoder.cfx("rW0=");
                break;
        }

        if (LevelSurvey2.Is1CmRule)
        {
            m_aSettingItems[9].SelectedIndex = 1;
            m_aSettingItems[9].Text = StringDecoder.cfx("+GNt");
        }
        else
        {
            m_aSettingItems[9].SelectedIndex = 0;
            m_aSettingItems[9].Text = StringDecoder.cfx("+S41Y20=");
        }

        if (LevelSurvey2.Landforms == 1)
        {
            m_aSettingItems[10].SelectedIndex = 0;
            m_aSettingItems[10].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aSettingItems[10].SelectedIndex = 1;
            m_aSettingItems[10].Text = StringDecoder.cfx("LLGx5Yy6");
        }

        if (LevelSurvey2.IsDoubleSetLevel)
        {
            m_aSettingItems[11].SelectedIndex = 0;
            m_aSettingItems[11].Text = StringDecoder.cfx("L5iv");
        }
        else
        {
            m_aSettingItems[11].SelectedIndex = 1;
            m_aSettingItems[11].Text = StringDecoder.cfx("LJCm");
        }

        if (LevelSurvey2.IsStationNumsAdjust)
        {
            m_aSettingItems[12].SelectedIndex = 0;
            m_aSettingItems[12].Text = StringDecoder.cfx("");
        }
        else
        {
            m_aSettingItems[12].SelectedIndex = 1;
            m_aSettingItems[12].Text = StringDecoder.cfx("");
        }

        m_aSettingItems[1].addIndexListener(OnCalculateModeChanged);
        m_aSettingItems[2].addIndexListener(OnRouteTypeChanged);
        m_aSettingItems[4].addIndexListener(OnLevelTypeChanged);
        m_aSettingItems[7].addTextListener(OnRepeatTimesChanged);

        m_isSettingsReady = true;
    }

    /// <summary>
    /// Applies the controls to the statics, saves them, closes the dialog, restores the scene
    /// scroll view and refreshes the entries, in that order.
    /// </summary>
    private void OnSettingsConfirmed()
    {
        ApplySettings();
        SaveSettingsFile();
        m_md_Settings.close();
        SceneBuilder.ScrollView = GameObject.Find(StringDecoder.cge("")).GetComponent<ScrollRect>();
        RefreshAll();
    }

    /// <summary>
    /// Turns the dialog back into static settings. Dropdowns saved as 1-based numbers (Type,
    /// LevelType, ReadingUnit, Landforms) are index + 1. The flags are set from whether index 0 is
    /// selected.
    /// </summary>
    private void ApplySettings()
    {
        if (m_aSettingItems[1].SelectedIndex == 0)
        {
            LevelSurvey2.isCaluclateMode = false;
        }
        else
        {
            LevelSurvey2.isCaluclateMode = true;
        }

        LevelSurvey2.Type = m_aSettingItems[2].SelectedIndex + 1;

        if (m_aSettingItems[3].SelectedIndex == 0)
        {
            LevelSurvey2.IsCheckAndAlert = true;
        }
        else
        {
            LevelSurvey2.IsCheckAndAlert = false;
        }

        LevelSurvey2.LevelType = m_aSettingItems[4].SelectedIndex + 1;

        double value = 0d;
        // TryParse sets value to 0 on failure, so a non-numeric K is stored as 0. The same
        // variable is reused for the second field.
        double.TryParse(m_aSettingItems[5].Text, out value);
        LevelSurvey2.BackRuleK = value;
        double.TryParse(m_aSettingItems[6].Text, out value);
        LevelSurvey2.ForeRuleK = value;

        int t;
        int.TryParse(m_aSettingItems[7].Text, out t);
        // Repeat times outside 1 to 5 fall back to 1: "7" becomes 1, and "abc" parses to 0 and
        // becomes 1.
        if (t <= 0 || t >= 6)
        {
            t = 1;
        }
        LevelSurvey2.DigitalRepeatTimes = t;

        LevelSurvey2.ReadingUnit = m_aSettingItems[8].SelectedIndex + 1;

        if (m_aSettingItems[9].SelectedIndex == 0)
        {
            LevelSurvey2.Is1CmRule = false;
        }
        else
        {
            LevelSurvey2.Is1CmRule = true;
        }

        LevelSurvey2.Landforms = m_aSettingItems[10].SelectedIndex + 1;

        if (m_aSettingItems[11].SelectedIndex == 0)
        {
            LevelSurvey2.IsDoubleSetLevel = true;
        }
        else
        {
            LevelSurvey2.IsDoubleSetLevel = false;
        }

        if (m_aSettingItems[12].SelectedIndex == 0)
        {
            LevelSurvey2.IsStationNumsAdjust = true;
        }
        else
        {
            LevelSurvey2.IsStationNumsAdjust = false;
        }

        // Copies the settings into LevelStation's statics, the same way LoadSettingsFile does,
        // then calls setInitialParas on the calculator.
        LevelStation.Mode = 2;
        LevelStation.IsDigital = LevelSurvey2.IsDigital;
        LevelStation.DigitalRepeatTimes = LevelSurvey2.DigitalRepeatTimes;
        LevelStation.IsSimplified = LevelSurvey2.IsDoubleSetLevel;

        m_calculator.setInitialParas();
    }

    /// <summary>
    /// Writes isCaluclateMode right away, before the dialog is confirmed. Mode 1 locks repeat times
    /// and forces control 11 to index 0. Mode 0 unlocks control 11, and unlocks repeat times only
    /// if the calculator reports a digital level.
    /// </summary>
    private void OnCalculateModeChanged(int mode)
    {
        if (mode == 1)
        {
            LevelSurvey2.isCaluclateMode = true;
            m_aSettingItems[7].setInteractable(false);
            m_aSettingItems[11].SelectedIndex = 0;
            m_aSettingItems[11].Text = StringDecoder.cga("");
            m_aSettingItems[11].setInteractable(false);
            if (m_isSettingsReady)
            {
                new ToastMessage(StringDecoder.cga(""), false);
            }
        }
        else
        {
            LevelSurvey2.isCaluclateMode = false;
            m_aSettingItems[11].setInteractable(true);
            if (m_calculator.getIsDigitalLevel())
            {
                m_aSettingItems[7].setInteractable(true);
            }
        }
    }

    /// <summary>
    /// Index 0 makes start and end menu types 1 and 2, links each as the other's parent, and copies
    /// the start's name and value to the end. Any other index uses types 4 and 5 and removes the
    /// links. The end gets whichever of two StringDecoder names differs from the start's name.
    /// </summary>
    private void OnRouteTypeChanged(int index)
    {
        if (index == 0)
        {
            m_stationItems[0].MenuType = 1;
            m_stationItems[ItemCount - 1].MenuType = 2;
            m_stationItems[ItemCount - 1].ParentItem = m_stationItems[0];
            m_stationItems[0].ParentItem = m_stationItems[ItemCount - 1];
            m_stationItems[ItemCount - 1].ItemInfo.Value = m_stationItems[0].ItemInfo.Value;
            m_stationItems[ItemCount - 1].ItemInfo.Name = m_stationItems[0].ItemInfo.Name;
            return;
        }

        m_stationItems[0].MenuType = 4;
        m_stationItems[ItemCount - 1].MenuType = 5;
        m_stationItems[ItemCount - 1].ParentItem = null;
        m_stationItems[0].ParentItem = null;

        if (m_stationItems[0].ItemInfo.Name == StringDecoder.cgb("ek0uQg=="))
        {
            m_stationItems[ItemCount - 1].ItemInfo.Name = StringDecoder.cgb("ek0uQQ==");
            return;
        }
        m_stationItems[ItemCount - 1].ItemInfo.Name = StringDecoder.cgb("ek0uQg==");
    }

    /// <summary>
    /// Writes LevelType at once, so LevelSurvey2.IsDigital reflects the new choice. For digital
    /// levels the rule K and 1 cm rule controls are locked, repeat times is unlocked, and every
    /// station's repeat data is resized.
    /// </summary>
    private void OnLevelTypeChanged(int index)
    {
        LevelSurvey2.LevelType = index + 1;
        if (LevelSurvey2.IsDigital)
        {
            m_aSettingItems[5].setInteractable(false);
            m_aSettingItems[6].setInteractable(false);
            m_aSettingItems[9].setInteractable(false);
            m_aSettingItems[7].setInteractable(true);
            foreach (LevelStation station in m_calculator.Stations)
            {
                station.ResizeRepeatData();
            }
        }
        else
        {
            m_aSettingItems[5].setInteractable(true);
            m_aSettingItems[6].setInteractable(true);
            m_aSettingItems[9].setInteractable(true);
            m_aSettingItems[7].setInteractable(false);
        }
    }

    /// <summary>
    /// Same 1 to 5 limit as ApplySettings, with a warning toast. The value is written to both
    /// static holders and every station's repeat data is resized right away.
    /// </summary>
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
        foreach (LevelStation station in m_calculator.Stations)
        {
            station.ResizeRepeatData();
        }
    }
    #endregion

    #region LoadingFile相关
    /// <summary>
    /// The calculator is created and published to MenuItem before OpenSettingsDialog, because the
    /// dialog's change handlers call m_calculator. The dialog also loads the settings file, so
    /// LevelSurvey2.Type and BestScore are set before the points and stations are built.
    /// </summary>
    public void CreateDefaultSession()
    {
        m_calculator = new LevelSurvey2();

        MenuItem.LevelCalculator = m_calculator;

        OpenSettingsDialog();

        m_calculator.StartPoint = new LevelSegment(StringDecoder.cfw("wE0uQQ=="), 0d);

        // With route Type 1 the end point gets the same name as the start; otherwise it gets a
        // different StringDecoder name.
        if (LevelSurvey2.Type == 1)
        {
            m_calculator.EndPoint = new LevelSegment(StringDecoder.cfw("wE0uQQ=="), 0d);
        }
        else
        {
            m_calculator.EndPoint = new LevelSegment(StringDecoder.cfw(""), 0d);
        }

        // The first station is numbered by BestScore.Next(); the second is named after the end
        // point.
        LevelStation first = new LevelStation(MenuItem.BestScore.Next(), 1, 1);
        m_calculator.Stations.Add(first);
        LevelStation second = new LevelStation(m_calculator.EndPoint.Name, 2, 3);
        m_calculator.Stations.Add(second);

        // Types 1 and 2 are used for Type 1 routes, 4 and 5 otherwise. This matches
        // OnRouteTypeChanged and the loaders. Start and end are linked only for Type 1.
        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, m_calculator.StartPoint, false);
        m_stationItems.Add(begin);
        MenuItem firstItem = new MenuItem(3, CreateLevelItem(), first, null, false);
        m_stationItems.Add(firstItem);
        MenuItem secondItem = new MenuItem(3, CreateLevelItem(), second, null, false);
        m_stationItems.Add(secondItem);
        MenuItem end = new MenuItem(LevelSurvey2.Type == 1 ? 2 : 5, CreateLevelItem(), null, m_calculator.EndPoint, false);
        m_stationItems.Add(end);

        if (LevelSurvey2.Type == 1)
        {
            begin.ParentItem = end;
            end.ParentItem = begin;
        }

        // Turning on the start point's toggle makes it the selected entry.
        begin.Toggle.isOn = true;
    }

    /// <summary>
    /// Reads a record whose child order matches the save methods: node 0 holds the calculator data
    /// passed to the LevelSurvey2 constructor, and nodes 1 to 4 hold the BestScore and LastScore
    /// prefix and suffix. The current static settings are then saved before the entries are
    /// rebuilt.
    /// </summary>
    public void LoadLevelsFromFile()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfv("") + m_sCurFile + StringDecoder.cfv("OnhtbA==");

        doc.Load(url);

        XmlNodeList nodes = doc.SelectSingleNode(StringDecoder.cfv("R2F2ZUZpbGU=")).ChildNodes;

        m_calculator = new LevelSurvey2(nodes[0].Attributes[StringDecoder.cfv("")].Value);

        MenuItem.LevelCalculator = m_calculator;

        MenuItem.BestScore = new NumberedLabel(nodes[1].Attributes[StringDecoder.cfv("")].Value, nodes[2].Attributes[StringDecoder.cfv("")].Value);

        MenuItem.LastScore = new NumberedLabel(nodes[3].Attributes[StringDecoder.cfv("")].Value, nodes[4].Attributes[StringDecoder.cfv("")].Value);

        SaveSettingsFile();

        m_stationItems = new List<MenuItem>();

        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, m_calculator.StartPoint, false);
        m_stationItems.Add(begin);

        // The first and last stations are created non-editable. With 4 stations, p = 0 and p = 3
        // are locked and p = 1 and 2 are editable.
        for (int p = 0; p < m_calculator.StationCount; p++)
        {
            bool editable = true;
            if (p == 0 || p == m_calculator.StationCount - 1)
            {
                editable = false;
            }
            MenuItem item = new MenuItem(3, CreateLevelItem(), m_calculator.Stations[p], null, editable);
            m_stationItems.Add(item);
        }

        if (LevelSurvey2.Type == 1)
        {
            MenuItem end = new MenuItem(2, CreateLevelItem(), null, m_calculator.EndPoint, false);
            m_stationItems.Add(end);
            begin.ParentItem = end;
            end.ParentItem = begin;
        }
        else
        {
            MenuItem end = new MenuItem(5, CreateLevelItem(), null, m_calculator.EndPoint, false);
            m_stationItems.Add(end);
        }

        begin.Toggle.isOn = true;

        new ToastMessage(StringDecoder.cfv(""), false);
    }

    /// <summary>
    /// Builds the path from fileName. If lastMessage contains a StringDecoder prefix followed by
    /// GameManagerHelper.TypeNumber, a TypeNumber folder is added to the path. The rest matches
    /// LoadLevelsFromFile.
    /// </summary>
    public void LoadLevelsByName(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cft("") + fileName;

        if (Preferences.lastMessage.Contains(StringDecoder.cft("wg==") + GameManagerHelper.TypeNumber))
        {
            url = Application.persistentDataPath + StringDecoder.cft("") + GameManagerHelper.TypeNumber + StringDecoder.cft("uw==") + fileName;
        }

        doc.Load(url);

        XmlNodeList nodes = doc.SelectSingleNode(StringDecoder.cft("x2F2ZUZpbGU=")).ChildNodes;

        m_calculator = new LevelSurvey2(nodes[0].Attributes[StringDecoder.cft("")].Value);

        MenuItem.LevelCalculator = m_calculator;

        MenuItem.BestScore = new NumberedLabel(nodes[1].Attributes[StringDecoder.cft("")].Value, nodes[2].Attributes[StringDecoder.cft("")].Value);

        MenuItem.LastScore = new NumberedLabel(nodes[3].Attributes[StringDecoder.cft("")].Value, nodes[4].Attributes[StringDecoder.cft("")].Value);

        SaveSettingsFile();

        m_stationItems = new List<MenuItem>();

        MenuItem begin = new MenuItem(LevelSurvey2.Type == 1 ? 1 : 4, CreateLevelItem(), null, m_calculator.StartPoint, false);
        m_stationItems.Add(begin);

        for (int p = 0; p < m_calculator.StationCount; p++)
        {
            bool editable = true;
            if (p == 0 || p == m_calculator.StationCount - 1)
            {
                editable = false;
            }
            MenuItem item = new MenuItem(3, CreateLevelItem(), m_calculator.Stations[p], null, editable);
            m_stationItems.Add(item);
        }

        if (LevelSurvey2.Type == 1)
        {
            MenuItem end = new MenuItem(2, CreateLevelItem(), null, m_calculator.EndPoint, false);
            m_stationItems.Add(end);
            begin.ParentItem = end;
            end.ParentItem = begin;
        }
        else
        {
            MenuItem end = new MenuItem(5, CreateLevelItem(), null, m_calculator.EndPoint, false);
            m_stationItems.Add(end);
        }

        begin.Toggle.isOn = true;

        new ToastMessage(StringDecoder.cft(""), false);
    }

    /// <summary>
    /// With no file, BestScore and LastScore get default labels only if still null, so labels
    /// already set are kept. Otherwise the 16 nodes are read in the order SaveSettingsFile writes
    /// them.
    /// </summary>
    private void LoadSettingsFile()
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        string url = Application.persistentDataPath + StringDecoder.cfz("") + m_sCurFile + StringDecoder.cfz("");

        if (!File.Exists(url))
        {
            if (MenuItem.BestScore == null)
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            if (MenuItem.LastScore == null)
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            return;
        }

        try
        {
            doc.Load(url);

            XmlNodeList nodes = doc.SelectSingleNode(StringDecoder.cfz("")).ChildNodes;

            LevelSurvey2.IsDoubleSetLevel = nodes[0].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.IsCheckAndAlert = nodes[1].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.Type = int.Parse(nodes[2].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.IsStationNumsAdjust = nodes[3].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.LevelType = int.Parse(nodes[4].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.BackRuleK = double.Parse(nodes[5].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.ForeRuleK = double.Parse(nodes[6].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.Is1CmRule = nodes[7].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");
            LevelSurvey2.Landforms = int.Parse(nodes[8].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.ReadingUnit = int.Parse(nodes[9].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.DigitalRepeatTimes = int.Parse(nodes[10].Attributes[StringDecoder.cfz("")].Value);
            LevelSurvey2.isCaluclateMode = nodes[11].Attributes[StringDecoder.cfz("")].Value == StringDecoder.cfz("nHJ1ZQ==");

            string name = nodes[12].Attributes[StringDecoder.cfz("")].Value;
            string height = nodes[13].Attributes[StringDecoder.cfz("")].Value;
            // Both label parts empty means no label was stored, so the default label is used.
            if (name == "" && height == "")
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            else
            {
                MenuItem.BestScore = new NumberedLabel(name, height);
            }

            name = nodes[14].Attributes[StringDecoder.cfz("")].Value;
            height = nodes[15].Attributes[StringDecoder.cfz("")].Value;
            if (name == "" && height == "")
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            else
            {
                MenuItem.LastScore = new NumberedLabel(name, height);
            }

            // Copies the settings into LevelStation's statics, the same way ApplySettings does.
            LevelStation.Mode = 2;
            LevelStation.IsDigital = LevelSurvey2.IsDigital;
            LevelStation.DigitalRepeatTimes = LevelSurvey2.DigitalRepeatTimes;
            LevelStation.IsSimplified = LevelSurvey2.IsDoubleSetLevel;
        }
        catch (Exception e)
        {
            File.Delete(url);
            if (MenuItem.BestScore == null)
            {
                MenuItem.BestScore = new NumberedLabel(StringDecoder.cfz("nFA="), "");
            }
            if (MenuItem.LastScore == null)
            {
                MenuItem.LastScore = new NumberedLabel(StringDecoder.cfz("ik0="), "");
            }
            Debug.Log(string.Format(StringDecoder.cfz(""), e));
        }
    }
    #endregion

    #region 保存
    /// <summary>
    /// Overwrites the settings file with 16 single-attribute elements in a fixed order.
    /// LoadSettingsFile reads them by index and OnDestroy patches the last four, so changing the
    /// order breaks both.
    /// </summary>
    private void SaveSettingsFile()
    {
        XmlDocument document = new XmlDocument();

        string url = Application.persistentDataPath + StringDecoder.cfy("") + m_sCurFile + StringDecoder.cfy("");

        string dir = Application.persistentDataPath + StringDecoder.cfy("");

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        XmlElement root = document.CreateElement(StringDecoder.cfy(""));

        document.AppendChild(root);

        XmlElement element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsDoubleSetLevel.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsCheckAndAlert.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Type.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.IsStationNumsAdjust.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.LevelType.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        // double.ToString here and double.Parse in LoadSettingsFile both use the current culture,
        // so the stored text matches the parser on the same device.
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.BackRuleK.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.ForeRuleK.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Is1CmRule.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.Landforms.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.ReadingUnit.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.DigitalRepeatTimes.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), LevelSurvey2.isCaluclateMode.ToString());
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), MenuItem.BestScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), MenuItem.BestScore.Suffix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), MenuItem.LastScore.Prefix);
        root.AppendChild(element);

        element = document.CreateElement(StringDecoder.cfy(""));
        element.SetAttribute(StringDecoder.cfy(""), MenuItem.LastScore.Suffix);
        root.AppendChild(element);

        document.Save(url);
    }

    /// <summary>
    /// Runs only while the auto-save preference is on. The file name is m_sCurFile plus ".xml" in a
    /// fixed folder, so each save replaces the previous auto-save.
    /// </summary>
    public void SaveRecordFile()
    {
        if (!Preferences.isAutoSaveInOL)
        {
            return;
        }

        XmlDocument doc = new XmlDocument();

        // ToFileTime gives 100-nanosecond intervals since 1601 UTC, stored as a decimal string.
        string time = DateTime.Now.ToFileTime().ToString();

        string dir = Application.persistentDataPath + StringDecoder.cfu("vUF1dG8=");

        string url = dir + StringDecoder.cfu("vQ==") + m_sCurFile + ".xml";

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        XmlElement xmlinfo = doc.CreateElement(StringDecoder.cfu("wWF2ZUZpbGU="));

        xmlinfo.SetAttribute(StringDecoder.cfu(""), m_sCurFile);

        xmlinfo.SetAttribute(StringDecoder.cfu(""), m_sExtraInfo);

        xmlinfo.SetAttribute(StringDecoder.cfu("wXByaXRlU3Ry"), m_sOutputNote);

        xmlinfo.SetAttribute(StringDecoder.cfu("1mF0ZQ=="), time);

        xmlinfo.SetAttribute(StringDecoder.cfu(""), StringDecoder.cfu(""));

        doc.AppendChild(xmlinfo);

        // The first child holds the calculator's output string and the next four hold the labels.
        // This is the order the loaders read: node 0 for the LevelSurvey2 constructor, nodes 1 to
        // 4 for the labels.
        XmlElement input_conclude = doc.CreateElement(StringDecoder.cfu(""));
        input_conclude.SetAttribute(StringDecoder.cfu(""), m_calculator.outputStrs());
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

    /// <summary>
    /// Writes a snapshot under the given display name. The timestamp in the file name makes each
    /// call create a new file rather than replace one. The child layout matches SaveRecordFile.
    /// </summary>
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
        input_conclude.SetAttribute(StringDecoder.cfs("emFsdWU="), m_calculator.outputStrs());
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
