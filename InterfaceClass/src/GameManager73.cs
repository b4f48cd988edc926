/*
 * Runs one calculation screen. Start builds the input fields and fills them from a saved XML file
 * or from SeaLevelDrift defaults, then wires the settings controls for unit visibility and decimal
 * places. CalculateAndDisplay parses the four fields, builds a SeaLevelDrift model and animates
 * its short result into showText. ToggleResultView and OnBackClicked share calculateState,
 * switching between the input panel and a full result panel. SaveDataToFile and LoadDataFile write
 * and read the field values in the same order, so saved files round-trip into items by position.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Algorithm;
using InterfaceClass;
using DG.Tweening;


public class GameManager73 : MonoBehaviour, ClickableItem, ILevelDataProvider, ActionMarker, IDecimalSettings, ILevelOptionHost
{
    /// <summary>
    /// CalculateAndDisplay reads indexes 0 to 3 as depth, latitude degrees, latitude minutes and
    /// gradient, and initItems fills the same indexes in the same order.
    /// </summary>
    InterfaceClass.InputField2[] items;
    /// <summary>
    /// Settings controls: index 0 carries the unit-visibility flag and index 1 the decimal-places
    /// text.
    /// </summary>
    InterfaceClass.PopContainerItem[] UiItems;
    Text showText;

    //节点名称
    string nodeName;

    //计算器状态
    ScreenState calculateState;

    /// <summary>
    /// Set by CalculateAndDisplay; ToggleResultView reads its full output right after recomputing,
    /// so it has been assigned at that point.
    /// </summary>
    BasicClass calculateModel;

    /// <summary>
    /// Order matters: items must exist before LoadDataFile writes into them, and each settings
    /// control is seeded from Preferences before its listener is added.
    /// </summary>
    void Start()
    {
        Umeng.Analytics.bby(StringDecoder.cmc("WjM="));
        nodeName = StringDecoder.cmc("WjM=");
        Transform canvas = GameObject.Find(Y2Label.iWphIgAazvDl_fe3).transform;
        showText = canvas.Find(Y2Label.iWphIgAazvDl_VBrTj).GetComponent<Text>();
        items = SceneBuilder.BuildMenu(StringDecoder.cmc("NW1scy8=") + nodeName,this);
        items[0].SetTitle(Y2Label.mEroOWFezLIg_IGqtW);
        GameObject.Find(Y2Label.iWphIgAazvDl_fe3).transform.Find(StringDecoder.cmc("IWFiZWw=")).GetComponent<Text>().text = Y2Label.mEroOWFezLIg_IGqtW;
        LoadDataFile(Preferences.lastMessage);
        UiItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cmc("NW1scy8=") + nodeName);
        UiItems[0].setElement(Preferences.isShowUnit);
        UiItems[0].addListener(OnUnitValueChanged);
        UiItems[1].setElement(Preferences.Decimal + "");
        UiItems[1].addListener(OnDecimalValueChanged);
        // Starting in InputData means the first back press leaves the scene and the first toggle
        // opens the result view.
        calculateState = ScreenState.InputData;
        Button conversionBtn = canvas.Find(Y2Label.JodJrtMpLqLO_DDFqf).GetComponent<Button>();
        canvas.Find(Y2Label.JodJrtMpLqLO_DDFqf).GetComponent<Image>().sprite = SurveyHelpers.LoadPlainSprite(Y2Label.XBxweAJlSBTd_wXLxN);
        conversionBtn.onClick.AddListener(ToggleResultView);
    }


    #region
    public string TypeText { get => typeText; set => typeText = value; }
    private string typeText;
    #endregion

    public string Memo { get => memo; set => memo = value; }
    private string memo;

    /// <summary>
    /// Exposes the same field that ToggleResultView and OnBackClicked test, so outside code setting
    /// it changes which branch they take.
    /// </summary>
    public ScreenState DisplayState { get => calculateState; set => calculateState = value; }

    void initItems()
    {
        // The parameterless model supplies the starting values, used only when Start is given an
        // empty file name.
        SeaLevelDrift defaults = new SeaLevelDrift();
        items[0].Value = defaults.Depth.ToString();
        items[1].Value = defaults.LatitudeDegrees.ToString();
        items[2].Value = defaults.LatitudeMinutes.ToString();
        items[3].Value = defaults.Gradient.ToString();
    }

    /// <summary>
    /// Stores the choice in Preferences and applies it to every input field, not only the visible
    /// ones.
    /// </summary>
    private void OnUnitValueChanged(bool isShow)
    {
        Preferences.isShowUnit = isShow;
        foreach (var t in items)
        {
            t.SetUnitVisible(isShow);
        }

        new ToastMessage(Y2Label.lOehODxhixXK_lNQcf,false);
    }

    /// <summary>
    /// Accepts whole numbers from 0 to 10: "3" is stored and confirmed, "12" triggers the flagged
    /// toast and resets the control to the current Preferences.Decimal, and unparsable text such as
    /// "abc" is ignored without a toast.
    /// </summary>
    private void OnDecimalValueChanged(string TempvalueStr)
    {
        int TempIndex = 0;
        if (int.TryParse(TempvalueStr,out TempIndex))
        {
            if (TempIndex >= 0 && TempIndex <= 10)
            {
                Preferences.Decimal = TempIndex;
                new ToastMessage(Y2Label.ZMaMYfHDybyr_pBlpL,false);
            }
            else
            {
                new ToastMessage(Y2Label.ZMaMYfHDybyr_pBlpL,true);
                UiItems[1].setElement(Preferences.Decimal + "");
            }
        }
    }

    public void CalculateAndDisplay()
    {
        // Stays true only if all four fields parse; any field that fails is replaced by 0.
        bool inputState = true;
        double depth;
        if (!double.TryParse(items[0].Value, out depth))
        {
            depth = 0;
            inputState = false;
        }
        double latitudeDegrees;
        if (!double.TryParse(items[1].Value, out latitudeDegrees))
        {
            latitudeDegrees = 0;
            inputState = false;
        }
        double latitudeMinutes;
        if (!double.TryParse(items[2].Value, out latitudeMinutes))
        {
            latitudeMinutes = 0;
            inputState = false;
        }
        double gradient;

        if (!double.TryParse(items[3].Value, out gradient))
        {
            gradient = 0;
            inputState = false;
        }
        // The toast does not stop the calculation: with items[1] set to "x" the model is still
        // built with latitudeDegrees 0.
        if (!inputState)
        {
            new ToastMessage(Y2Label.oPlOmgPzZmpn_EiLwo,false);
        }
        calculateModel = new SeaLevelDrift(depth, latitudeDegrees, latitudeMinutes, gradient);
        calculateModel.calculation();
        string str = SurveyHelpers.JoinItems(calculateModel.simpleResultOutput());
        // Clearing first makes the one-second DOText animation type the result from a blank label
        // instead of from the previous text.
        this.showText.text = "";
        this.showText.DOText(str, 1,false);
    }

    public void ClearOutputs()
    {

    }

    /// <summary>
    /// In the result view, back returns to the inputs instead of leaving the scene.
    /// </summary>
    public void OnBackClicked()
    {
        if(calculateState == ScreenState.InputData)
        {
            MainManager.nodeID = StringDecoder.cmd("czM=");
            SceneManager.LoadScene(StringDecoder.cmd("CWFpblNjZW5l"));
        }
        else
        {
            ToggleResultView();
        }
        
    }

    /// <summary>
    /// Each call flips calculateState, swaps which panel is active and changes the mode button
    /// sprite to match.
    /// </summary>
    public void ToggleResultView()
    {
        Transform canvas = GameObject.Find(Y2Label.iWphIgAazvDl_fe3).transform;
        // This local label is a different child from the showText field, which shows the short
        // result.
        Text showText = canvas.Find(Y2Label.iaaUFXpZCohK_sOmMi).GetComponent<Text>();
        GameObject ModelControPanel = canvas.Find(Y2Label.vsZiukMfHvxI_wvhWb).gameObject;
        GameObject ResultPanel = canvas.Find(Y2Label.aUnUFvsJpomw_GKINH).gameObject;
        GameObject DeviceHelpPanel = canvas.Find(Y2Label.JlciPXwZQoWL_gYlUh).gameObject;
        Image modeIcon = canvas.Find(Y2Label.JodJrtMpLqLO_DDFqf).GetComponent<Image>();
        if (calculateState == ScreenState.InputData)
        {
            calculateState = ScreenState.BigResultOutput;
            ModelControPanel.SetActive(false);
            ResultPanel.SetActive(true);
            showText.gameObject.SetActive(true);
            modeIcon.sprite = SurveyHelpers.LoadPlainSprite(Y2Label.qTcTXRruIkKN_VqthN);
            // CalculateAndDisplay must run first so calculateModel holds the current inputs before
            // its full output is written below.
            CalculateAndDisplay();
            showText.text = SurveyHelpers.JoinItems(calculateModel.resultOutput());
        }
        else
        {
            calculateState = ScreenState.InputData;
            ModelControPanel.SetActive(true);
            ResultPanel.SetActive(false);
            showText.gameObject.SetActive(false);
            modeIcon.sprite = SurveyHelpers.LoadPlainSprite(Y2Label.XBxweAJlSBTd_wXLxN);
            // Recomputing on return refreshes the short result with whatever inputs are current.
            CalculateAndDisplay();
        }
    }

    /// <summary>
    /// An empty name means no saved file, so defaults are used. Otherwise the file is read from
    /// under persistentDataPath.
    /// </summary>
    public void LoadDataFile(string fileInfo)
    {
        if (fileInfo == "")
        {
            initItems();
            return;
        }
        XmlDocument doc = new XmlDocument();
        // With no resolver, XmlDocument does not fetch external resources such as DTDs while
        // loading.
        doc.XmlResolver = null;
        string path = Application.persistentDataPath + Y2Label.qtXZbmvYAwfQ_ksCJG + fileInfo;
        doc.Load(path);
        XmlNodeList _Xmlitem = doc.SelectSingleNode(StringDecoder.cmj("")).ChildNodes;
        var lenght = _Xmlitem.Count;
        // The a-th child element fills items[a], relying on SaveDataToFile having written one
        // element per field in items order.
        for (var a = 0; a < lenght; a++)
        {
            var temp = _Xmlitem[a];
            items[a].Value = temp.Attributes[Y2Label.dmFsdWU_Stdtk].Value;
        }
        new ToastMessage(Y2Label.tycrsAiSgdFD_SEdQu,false);
    }

    /// <summary>
    /// The timestamp goes into both the file name and an attribute, so every save creates a new
    /// file instead of overwriting.
    /// </summary>
    public void SaveDataToFile(string filename)
    {
        //序列化至XML格式
        XmlDocument _xmlDocument = new XmlDocument();
        // ToFileTime gives a count of 100-nanosecond ticks, so two saves collide only if they fall
        // on the same tick.
        string time = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + Y2Label.SPKqPCQYQqNb_WBJfo + nodeName + StringDecoder.cmi("QQ==") + time + Y2Label.IGrUaWspYrqH_TXsWi;
        XmlElement _xmlElement = _xmlDocument.CreateElement(StringDecoder.cmi("PGF2ZUZpbGU="));
        _xmlElement.SetAttribute(Y2Label.NvqAktKLqGqT_DJqHN, filename);
        _xmlElement.SetAttribute(StringDecoder.cmi("O3lwZQ=="), nodeName);
        _xmlElement.SetAttribute(StringDecoder.cmi("O3lwZVN0cg=="), typeText);
        _xmlElement.SetAttribute(StringDecoder.cmi("PHByaXRlU3Ry"), memo);
        _xmlElement.SetAttribute(StringDecoder.cmi("K2F0ZQ=="), time);
        _xmlDocument.AppendChild(_xmlElement);
        // One child element per field, in items order, which LoadDataFile maps back by position.
        foreach (var t in items)
        {
            XmlElement element = _xmlDocument.CreateElement(Y2Label.pHRlbQ_lafyq);
            _xmlElement.AppendChild(t.WriteValue(element));
        }
        _xmlDocument.Save(path);
        new ToastMessage(Y2Label.JodbxaPlSCsp_DVqNL,false);
    }
}
