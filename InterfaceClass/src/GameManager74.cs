/*
 * Runs a calculation screen for the ThicknessLoad model. Start builds four input fields, gives the
 * third a unit label, fills the fields from a saved XML file or from model defaults, and wires the
 * unit-visibility and decimal-places settings. CalculateAndDisplay parses the fields, computes a
 * fresh model and animates its short result into showText. SaveDataToFile writes one element per
 * field in items order, which LoadDataFile reads back by position. RefreshLabels fades the labels
 * under each field and the result label. Back always leaves the scene.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Algorithm;
using InterfaceClass;
using DG.Tweening;
using Umeng;

public class GameManager74 : MonoBehaviour, ClickableItem, ILevelDataProvider, ActionMarker, ILabelHost, IDecimalSettings, ILevelOptionHost
{
    /// <summary>
    /// CalculateAndDisplay reads indexes 0 to 3 as top level, bottom level, coefficient and span,
    /// and initItems fills them in that order.
    /// </summary>
    InterfaceClass.InputField2[] items;
    InterfaceClass.PopContainerItem[] UiItems;
    Text showText;
    string nodeName;

    /// <summary>
    /// items must be built before LoadDataFile, SetTitle or the unit label are applied, because all
    /// of them index into it.
    /// </summary>
    void Start()
    {
        Analytics.bby(StringDecoder.cmk("RjQ="));
        nodeName = StringDecoder.cmk("RjQ=");
        Transform canvas = GameObject.Find(Y2Label.iWphIgAazvDl_fe3).transform;
        showText = canvas.Find(Y2Label.iaaUFXpZCohK_sOmMi).GetComponent<Text>();
        items = SceneBuilder.BuildMenu(StringDecoder.cmk("KW1scy8=") + nodeName, this);
        items[1].SetTitle(Y2Label.vdzxThMcc_ZZNws);
        // Only the third field gets an explicit unit label here, shown before
        // Preferences.isShowUnit is applied through the settings listener.
        items[2].ShowUnit();
        items[2].Unit.text = StringDecoder.cmk("HG0vCiht4oSDKQ==");
        LoadDataFile(Preferences.lastMessage);
        UiItems = PopFactory.GetSettingPrefabContainer(StringDecoder.cmk("KW1scy8=") + nodeName);
        UiItems[0].setElement(Preferences.isShowUnit);
        UiItems[0].addListener(OnUnitValueChanged);
        UiItems[1].setElement(Preferences.Decimal + "");
        UiItems[1].addListener(OnDecimalValueChanged);
    }

    void initItems()
    {
        // Defaults come from the parameterless model and are used only when no saved file is
        // named.
        ThicknessLoad defaults = new ThicknessLoad();
        items[0].Value = defaults.TopLevel.ToString();
        items[1].Value = defaults.BottomLevel.ToString();
        items[2].Value = defaults.Coefficient.ToString();
        items[3].Value = defaults.Span.ToString();
    }
    /// <summary>
    /// Stores the choice and applies it to every input field.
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
    /// Accepts 0 to 10: an out-of-range number triggers the flagged toast and restores the control
    /// from Preferences.Decimal, and unparsable text changes nothing.
    /// </summary>
    private void OnDecimalValueChanged(string TempvalueStr)
    {
        int TempIndex = 0;
        if (int.TryParse(TempvalueStr, out TempIndex))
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

    /// <summary>
    /// This screen has no result view, so back goes straight to the other scene after setting
    /// MainManager.nodeID.
    /// </summary>
    public void OnBackClicked()
    {
        MainManager.nodeID = StringDecoder.cml("OTQ=");
        SceneManager.LoadScene(Y2Label.iaaZTiUS_sToxE);
    }

    public void LoadDataFile(string fileInfo)
    {
        if (fileInfo == "")
        {
            initItems();
            return;
        }
        XmlDocument doc = new XmlDocument();
        // Loading with no resolver keeps XmlDocument from fetching external resources.
        doc.XmlResolver = null;
        string path = Application.persistentDataPath + Y2Label.qtXZbmvYAwfQ_ksCJG + fileInfo;
        doc.Load(path);
        XmlNodeList _Xmlitem = doc.SelectSingleNode(StringDecoder.cmq("pGF2ZUZpbGU=")).ChildNodes;
        var lenght = _Xmlitem.Count;
        // Child element a fills items[a], matching the order SaveDataToFile writes them.
        for (var a = 0; a < lenght; a++)
        {
            var temp = _Xmlitem[a];
            items[a].Value = temp.Attributes[Y2Label.dmFsdWU_Stdtk].Value;
        }
        new ToastMessage(Y2Label.tycrsAiSgdFD_SEdQu,false);
    }

    public void CalculateAndDisplay()
    {
        // Any field that fails to parse becomes 0 and clears this flag. The toast warns, but the
        // calculation still runs with the zeros.
        bool inputState = true;
        double topLevel;
        if (!double.TryParse(items[0].Value, out topLevel))
        {
            topLevel = 0;
            inputState = false;
        }
        double bottomLevel;
        if (!double.TryParse(items[1].Value, out bottomLevel))
        {
            bottomLevel = 0;
            inputState = false;
        }

        double coefficient;
        if (!double.TryParse(items[2].Value, out coefficient))
        {
            coefficient = 0;
            inputState = false;
        }
        double span;

        if (!double.TryParse(items[3].Value, out span))
        {
            span = 0;
            inputState = false;
        }
        if (!inputState)
        {
            new ToastMessage(Y2Label.oPlOmgPzZmpn_EiLwo,false);
        }
        // The model stays a local, so nothing outside this method can read the full result later.
        var calculate = new ThicknessLoad(topLevel, bottomLevel, coefficient, span);
        calculate.calculation();
        string str = SurveyHelpers.JoinItems(calculate.simpleResultOutput());
        // Clearing before DOText makes the one-second animation type the new result from empty
        // text.
        this.showText.text = "";
        this.showText.DOText(str, 1,false);
    }


    #region
    public string TypeText { get => typeText; set => typeText = value; }
    private string typeText;
    #endregion

    #region
    public string Memo { get => memo; set => memo = value; }
    private string memo;
    #endregion

    /// <summary>
    /// The name goes in the file name and a timestamp attribute, so every save creates a new file.
    /// </summary>
    public void SaveDataToFile(string fileInfo)
    {
        XmlDocument _xmlDocument = new XmlDocument();
        string time = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + StringDecoder.cmp("wlNhdmVGaWxlcy8=") + nodeName + StringDecoder.cmp("ww==") + time + StringDecoder.cmp("w3htbA==");
        XmlElement _xmlElement = _xmlDocument.CreateElement(StringDecoder.cmp("vmF2ZUZpbGU="));
        _xmlElement.SetAttribute(StringDecoder.cmp("q2lsZU5hbWU="), fileInfo);
        _xmlElement.SetAttribute(StringDecoder.cmp("uXlwZQ=="), nodeName);
        _xmlElement.SetAttribute(StringDecoder.cmp("uXlwZVN0cg=="), typeText);
        _xmlElement.SetAttribute(StringDecoder.cmp("vnByaXRlU3Ry"), memo);
        _xmlElement.SetAttribute(StringDecoder.cmp("qWF0ZQ=="), time);
        _xmlDocument.AppendChild(_xmlElement);
        foreach (var t in items)
        {
            XmlElement element = _xmlDocument.CreateElement(StringDecoder.cmp("pHRlbQ=="));
            _xmlElement.AppendChild(t.WriteValue(element));
        }
        _xmlDocument.Save(path);
        new ToastMessage(StringDecoder.cmp("C5aH5Lu25L+d5a2Y5oiQ5Yqf"),false);
    }

    #region
    public void ClearOutputs()
    {

    }
    #endregion

    /// <summary>
    /// Runs over every input field's child LabelCtrl components and then the result label, whose
    /// text is cleared as well as faded.
    /// </summary>
    public void RefreshLabels()
    {
        foreach (var t in items)
        {
            foreach (var label in t.Root.GetComponentsInChildren<LabelCtrl>())
            {
                label.FadeAndHide();
            }
        }

        showText.GetComponent<LabelCtrl>().FadeAndClear();
    }
}
