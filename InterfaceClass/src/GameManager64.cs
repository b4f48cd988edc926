/*
 * Drives a levelling-survey screen in Unity. An Algorithm.LevelSurvey calculator holds the survey,
 * and a row of MenuItem entries (a start row, the stations, and an end row) lives in the shared
 * static StationPanel.screenStack. The screen moves between data input, a three-column height
 * table and a seven-column adjustment table, and the result and share views are gated by a licence
 * check. Settings travel from XML through LoadSettings into the dialog, then through ApplySettings
 * into LevelSurvey statics, and SaveSettings writes them back. Sessions are saved as XML holding
 * the calculator's output string, the end point name and the BestScore/LastScore label pairs, and
 * loading rebuilds the calculator and every row from them.
 */
using System.Collections.Generic;
using System.Xml;
using Algorithm;
using InterfaceClass;
using UnityEngine;

public class GameManager64 : UnityEngine.MonoBehaviour, InterfaceClass.ClickableItem, InterfaceClass.ActionMarker, InterfaceClass.ILevelDataProvider, InterfaceClass.ILevelOptionHost, InterfaceClass.ILevelResultHost, InterfaceClass.IDecimalSettings, InterfaceClass.AutoSaveItem, InterfaceClass.IAutoSaveHandler, InterfaceClass.ILevelSettingsHost
{
	/// <summary>
	/// Rebuilt on each BuildSettingsDialog call, so each opening gets fresh controls seeded from
	/// the settings file.
	/// </summary>
	private InterfaceClass.MessageDialog settingsDialog;
	/// <summary>
	/// Twelve slots addressed by position elsewhere: 0 title, 1 calculation mode, 2 Type, 3
	/// check-and-alert, 4 level type, 5 back rule K, 6 fore rule K, 7 repeat times, 8 reading unit,
	/// 9 optical micrometer, 10 landforms, 11 station-count adjust. Reordering the dialog breaks
	/// ApplySettings and the change handlers.
	/// </summary>
	private InterfaceClass.SettingItem[] settingItems;
	/// <summary>
	/// Popup menu entries used by position: 0 show unit, 1 rounding, 2 observe order, 3 settings, 4
	/// share, 5 auto-save, 6 clear file list.
	/// </summary>
	private InterfaceClass.PopContainerItem[] popItems;
	private UnityEngine.UI.Text resultText;
	/// <summary>
	/// Stays false while BuildSettingsDialog seeds the controls, so OnCalcModeChanged shows its
	/// toast only for a real user change.
	/// </summary>
	private bool settingsReady;
	private Algorithm.LevelSurvey calculator;
	/// <summary>
	/// Filled by calculator.calculate in CalculateResult and joined into resultText by
	/// ShowResultText.
	/// </summary>
	private System.Collections.Generic.List<string> resultLines;
	/// <summary>
	/// Set once in Start. It is part of every settings, session and record file path, and the popup
	/// menu key is built from it.
	/// </summary>
	private string typeCode;
	private InterfaceClass.ScreenState stage;
	/// <summary>
	/// Icons for the switch button: 0 in input mode (add a pair), 1 while the height table shows, 2
	/// while the detail table shows.
	/// </summary>
	private UnityEngine.Sprite[] buttonSprites;
	/// <summary>
	/// End row name captured before calculating or when a session loads, because the end row is
	/// rebuilt from this name rather than from the calculator.
	/// </summary>
	private string endPointName;
	/// <summary>
	/// Snapshot of calculator.outputStrs() taken just before calculate. While it is non-null,
	/// returning to InputData rebuilds the calculator from it and then clears it. Share and save
	/// use it outside the input stage.
	/// </summary>
	private string savedData;
	private string operatorName;
	private string remark;
	/// <summary>
	/// One scroll view is shared by the input, height and detail containers; the stage methods swap
	/// its content and horizontal scrollbar.
	/// </summary>
	private UnityEngine.UI.ScrollRect scrollRect;
	private UnityEngine.UI.Scrollbar horizontalBar;
	private UnityEngine.RectTransform inputContent;
	private UnityEngine.RectTransform heightContent;
	private UnityEngine.RectTransform detailContent;
	private UnityEngine.Transform stationContent;
	private UnityEngine.UI.Button addButton;
	private UnityEngine.UI.Button switchButton;
	private UnityEngine.UI.Image switchImage;

	/// <summary>
	/// Reads the static MenuItem.CurrentPage, so the panel shown is whichever was selected last,
	/// not one owned by this object.
	/// </summary>
	private InterfaceClass.StationPanel CurrentPanel
	{
		get
		{
			return InterfaceClass.MenuItem.CurrentPage;
		}
	}

	/// <summary>
	/// Counts every row in Items, including the start row and the end row, not only survey
	/// stations.
	/// </summary>
	private int StationCount
	{
		get
		{
			return this.Items.Count;
		}
	}

	/// <summary>
	/// The setter empties the previous shared list before replacing it, so any other holder of that
	/// list object sees it cleared.
	/// </summary>
	private System.Collections.Generic.List<InterfaceClass.MenuItem> Items
	{
		get
		{
			return InterfaceClass.StationPanel.screenStack;
		}
		set
		{
			if (InterfaceClass.StationPanel.screenStack != null)
			{
				InterfaceClass.StationPanel.screenStack.Clear();
			}
			InterfaceClass.StationPanel.screenStack = value;
		}
	}

	public InterfaceClass.ScreenState Stage
	{
		get
		{
			return this.stage;
		}
		set
		{
			this.stage = value;
		}
	}

	public string Operator
	{
		get
		{
			return this.operatorName;
		}
		set
		{
			this.operatorName = value;
		}
	}

	public string Remark
	{
		get
		{
			return this.remark;
		}
		set
		{
			this.remark = value;
		}
	}

	/// <summary>
	/// Checks for the per-type record file that SaveRecordFile writes; Start uses it to decide
	/// whether a default session is needed.
	/// </summary>
	public bool HasSaveFile
	{
		get
		{
			if (System.IO.File.Exists(UnityEngine.Application.persistentDataPath + StringDecoder.chp("") + this.typeCode + StringDecoder.chp("")))
			{
				return true;
			}
			return false;
		}
	}

	public GameManager64()
	{
	}

	/// <summary>
	/// Runs once when the scene starts: resets the shared row list, finds UI parts under one root
	/// object, builds the popup menu from typeCode and wires it, then sets up the first session.
	/// </summary>
	private void Start()
	{
		Umeng.Analytics.bby(StringDecoder.chq("rTQ="));
		// Assigning through Items clears and replaces the static screenStack, so rows left over
		// from an earlier scene are dropped before any new rows are added.
		this.Items = new System.Collections.Generic.List<InterfaceClass.MenuItem>();
		InterfaceClass.MenuItem.PageIndex = 0;
		this.typeCode = StringDecoder.chq("rTQ=");
		this.buttonSprites = new UnityEngine.Sprite[3];
		this.buttonSprites[0] = InterfaceClass.SurveyHelpers.LoadPlainSprite(StringDecoder.chq(""));
		this.buttonSprites[1] = InterfaceClass.SurveyHelpers.LoadPlainSprite(StringDecoder.chq(""));
		this.buttonSprites[2] = InterfaceClass.SurveyHelpers.LoadPlainSprite(StringDecoder.chq(""));
		// Registers this object with MenuItem so rows can call back into it, for example to create
		// row objects or trigger recalculation.
		InterfaceClass.MenuItem.Progress = this;
		UnityEngine.Transform transform = UnityEngine.GameObject.Find(StringDecoder.chq("")).transform;
		this.scrollRect = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.ScrollRect>();
		this.horizontalBar = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.Scrollbar>();
		this.inputContent = transform.Find(StringDecoder.chq("")).transform as UnityEngine.RectTransform;
		this.heightContent = transform.Find(StringDecoder.chq("")).transform as UnityEngine.RectTransform;
		this.detailContent = transform.Find(StringDecoder.chq("")).transform as UnityEngine.RectTransform;
		// Input rows are parented under inputContent; this must happen before any MenuItem is
		// built by the session setup further down.
		InterfaceClass.MenuItem.SetContentRoot(this.inputContent);
		this.stationContent = transform.Find(StringDecoder.chq("")).transform;
		this.addButton = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.Button>();
		this.switchButton = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.Button>();
		this.switchImage = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.Image>();
		this.resultText = transform.Find(StringDecoder.chq("")).GetComponent<UnityEngine.UI.Text>();
		InterfaceClass.SceneBuilder.BuildMenu(StringDecoder.chq("w21scy8=") + this.typeCode, this);
		// The screen starts in input mode, so the switch button first adds a station pair;
		// SwitchStage and the result views rewire it later.
		this.switchButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.AddStationPair));
		this.popItems = InterfaceClass.PopFactory.GetSettingPrefabContainer(StringDecoder.chq("w21scy8=") + this.typeCode);
		this.popItems[0].setElement(InterfaceClass.Preferences.isShowUnit);
		this.popItems[0].addListener(new UnityEngine.Events.UnityAction<bool>(this.OnShowUnitChanged));
		// RoundingType is stored as 1 or 2, while the dropdown index is 0 or 1; OnRoundingChanged
		// does the reverse mapping.
		this.popItems[1].setElement(InterfaceClass.Preferences.RoundingType - 1);
		this.popItems[1].addListener(new UnityEngine.Events.UnityAction<int>(this.OnRoundingChanged));
		this.popItems[2].setElement(InterfaceClass.Preferences.observeOrder);
		this.popItems[2].addListener(new UnityEngine.Events.UnityAction<int>(this.OnObserveOrderChanged));
		this.popItems[3].addListener(new UnityEngine.Events.UnityAction(this.OpenSettings));
		this.popItems[4].addListener(new UnityEngine.Events.UnityAction(this.ShareResult));
		this.popItems[5].setElement(InterfaceClass.Preferences.isAutoSaveInOL);
		this.popItems[5].addListener(new UnityEngine.Events.UnityAction<bool>(this.OnAutoSaveChanged));
		// The clear-file-list entry is handled by the GameManagerHelper found on a named scene
		// object, not by this class.
		this.popItems[6].addListener(new UnityEngine.Events.UnityAction(UnityEngine.GameObject.Find(StringDecoder.chq("")).GetComponent<GameManagerHelper>().ClearFileList));
		GameManagerHelper.isMonitorRightSlide = false;
		// A non-empty lastMessage names a session to open. Otherwise a default session is created
		// only when auto-save is off or no record file exists; when both hold, this method builds
		// no session.
		if (InterfaceClass.Preferences.lastMessage != "")
		{
			this.LoadSessionFromName(InterfaceClass.Preferences.lastMessage);
		}
		else if (!InterfaceClass.Preferences.isAutoSaveInOL || !this.HasSaveFile)
		{
			this.CreateDefaultSession();
		}
		// Operator is set after the session exists and is later written into saved files by
		// SaveSessionWithName and SaveRecordFile.
		this.Operator = StringDecoder.chq("f7iJ562J5rC05YeG5rWL6YePKOWNleeoi+WPjOi9rOeCueazlSk=");
	}

	/// <summary>
	/// Writes the current BestScore/LastScore pairs into the settings file, saves the auto-save
	/// record, then clears the shared statics. When the settings file is missing it returns at once
	/// and the record is not written either.
	/// </summary>
	private void OnDestroy()
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		// A null resolver stops XmlDocument from fetching external DTDs or entities while loading.
		xmlDocument.XmlResolver = null;
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.cii("") + this.typeCode + StringDecoder.cii("");
		if (!System.IO.File.Exists(text))
		{
			return;
		}
		xmlDocument.Load(text);
		System.Xml.XmlNodeList childNodes = xmlDocument.SelectSingleNode(StringDecoder.cii("")).ChildNodes;
		int count = childNodes.Count;
		// SaveSettings writes sixteen children, and the last four hold BestScore prefix/suffix and
		// LastScore prefix/suffix, so counting back from the end updates only the label values and
		// leaves the rest of the file unchanged.
		childNodes[count - 4].Attributes[StringDecoder.cii("")].Value = InterfaceClass.MenuItem.BestScore.Prefix;
		childNodes[count - 3].Attributes[StringDecoder.cii("")].Value = InterfaceClass.MenuItem.BestScore.Suffix;
		childNodes[count - 2].Attributes[StringDecoder.cii("")].Value = InterfaceClass.MenuItem.LastScore.Prefix;
		childNodes[count - 1].Attributes[StringDecoder.cii("")].Value = InterfaceClass.MenuItem.LastScore.Suffix;
		xmlDocument.Save(text);
		// SaveRecordFile reads Items and the calculator, so it must run before ClearScreenStack
		// empties the shared rows.
		this.SaveRecordFile();
		InterfaceClass.MenuItem.ClearCurrent();
		InterfaceClass.StationPanel.ClearScreenStack();
	}

	/// <summary>
	/// Index 1 selects calculation mode. That mode locks the repeat-times field and forces
	/// station-count adjustment to its first choice. Any other index unlocks that choice and
	/// re-enables repeat times only for a digital level.
	/// </summary>
	private void OnCalcModeChanged(int mode)
	{
		if (mode == 1)
		{
			Algorithm.LevelSurvey.isCaluclateMode = true;
			this.settingItems[7].setInteractable(false);
			this.settingItems[11].SelectedIndex = 0;
			this.settingItems[11].Text = StringDecoder.cir("");
			this.settingItems[11].setInteractable(false);
			// BuildSettingsDialog calls this while settingsReady is false, so seeding the dialog
			// shows no toast.
			if (this.settingsReady)
			{
				new InterfaceClass.ToastMessage(StringDecoder.cir(""), false);
			}
		}
		else
		{
			Algorithm.LevelSurvey.isCaluclateMode = false;
			this.settingItems[11].setInteractable(true);
			if (this.calculator.getIsDigitalLevel())
			{
				this.settingItems[7].setInteractable(true);
			}
		}
	}

	/// <summary>
	/// Writes LevelType right away, as index+1 (index 2 gives type 3), before the dialog is
	/// confirmed. Compound types swap the rule-K fields for the repeat-times field and resize each
	/// station's repeat data to match.
	/// </summary>
	private void OnLevelTypeChanged(int index)
	{
		Algorithm.LevelSurvey.LevelType = index + 1;
		if (Algorithm.LevelSurvey.IsCompoundLevelType())
		{
			this.settingItems[5].setInteractable(false);
			this.settingItems[6].setInteractable(false);
			this.settingItems[7].setInteractable(true);
			foreach (Algorithm.LevelStation station in this.calculator.Stations)
			{
				station.ResizeRepeatData();
			}
		}
		else
		{
			this.settingItems[5].setInteractable(true);
			this.settingItems[6].setInteractable(true);
			this.settingItems[7].setInteractable(false);
		}
	}

	/// <summary>
	/// Accepts 1 to 5 repeats. TryParse yields 0 on bad text, so "abc" and "7" both fall back to 1
	/// with a toast, while "3" is stored as 3 in both statics and resizes each station's repeat
	/// data.
	/// </summary>
	private void OnRepeatTimesChanged(string text)
	{
		int times = 1;
		int.TryParse(text, out times);
		if (times <= 0 || times >= 6)
		{
			times = 1;
			new InterfaceClass.ToastMessage(StringDecoder.cis(""), true);
		}
		Algorithm.LevelSurvey.DigitalRepeatTimes = times;
		Algorithm.LevelStation.DigitalRepeatTimes = times;
		foreach (Algorithm.LevelStation station in this.calculator.Stations)
		{
			station.ResizeRepeatData();
		}
	}

	/// <summary>
	/// Copies the dialog into LevelSurvey statics. Dropdown indexes become 1-based codes for Type,
	/// LevelType, ReadingUnit and Landforms. Index 0 means true for check-and-alert, optical
	/// micrometer and station adjustment, but false for calculation mode.
	/// </summary>
	private void ApplySettings()
	{
		if (this.settingItems[1].SelectedIndex == 0)
		{
			Algorithm.LevelSurvey.isCaluclateMode = false;
		}
		else
		{
			Algorithm.LevelSurvey.isCaluclateMode = true;
		}
		Algorithm.LevelSurvey.Type = this.settingItems[2].SelectedIndex + 1;
		if (this.settingItems[3].SelectedIndex == 0)
		{
			Algorithm.LevelSurvey.IsCheckAndAlert = true;
		}
		else
		{
			Algorithm.LevelSurvey.IsCheckAndAlert = false;
		}
		Algorithm.LevelSurvey.LevelType = this.settingItems[4].SelectedIndex + 1;
		double ruleK = 0.0;
		double.TryParse(this.settingItems[5].Text, out ruleK);
		Algorithm.LevelSurvey.BackRuleK = ruleK;
		double.TryParse(this.settingItems[6].Text, out ruleK);
		Algorithm.LevelSurvey.ForeRuleK = ruleK;
		int repeatTimes;
		int.TryParse(this.settingItems[7].Text, out repeatTimes);
		// Same 1 to 5 clamp as OnRepeatTimesChanged, but silent, because the value may already
		// have been corrected while typing.
		if (repeatTimes <= 0 || repeatTimes >= 6)
		{
			repeatTimes = 1;
		}
		Algorithm.LevelSurvey.DigitalRepeatTimes = repeatTimes;
		Algorithm.LevelSurvey.ReadingUnit = this.settingItems[8].SelectedIndex + 1;
		if (this.settingItems[9].SelectedIndex == 0)
		{
			Algorithm.LevelSurvey.IsOpticalMicrometer = true;
		}
		else
		{
			Algorithm.LevelSurvey.IsOpticalMicrometer = false;
		}
		Algorithm.LevelSurvey.Landforms = this.settingItems[10].SelectedIndex + 1;
		if (this.settingItems[11].SelectedIndex == 0)
		{
			Algorithm.LevelSurvey.IsStationNumsAdjust = true;
		}
		else
		{
			Algorithm.LevelSurvey.IsStationNumsAdjust = false;
		}
		// The LevelStation statics must match the survey settings before setInitialParas runs, so
		// they are set first and the calculator is refreshed last.
		Algorithm.LevelStation.Mode = 31;
		Algorithm.LevelStation.IsDigital = Algorithm.LevelSurvey.IsCompoundLevelType();
		Algorithm.LevelStation.DigitalRepeatTimes = Algorithm.LevelSurvey.DigitalRepeatTimes;
		this.calculator.setInitialParas();
	}

	/// <summary>
	/// Reloads settings from disk, then builds the dialog and seeds every control from the
	/// LevelSurvey statics. Change handlers are attached only at the end, so seeding cannot fire
	/// them.
	/// </summary>
	private void BuildSettingsDialog()
	{
		// LoadSettings runs first so the statics, and BestScore/LastScore, reflect the file before
		// the controls read them.
		this.LoadSettings();
		this.settingsDialog = new InterfaceClass.MessageDialog(StringDecoder.cio(""), StringDecoder.cio("vriu5Yqp5paH5qGj"), true);
		// While the dialog is open, SceneBuilder scrolls the dialog's own scroll view;
		// OnSettingsConfirmed points it back at the main scroll view.
		InterfaceClass.SceneBuilder.ScrollView = this.settingsDialog.Content.GetComponentInParent<UnityEngine.UI.ScrollRect>();
		this.settingsDialog.addConfirmListener(new UnityEngine.Events.UnityAction(this.OnSettingsConfirmed));
		// The cancel button of this dialog opens an external URL through Application.OpenURL
		// rather than closing the dialog.
		this.settingsDialog.addCancelListener(() => UnityEngine.Application.OpenURL(StringDecoder.chn("")));
		this.settingItems = new InterfaceClass.SettingItem[12];
		this.settingItems[0] = this.settingsDialog.addTitle(StringDecoder.cio(""));
		this.settingItems[1] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio("vYmL6JaE5qih5byPfOiuoeeul+aooeW8jw=="), StringDecoder.cio(""));
		this.settingItems[2] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio(""), null);
		this.settingItems[3] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio("vZivfOWQpg=="), StringDecoder.cio("vaOA5p+l5oqA5pyv5oyH5qCH5bm25oql6K2mfOi+k+WFpeaXtuS4jeajgOafpeaKgOacr+aMh+aghw=="));
		this.settingItems[4] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio(""), StringDecoder.cio(""));
		this.settingItems[5] = this.settingsDialog.addInputField(StringDecoder.cio(""), StringDecoder.cio(""), StringDecoder.cio("Nm0="));
		this.settingItems[6] = this.settingsDialog.addInputField(StringDecoder.cio(""), StringDecoder.cio(""), StringDecoder.cio("Nm0="));
		this.settingItems[7] = this.settingsDialog.addInputField(StringDecoder.cio(""), StringDecoder.cio(""), StringDecoder.cio("vayh"));
		this.settingItems[8] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio("Nm18Y218bQ=="), StringDecoder.cio(""));
		this.settingItems[9] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio("vZiv"), StringDecoder.cio(""));
		this.settingItems[10] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio(""), StringDecoder.cio(""));
		this.settingItems[11] = this.settingsDialog.addDropdown(StringDecoder.cio(""), StringDecoder.cio(""), null);
		this.settingsReady = false;
		if (Algorithm.LevelSurvey.isCaluclateMode)
		{
			this.settingItems[1].SelectedIndex = 1;
			this.settingItems[1].Text = StringDecoder.cio("");
		}
		else
		{
			this.settingItems[1].SelectedIndex = 0;
			this.settingItems[1].Text = StringDecoder.cio("vYmL6JaE5qih5byP");
		}
		// Called directly because the listener is not attached yet; it applies the lock state that
		// matches the seeded mode.
		this.OnCalcModeChanged(this.settingItems[1].SelectedIndex);
		// Only Type 1 is seeded; any other value leaves the dropdown as it was created.
		if (Algorithm.LevelSurvey.Type == 1)
		{
			this.settingItems[2].SelectedIndex = 0;
			this.settingItems[2].Text = StringDecoder.cio("");
		}
		if (Algorithm.LevelSurvey.IsCheckAndAlert)
		{
			this.settingItems[3].SelectedIndex = 0;
			this.settingItems[3].Text = StringDecoder.cio("vZiv");
		}
		else
		{
			this.settingItems[3].SelectedIndex = 1;
			this.settingItems[3].Text = StringDecoder.cio("vpCm");
		}
		switch (Algorithm.LevelSurvey.LevelType)
		{
		case 1:
			this.settingItems[4].SelectedIndex = 0;
			this.settingItems[4].Text = StringDecoder.cio("H1Mz");
			break;
		case 2:
			this.settingItems[4].SelectedIndex = 1;
			this.settingItems[4].Text = StringDecoder.cio("");
			break;
		case 3:
			this.settingItems[4].SelectedIndex = 2;
			this.settingItems[4].Text = StringDecoder.cio("H1Mx");
			break;
		case 4:
			this.settingItems[4].SelectedIndex = 3;
			this.settingItems[4].Text = StringDecoder.cio("");
			break;
		}
		this.OnLevelTypeChanged(this.settingItems[4].SelectedIndex);
		// string.Concat with one value returns its ToString, so the doubles and the int appear in
		// their default text form.
		this.settingItems[5].Text = string.Concat(Algorithm.LevelSurvey.BackRuleK);
		this.settingItems[6].Text = string.Concat(Algorithm.LevelSurvey.ForeRuleK);
		this.settingItems[7].Text = string.Concat(Algorithm.LevelSurvey.DigitalRepeatTimes);
		switch (Algorithm.LevelSurvey.ReadingUnit)
		{
		case 1:
			this.settingItems[8].SelectedIndex = 0;
			this.settingItems[8].Text = StringDecoder.cio("Nm0=");
			break;
		case 2:
			this.settingItems[8].SelectedIndex = 1;
			this.settingItems[8].Text = StringDecoder.cio("OG0=");
			break;
		case 3:
			this.settingItems[8].SelectedIndex = 2;
			this.settingItems[8].Text = StringDecoder.cio("P20=");
			break;
		}
		// Only the true case is seeded here; a false value leaves the dropdown as created.
		if (Algorithm.LevelSurvey.IsOpticalMicrometer)
		{
			this.settingItems[9].SelectedIndex = 0;
			this.settingItems[9].Text = StringDecoder.cio("vZiv");
		}
		if (Algorithm.LevelSurvey.Landforms == 1)
		{
			this.settingItems[10].SelectedIndex = 0;
			this.settingItems[10].Text = StringDecoder.cio("");
		}
		else
		{
			this.settingItems[10].SelectedIndex = 1;
			this.settingItems[10].Text = StringDecoder.cio("vrGx5Yy6");
		}
		if (Algorithm.LevelSurvey.IsStationNumsAdjust)
		{
			this.settingItems[11].SelectedIndex = 0;
			this.settingItems[11].Text = StringDecoder.cio("");
		}
		else
		{
			this.settingItems[11].SelectedIndex = 1;
			this.settingItems[11].Text = StringDecoder.cio("");
		}
		this.settingItems[1].addIndexListener(new UnityEngine.Events.UnityAction<int>(this.OnCalcModeChanged));
		this.settingItems[4].addIndexListener(new UnityEngine.Events.UnityAction<int>(this.OnLevelTypeChanged));
		this.settingItems[7].addTextListener(new UnityEngine.Events.UnityAction<string>(this.OnRepeatTimesChanged));
		this.settingsReady = true;
	}

	/// <summary>
	/// ApplySettings must run before SaveSettings, which reads the statics it sets. The main scroll
	/// view is restored before refreshing so rows lay out in the right view.
	/// </summary>
	private void OnSettingsConfirmed()
	{
		this.ApplySettings();
		this.SaveSettings();
		this.settingsDialog.close();
		InterfaceClass.SceneBuilder.ScrollView = UnityEngine.GameObject.Find(StringDecoder.ciu("")).GetComponent<UnityEngine.UI.ScrollRect>();
		this.RefreshAll();
	}

	/// <summary>
	/// Updates every row label, then re-fires the current page's value change so dependent values
	/// are recomputed.
	/// </summary>
	private void RefreshAll()
	{
		this.RefreshStations();
		this.ApplyRootNode();
	}

	/// <summary>
	/// Reads sixteen children by position, in exactly the order SaveSettings writes them. A missing
	/// file only ensures default BestScore/LastScore labels exist.
	/// </summary>
	private void LoadSettings()
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		xmlDocument.XmlResolver = null;
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.ciq("") + this.typeCode + StringDecoder.ciq("");
		if (!System.IO.File.Exists(text))
		{
			// Defaults are set only when none exist, so labels already loaded by a session survive
			// a missing settings file.
			if (InterfaceClass.MenuItem.BestScore == null)
			{
				InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(StringDecoder.ciq("nVA="), "");
			}
			if (InterfaceClass.MenuItem.LastScore == null)
			{
				InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(StringDecoder.ciq("i00="), "");
			}
			return;
		}
		try
		{
			xmlDocument.Load(text);
			System.Xml.XmlNodeList childNodes = xmlDocument.SelectSingleNode(StringDecoder.ciq("")).ChildNodes;
			// Boolean settings are compared with one fixed literal; any other text reads as false.
			Algorithm.LevelSurvey.IsRecordMode = (childNodes[0].Attributes[StringDecoder.ciq("")].Value == StringDecoder.ciq("nXJ1ZQ=="));
			Algorithm.LevelSurvey.IsCheckAndAlert = (childNodes[1].Attributes[StringDecoder.ciq("")].Value == StringDecoder.ciq("nXJ1ZQ=="));
			Algorithm.LevelSurvey.Type = int.Parse(childNodes[2].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.IsStationNumsAdjust = (childNodes[3].Attributes[StringDecoder.ciq("")].Value == StringDecoder.ciq("nXJ1ZQ=="));
			Algorithm.LevelSurvey.LevelType = int.Parse(childNodes[4].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.BackRuleK = double.Parse(childNodes[5].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.ForeRuleK = double.Parse(childNodes[6].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.IsOpticalMicrometer = (childNodes[7].Attributes[StringDecoder.ciq("")].Value == StringDecoder.ciq("nXJ1ZQ=="));
			Algorithm.LevelSurvey.Landforms = int.Parse(childNodes[8].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.ReadingUnit = int.Parse(childNodes[9].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.DigitalRepeatTimes = int.Parse(childNodes[10].Attributes[StringDecoder.ciq("")].Value);
			Algorithm.LevelSurvey.isCaluclateMode = (childNodes[11].Attributes[StringDecoder.ciq("")].Value == StringDecoder.ciq("nXJ1ZQ=="));
			string prefix = childNodes[12].Attributes[StringDecoder.ciq("")].Value;
			string suffix = childNodes[13].Attributes[StringDecoder.ciq("")].Value;
			// A saved pair of two empty strings means no label was stored, so the fixed default
			// label is used instead.
			if (prefix == "" && suffix == "")
			{
				InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(StringDecoder.ciq("nVA="), "");
			}
			else
			{
				InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(prefix, suffix);
			}
			prefix = childNodes[14].Attributes[StringDecoder.ciq("")].Value;
			suffix = childNodes[15].Attributes[StringDecoder.ciq("")].Value;
			if (prefix == "" && suffix == "")
			{
				InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(StringDecoder.ciq("i00="), "");
			}
			else
			{
				InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(prefix, suffix);
			}
			// Keeps the LevelStation statics in step with the settings just loaded, the same way
			// ApplySettings does.
			Algorithm.LevelStation.Mode = 31;
			Algorithm.LevelStation.IsDigital = Algorithm.LevelSurvey.IsCompoundLevelType();
			Algorithm.LevelStation.DigitalRepeatTimes = Algorithm.LevelSurvey.DigitalRepeatTimes;
		}
		catch (System.Exception ex)
		{
			System.IO.File.Delete(text);
			if (InterfaceClass.MenuItem.BestScore == null)
			{
				InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(StringDecoder.ciq("nVA="), "");
			}
			if (InterfaceClass.MenuItem.LastScore == null)
			{
				InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(StringDecoder.ciq("i00="), "");
			}
			UnityEngine.Debug.Log(string.Format(StringDecoder.ciq(""), ex));
		}
	}

	/// <summary>
	/// Rewrites the whole settings file from the current statics and labels: one root with sixteen
	/// single-attribute children, in the order LoadSettings and OnDestroy depend on.
	/// </summary>
	private void SaveSettings()
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.cip("") + this.typeCode + StringDecoder.cip("");
		string path = UnityEngine.Application.persistentDataPath + StringDecoder.cip("");
		// Creates the settings folder on first use so Save does not fail on a missing directory.
		if (!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}
		System.Xml.XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlDocument.AppendChild(xmlElement);
		System.Xml.XmlElement xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.IsRecordMode.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip("e3NDaGVja0FuZEFsZXJ0"));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.IsCheckAndAlert.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.Type.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.IsStationNumsAdjust.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.LevelType.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip("cGFja1J1bGVL"));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.BackRuleK.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip("dG9yZVJ1bGVL"));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.ForeRuleK.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.IsOpticalMicrometer.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.Landforms.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip("YGVhZGluZ1VuaXQ="));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.ReadingUnit.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.DigitalRepeatTimes.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), Algorithm.LevelSurvey.isCaluclateMode.ToString());
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), InterfaceClass.MenuItem.BestScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), InterfaceClass.MenuItem.BestScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), InterfaceClass.MenuItem.LastScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cip(""));
		xmlElement2.SetAttribute(StringDecoder.cip("ZGFsdWU="), InterfaceClass.MenuItem.LastScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlDocument.Save(text);
	}

	/// <summary>
	/// Creates one row from a Resources prefab under the station strip. Passing false to SetParent
	/// keeps the prefab's local layout instead of its world position.
	/// </summary>
	public UnityEngine.GameObject CreateStationItem()
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>((UnityEngine.GameObject)UnityEngine.Resources.Load(StringDecoder.cif("")));
		gameObject.transform.SetParent(this.stationContent, false);
		return gameObject;
	}

	/// <summary>
	/// Same pattern for a height-table row under heightContent; ShowHeightResult creates one per
	/// result line.
	/// </summary>
	public UnityEngine.GameObject CreateHeightRow()
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>((UnityEngine.GameObject)UnityEngine.Resources.Load(StringDecoder.cig("")));
		gameObject.transform.SetParent(this.heightContent, false);
		return gameObject;
	}

	/// <summary>
	/// Same pattern for a seven-column detail row under detailContent, used by ShowBigResult.
	/// </summary>
	public UnityEngine.GameObject CreateDetailRow()
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>((UnityEngine.GameObject)UnityEngine.Resources.Load(StringDecoder.cih("")));
		gameObject.transform.SetParent(this.detailContent, false);
		return gameObject;
	}

	/// <summary>
	/// Adds one detail row whose seven labels, found by name, are filled with fixed header texts.
	/// </summary>
	public void FillDefaultRow()
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>((UnityEngine.GameObject)UnityEngine.Resources.Load(StringDecoder.chs("")));
		gameObject.transform.SetParent(this.detailContent, false);
		gameObject.transform.Find(StringDecoder.chs("umFiZWwx")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("EYK55Y+3");
		gameObject.transform.Find(StringDecoder.chs("umFiZWwy")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("ELWL56uZ5pWw");
		gameObject.transform.Find(StringDecoder.chs("umFiZWwz")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("Hred56a7Cmtt");
		gameObject.transform.Find(StringDecoder.chs("umFiZWw0")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("");
		gameObject.transform.Find(StringDecoder.chs("umFiZWw1")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("");
		gameObject.transform.Find(StringDecoder.chs("umFiZWw2")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("");
		gameObject.transform.Find(StringDecoder.chs("umFiZWw3")).GetComponent<UnityEngine.UI.Text>().text = StringDecoder.chs("");
	}

	/// <summary>
	/// Walks every row, including the start and end rows, so numbering and names are redrawn after
	/// rows are added, removed or renamed.
	/// </summary>
	public void RefreshStations()
	{
		foreach (InterfaceClass.MenuItem current in this.Items)
		{
			current.UpdateLabel();
		}
	}

	/// <summary>
	/// Needs MenuItem.CurrentPage to be set; it is null until some row has been selected.
	/// </summary>
	public void ApplyRootNode()
	{
		InterfaceClass.MenuItem.CurrentPage.screenData.OnValueChanged(true);
	}

	/// <summary>
	/// Defers a method call by name by 0.05 seconds through MonoBehaviour.Invoke, so it runs on a
	/// later frame rather than inside the current UI event.
	/// </summary>
	public void ScheduleRefresh()
	{
		base.Invoke(StringDecoder.cid(""), 0.05f);
	}

	/// <summary>
	/// Sets Stage and rearranges the screen. Returning to InputData first restores the calculator
	/// from the pre-calculation snapshot, so rows point at the rebuilt stations again.
	/// </summary>
	private void SwitchStage(InterfaceClass.ScreenState state)
	{
		this.Stage = state;
		switch (this.Stage)
		{
		case InterfaceClass.ScreenState.InputData:
			if (this.savedData != null)
			{
				this.calculator = new Algorithm.LevelSurvey(this.savedData);
				InterfaceClass.MenuItem.LevelCalculator = this.calculator;
				this.calculator.EndPoint = this.calculator.StartPoint;
				// Rows are assumed to be start, then one per station, then end. With four stations
				// there are six rows, and the loop maps rows 1 to 4 to Stations[0] to Stations[3].
				this.Items[0].ItemInfo = this.calculator.StartPoint;
				this.Items[this.StationCount - 1].ItemInfo = new Algorithm.LevelSegment(this.endPointName, 0.0);
				for (int i = 1; i < this.StationCount - 1; i++)
				{
					this.Items[i].Station = this.calculator.Stations[i - 1];
				}
				// Clearing the snapshot means a later return to input without a new calculation
				// keeps the live calculator.
				this.savedData = null;
			}
			this.ClearHeightContent();
			this.ClearDetailContent();
			this.inputContent.gameObject.SetActive(true);
			this.switchImage.sprite = this.buttonSprites[0];
			this.switchButton.onClick.RemoveAllListeners();
			this.switchButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.AddStationPair));
			this.addButton.gameObject.SetActive(true);
			this.resultText.gameObject.SetActive(false);
			// The input view scrolls vertically only; the detail table is the only view that turns
			// on horizontal scrolling.
			this.scrollRect.horizontal = false;
			this.scrollRect.horizontalScrollbar = null;
			this.scrollRect.content = this.inputContent;
			this.horizontalBar.gameObject.SetActive(false);
			this.stationContent.parent.gameObject.SetActive(true);
			// Selecting the start row makes it the current page, which the popup handlers and
			// ApplyRootNode rely on.
			this.Items[0].Toggle.isOn = true;
			break;
		case InterfaceClass.ScreenState.SmallResultOutput:
			this.addButton.gameObject.SetActive(false);
			this.resultText.gameObject.SetActive(true);
			this.stationContent.parent.gameObject.SetActive(false);
			// Deselects the current row before the station strip is replaced by the result views.
			this.CurrentPanel.screenData.Toggle.isOn = false;
			this.ShowHeightResult();
			this.ShowResultText();
			break;
		case InterfaceClass.ScreenState.BigResultOutput:
			this.ShowBigResult();
			break;
		}
	}

	/// <summary>
	/// From input mode, back sets a node id on MainManager and leaves for another scene; from
	/// either result view it returns to input instead.
	/// </summary>
	public void OnBackClicked()
	{
		if (this.Stage == InterfaceClass.ScreenState.InputData)
		{
			MainManager.nodeID = StringDecoder.chr("bzQ=");
			UnityEngine.SceneManagement.SceneManager.LoadScene(StringDecoder.chr(""));
			return;
		}
		this.SwitchStage(InterfaceClass.ScreenState.InputData);
	}

	/// <summary>
	/// The end row name and the output snapshot are taken before calculate runs, so SwitchStage can
	/// later restore the input exactly as it was. A new list is filled through ref each time.
	/// </summary>
	private void CalculateResult()
	{
		this.endPointName = this.Items[this.StationCount - 1].ItemInfo.Name;
		this.savedData = this.calculator.outputStrs();
		this.resultLines = new System.Collections.Generic.List<string>();
		this.calculator.calculate(ref this.resultLines, false);
		this.SwitchStage(InterfaceClass.ScreenState.SmallResultOutput);
	}

	/// <summary>
	/// Joins resultLines with a separator between lines and none after the last. Three lines a, b,
	/// c give a+sep+b+sep+c, and an empty list gives empty text.
	/// </summary>
	private void ShowResultText()
	{
		this.resultText.text = "";
		for (int i = 0; i < this.resultLines.Count; i++)
		{
			if (i == this.resultLines.Count - 1)
			{
				this.resultText.text += this.resultLines[i];
			}
			else
			{
				UnityEngine.UI.Text text = this.resultText;
				text.text = text.text + this.resultLines[i] + StringDecoder.cie("ew==");
			}
		}
	}

	public void setHierarchy()
	{
		this.CurrentPanel.setHierarchy();
	}

	/// <summary>
	/// Clears the current panel's child objects when a panel exists, then hides the input
	/// container.
	/// </summary>
	private void HideInputContent()
	{
		if (this.CurrentPanel != null)
		{
			this.CurrentPanel.ClearChildren();
		}
		this.inputContent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts at child 1 so the first child, the header row, is kept. Destroy takes effect only at
	/// the end of the frame, so childCount and the indexes stay stable during the loop.
	/// </summary>
	private void ClearHeightContent()
	{
		for (int i = 1; i < this.heightContent.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.heightContent.GetChild(i).gameObject);
		}
		this.heightContent.gameObject.SetActive(false);
	}

	private void ClearDetailContent()
	{
		for (int i = 1; i < this.detailContent.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.detailContent.GetChild(i).gameObject);
		}
		this.detailContent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the seven-column adjustment table. When the licence check fails it opens a contact
	/// dialog for senior accounts or a recharge dialog otherwise, and returns without changing
	/// Stage.
	/// </summary>
	public void ShowBigResult()
	{
		if (this.IsUnlicensed())
		{
			if (InterfaceClass.Preferences.isSeniorAccount)
			{
				InterfaceClass.ConfirmDialog dialog = new InterfaceClass.ConfirmDialog(true);
				dialog.setPromptContent(StringDecoder.chw(""), StringDecoder.chw(""));
				dialog.show();
				dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
				return;
			}
			UnityEngine.GameObject.Find(StringDecoder.chw("")).GetComponent<MusicManager>().ShowRechargeDialog();
			return;
		}
		this.Stage = InterfaceClass.ScreenState.BigResultOutput;
		this.switchImage.sprite = this.buttonSprites[2];
		this.switchButton.onClick.RemoveAllListeners();
		this.switchButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ShowHeightResult));
		this.horizontalBar.gameObject.SetActive(true);
		this.HideInputContent();
		this.ClearHeightContent();
		this.detailContent.gameObject.SetActive(true);
		// Seven columns are wider than the screen, so this view alone enables horizontal scrolling
		// and shows the horizontal bar.
		this.scrollRect.horizontal = true;
		this.scrollRect.horizontalScrollbar = this.horizontalBar;
		this.scrollRect.content = this.detailContent;
		string[] lines = this.calculator.ConsoleDetailedAdjustmentTable();
		// One detail row per line of the adjustment table; each line is split into seven fields by
		// LevelInfoPanel.
		for (int i = lines.Length, j = 0; j < i; j++)
		{
			InterfaceClass.LevelInfoPanel panel = new InterfaceClass.LevelInfoPanel(this.CreateDetailRow(), 7);
			panel.SetSevenFieldsFromText(lines[j]);
		}
	}

	/// <summary>
	/// Shows the three-column height table and points the switch button at the detail view. Stage
	/// is not changed here, so it keeps whatever value the caller left.
	/// </summary>
	public void ShowHeightResult()
	{
		this.switchImage.sprite = this.buttonSprites[1];
		this.switchButton.onClick.RemoveAllListeners();
		this.switchButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.ShowBigResult));
		this.horizontalBar.gameObject.SetActive(false);
		this.HideInputContent();
		this.ClearDetailContent();
		this.heightContent.gameObject.SetActive(true);
		this.scrollRect.horizontal = false;
		this.scrollRect.horizontalScrollbar = null;
		this.scrollRect.content = this.heightContent;
		// One height row per line of ConsoleHeightTable; rows from an earlier view were removed by
		// ClearHeightContent in SwitchStage or ShowBigResult.
		string[] lines = this.calculator.ConsoleHeightTable();
		for (int i = lines.Length, j = 0; j < i; j++)
		{
			InterfaceClass.LevelInfoPanel panel = new InterfaceClass.LevelInfoPanel(this.CreateHeightRow(), 3);
			panel.SetThreeFieldsFromText(lines[j]);
		}
	}

	/// <summary>
	/// Pre-fills the input with PreCorrection rounded to four places. On confirm the text is
	/// parsed, with bad text giving 0, stored, and CalculateResult runs, which switches to the
	/// small result view.
	/// </summary>
	public void OpenValueDialog()
	{
		InterfaceClass.ConfirmDialog dialog = new InterfaceClass.ConfirmDialog(true);
		dialog.setInputContent(StringDecoder.chu(""), StringDecoder.chu(""), StringDecoder.chu("6W0="));
		dialog.show();
		UnityEngine.UI.InputField inputField = dialog.Root.transform.GetComponentInChildren<UnityEngine.UI.InputField>();
		inputField.text = Algorithm.AngleMath.FormatRounded(this.calculator.PreCorrection, 4, true);
		dialog.addConfirmListener(() =>
		{
			double value = 0.0;
			double.TryParse(inputField.text, out value);
			this.calculator.PreCorrection = value;
			this.CalculateResult();
		});
	}

	/// <summary>
	/// Rows 1 and up are stations in pairs: an odd index is the first of a pair, an even index the
	/// second. The pair holding the selected row is removed from the calculator and the list, and
	/// selection moves to the row before the pair.
	/// </summary>
	public void RemoveSelectedStation()
	{
		int index = 0;
		int pairIndex;
		foreach (InterfaceClass.MenuItem current in this.Items)
		{
			if (current.Toggle.isOn)
			{
				break;
			}
			// If no row is on, index ends equal to StationCount and the guard below rejects it.
			index++;
		}
		// Rejects the start row and any pair whose partner row would lie past the list end. With
		// six rows, an odd index 5 needs row 6 and is rejected, while index 4 removes rows 3 and
		// 4.
		if (index < 1 || index + (Algorithm.AngleMath.IsEven(index) ? 0 : 1) >= this.StationCount)
		{
			return;
		}
		if (Algorithm.AngleMath.IsEven(index))
		{
			// Selecting row 4 gives pairIndex 3: row 2 is selected, removeStation gets 3, and rows
			// 3 and 4 are removed from the list.
			pairIndex = index - 1;
			this.Items[index].Toggle.isOn = false;
			this.Items[index - 2].Toggle.isOn = true;
			this.calculator.removeStation(pairIndex);
			this.Items[pairIndex].RemoveToggle();
			this.Items[index].RemoveToggle();
			this.Items.RemoveRange(pairIndex, 2);
		}
		else
		{
			// Selecting row 3 gives pairIndex 4, and the same rows 3 and 4 go; in both branches
			// removeStation is passed the list index of the pair's first row.
			pairIndex = index + 1;
			this.Items[index].Toggle.isOn = false;
			this.Items[index - 1].Toggle.isOn = true;
			this.calculator.removeStation(index);
			this.Items[index].RemoveToggle();
			this.Items[pairIndex].RemoveToggle();
			this.Items.RemoveRange(index, 2);
		}
		this.RefreshStations();
	}

	/// <summary>
	/// Adds a named station pair to the calculator and inserts its two rows just before the last
	/// three rows of the list, with sibling order kept equal to list order.
	/// </summary>
	private void AddStationPair()
	{
		string name = InterfaceClass.MenuItem.BestScore.Next();
		Algorithm.LevelStation firstStation = new Algorithm.LevelStation(name + StringDecoder.chv("bo+z"), 0, 1);
		Algorithm.LevelStation secondStation = new Algorithm.LevelStation(name + StringDecoder.chv("brem"), 0, 1);
		this.calculator.addNewStation(firstStation, secondStation);
		InterfaceClass.MenuItem firstItem = new InterfaceClass.MenuItem(3, this.CreateStationItem(), firstStation, null, true);
		// With N rows before the call, the first row goes to N-3 and the second to N-2. With N
		// equal to 6, the new rows take 3 and 4, and the old rows 3 to 5 move to 5 to 7.
		this.Items.Insert(this.StationCount - 3, firstItem);
		firstItem.Toggle.transform.SetSiblingIndex(this.StationCount - 4);
		InterfaceClass.MenuItem secondItem = new InterfaceClass.MenuItem(3, this.CreateStationItem(), secondStation, null, true);
		this.Items.Insert(this.StationCount - 3, secondItem);
		secondItem.Toggle.transform.SetSiblingIndex(this.StationCount - 4);
		firstItem.Toggle.isOn = true;
		// Once more than five rows exist, the strip is moved left by two row widths (2 × 160) so
		// the new rows come into view.
		if (this.StationCount > 5)
		{
			UnityEngine.RectTransform rectTransform = this.stationContent as UnityEngine.RectTransform;
			rectTransform.position = new UnityEngine.Vector3(rectTransform.position.x - 160f * 2, rectTransform.position.y, rectTransform.position.z);
		}
		// With N+2 rows after the inserts, these update the two rows that now follow the new pair,
		// whose position changed.
		this.Items[this.StationCount - 3].UpdateLabel();
		this.Items[this.StationCount - 2].UpdateLabel();
	}

	/// <summary>
	/// Stores the preference; the current panel is redrawn only in input mode, where its unit
	/// labels are visible.
	/// </summary>
	private void OnShowUnitChanged(bool show)
	{
		InterfaceClass.Preferences.isShowUnit = show;
		if (this.Stage == InterfaceClass.ScreenState.InputData)
		{
			this.CurrentPanel.ApplyUnitVisibility();
		}
		new InterfaceClass.ToastMessage(StringDecoder.chx(""), false);
	}

	/// <summary>
	/// Index 0 is stored as RoundingType 1 and any other index as 2. Each change shows two toasts:
	/// one for the branch and one shared.
	/// </summary>
	private void OnRoundingChanged(int index)
	{
		if (index == 0)
		{
			InterfaceClass.Preferences.RoundingType = 1;
			new InterfaceClass.ToastMessage(StringDecoder.chy(""), false);
		}
		else
		{
			InterfaceClass.Preferences.RoundingType = 2;
			new InterfaceClass.ToastMessage(StringDecoder.chy(""), false);
		}
		new InterfaceClass.ToastMessage(StringDecoder.chy(""), false);
	}

	/// <summary>
	/// Stores the order and re-lays the current panel; CurrentPanel must be non-null.
	/// </summary>
	private void OnObserveOrderChanged(int index)
	{
		InterfaceClass.Preferences.observeOrder = index;
		this.CurrentPanel.setHierarchy();
		new InterfaceClass.ToastMessage(StringDecoder.chz(""), false);
	}

	/// <summary>
	/// Each opening rebuilds the dialog from the settings file, then hides a named child under a
	/// named root object.
	/// </summary>
	private void OpenSettings()
	{
		this.BuildSettingsDialog();
		UnityEngine.GameObject.Find(StringDecoder.cia("bGFudmFz")).transform.Find(StringDecoder.cia("")).gameObject.SetActive(false);
	}

	/// <summary>
	/// After the licence check, copies the survey data to the clipboard: the live output in input
	/// mode, otherwise the pre-calculation snapshot. A dialog then offers to close, or to replace
	/// the clipboard with a fixed text.
	/// </summary>
	private void ShareResult()
	{
		UnityEngine.Transform transform = UnityEngine.GameObject.Find(StringDecoder.cib("wGFudmFz")).transform;
		if (this.IsUnlicensed())
		{
			transform.Find(StringDecoder.cib("")).gameObject.SetActive(false);
			if (InterfaceClass.Preferences.isSeniorAccount)
			{
				InterfaceClass.ConfirmDialog dialog = new InterfaceClass.ConfirmDialog(true);
				dialog.setPromptContent(StringDecoder.cib(""), StringDecoder.cib(""));
				dialog.show();
				dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
				return;
			}
			UnityEngine.GameObject.Find(StringDecoder.cib("")).GetComponent<MusicManager>().ShowRechargeDialog();
			return;
		}
		if (this.Stage == InterfaceClass.ScreenState.InputData)
		{
			UnityEngine.GUIUtility.systemCopyBuffer = this.calculator.outputStrs();
		}
		else
		{
			UnityEngine.GUIUtility.systemCopyBuffer = this.savedData;
		}
		InterfaceClass.MessageDialog shareBox = new InterfaceClass.MessageDialog(true);
		shareBox.Label.lineSpacing = 1.5f;
		shareBox.setContent(StringDecoder.cib(""), StringDecoder.cib("ZKGu5a6a"), StringDecoder.cib(""));
		shareBox.addConfirmListener(() => shareBox.close());
		shareBox.addCancelListener(() =>
		{
			UnityEngine.GUIUtility.systemCopyBuffer = StringDecoder.cho("");
			new InterfaceClass.ToastMessage(StringDecoder.cho(""), false);
			shareBox.close();
		});
		transform.Find(StringDecoder.cib("")).gameObject.SetActive(false);
	}

	/// <summary>
	/// When unlicensed, the preference is left unchanged and the toggle is set back to off.
	/// Listeners are removed around setElement(false) so the reset cannot call back into this
	/// handler, and the handler is re-attached afterwards.
	/// </summary>
	private void OnAutoSaveChanged(bool enabled)
	{
		if (this.IsUnlicensed())
		{
			if (InterfaceClass.Preferences.isSeniorAccount)
			{
				InterfaceClass.ConfirmDialog dialog = new InterfaceClass.ConfirmDialog(true);
				dialog.setPromptContent(StringDecoder.cic(""), StringDecoder.cic(""));
				dialog.show();
				dialog.addBtnListener(() => MainManager.mainManager.ShowContactPanelCheck());
			}
			else
			{
				UnityEngine.GameObject.Find(StringDecoder.cic("")).GetComponent<MusicManager>().ShowRechargeDialog();
			}
			this.popItems[5].removeAllListeners();
			this.popItems[5].setElement(false);
			UnityEngine.GameObject.Find(StringDecoder.cic("LGFudmFz")).transform.Find(StringDecoder.cic("")).gameObject.SetActive(false);
			this.popItems[5].addListener(new UnityEngine.Events.UnityAction<bool>(this.OnAutoSaveChanged));
			return;
		}
		// A confirmation toast is shown only when auto-save is switched on; switching it off is
		// silent.
		InterfaceClass.Preferences.isAutoSaveInOL = enabled;
		if (enabled)
		{
			new InterfaceClass.ToastMessage(StringDecoder.cic("h4eq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuetieWGheawtOWHhua1i+mHj+WwhuWCqOWtmOS4iuS4gOasoeaVsOaNrg=="), false);
		}
	}

	/// <summary>
	/// Returns false only when a stored key exists, six characters of the account token at
	/// positions 2 to 7 match a string built from device-identifier characters and stored values,
	/// and CodeUtil.ValidateCode accepts the token. Any exception, such as a too-short token or
	/// stored string, counts as unlicensed.
	/// </summary>
	private bool IsUnlicensed()
	{
		try
		{
			if (CodeStage.AntiCheat.Storage.ObscuredPrefs.HasKey(StringDecoder.cht("")))
			{
				string accountToken = InterfaceClass.Preferences.AccountToken;
				if (accountToken.Substring(2, 6) == string.Concat(new string[]
				{
					UnityEngine.SystemInfo.deviceUniqueIdentifier.ToLower().Substring(8, 1),
					CodeStage.AntiCheat.Storage.ObscuredPrefs.GetString(StringDecoder.cht(""), "")[3].ToString(),
					UnityEngine.SystemInfo.deviceUniqueIdentifier.ToUpper().Substring(3, 1),
					CodeStage.AntiCheat.Storage.ObscuredPrefs.GetInt(StringDecoder.cht(""), 0).ToString().Substring(0, 1),
					CodeStage.AntiCheat.Storage.ObscuredPrefs.GetInt(StringDecoder.cht("FG9udGg="), 0).ToString().Substring(CodeStage.AntiCheat.Storage.ObscuredPrefs.GetInt(StringDecoder.cht("FG9udGg="), 0).ToString().Length - 1, 1),
					UnityEngine.SystemInfo.deviceUniqueIdentifier.ToLower().Substring(0, 1)
				}) && ImageAdapt.CodeUtil.ValidateCode(StringDecoder.cht(""), accountToken, CodeStage.AntiCheat.Storage.ObscuredPrefs.GetString(StringDecoder.cht(""), "")))
				{
					return false;
				}
			}
		}
		catch (System.Exception)
		{
		}
		return true;
	}

	/// <summary>
	/// Writes a new session file whose name includes typeCode and DateTime.ToFileTime, so repeated
	/// saves do not overwrite each other.
	/// </summary>
	public void SaveSessionWithName(string name)
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		string fileTime = System.DateTime.Now.ToFileTime().ToString();
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.cij("") + this.typeCode + StringDecoder.cij("Mw==") + fileTime + StringDecoder.cij("");
		System.Xml.XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.cij(""));
		xmlElement.SetAttribute(StringDecoder.cij("W2lsZU5hbWU="), name);
		xmlElement.SetAttribute(StringDecoder.cij(""), this.typeCode);
		xmlElement.SetAttribute(StringDecoder.cij(""), this.operatorName);
		xmlElement.SetAttribute(StringDecoder.cij("TnByaXRlU3Ry"), this.remark);
		xmlElement.SetAttribute(StringDecoder.cij("WWF0ZQ=="), fileTime);
		xmlElement.SetAttribute(StringDecoder.cij(""), StringDecoder.cij(""));
		// The root holds file metadata; its five children follow in the order LoadSessionFromName
		// reads by position: survey data with end name, then the BestScore and LastScore
		// prefix/suffix values.
		xmlDocument.AppendChild(xmlElement);
		System.Xml.XmlElement xmlElement2 = xmlDocument.CreateElement(StringDecoder.cij(""));
		// In input mode the live calculator is saved; after a calculation the pre-calculation
		// snapshot is saved instead.
		if (this.Stage == InterfaceClass.ScreenState.InputData)
		{
			xmlElement2.SetAttribute(StringDecoder.cij(""), this.calculator.outputStrs());
		}
		else
		{
			xmlElement2.SetAttribute(StringDecoder.cij(""), this.savedData);
		}
		// The end name comes from the last row, so Items must hold at least one row.
		xmlElement2.SetAttribute(StringDecoder.cij("WG5kUHQ="), this.Items[this.StationCount - 1].ItemInfo.Name);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cij(""));
		xmlElement2.SetAttribute(StringDecoder.cij(""), InterfaceClass.MenuItem.BestScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cij(""));
		xmlElement2.SetAttribute(StringDecoder.cij(""), InterfaceClass.MenuItem.BestScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cij(""));
		xmlElement2.SetAttribute(StringDecoder.cij(""), InterfaceClass.MenuItem.LastScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cij(""));
		xmlElement2.SetAttribute(StringDecoder.cij(""), InterfaceClass.MenuItem.LastScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlDocument.Save(text);
		new InterfaceClass.ToastMessage(StringDecoder.cij(""), false);
	}

	/// <summary>
	/// Does nothing unless auto-save is on. Otherwise it writes the same layout as
	/// SaveSessionWithName to a single per-type path, overwriting the previous record, which
	/// LoadSessionFromDisk reads back.
	/// </summary>
	public void SaveRecordFile()
	{
		if (!InterfaceClass.Preferences.isAutoSaveInOL)
		{
			return;
		}
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		string fileTime = System.DateTime.Now.ToFileTime().ToString();
		string dir = UnityEngine.Application.persistentDataPath + StringDecoder.cil("");
		string path = dir + StringDecoder.cil("") + this.typeCode + StringDecoder.cil("");
		// Creates the record folder before saving so the first auto-save does not fail on a
		// missing directory.
		if (!System.IO.Directory.Exists(dir))
		{
			System.IO.Directory.CreateDirectory(dir);
		}
		System.Xml.XmlElement xmlElement = xmlDocument.CreateElement(StringDecoder.cil(""));
		xmlElement.SetAttribute(StringDecoder.cil(""), this.typeCode);
		xmlElement.SetAttribute(StringDecoder.cil(""), this.operatorName);
		xmlElement.SetAttribute(StringDecoder.cil(""), this.remark);
		xmlElement.SetAttribute(StringDecoder.cil(""), fileTime);
		xmlElement.SetAttribute(StringDecoder.cil(""), StringDecoder.cil(""));
		xmlDocument.AppendChild(xmlElement);
		System.Xml.XmlElement xmlElement2 = xmlDocument.CreateElement(StringDecoder.cil(""));
		if (this.Stage == InterfaceClass.ScreenState.InputData)
		{
			xmlElement2.SetAttribute(StringDecoder.cil(""), this.calculator.outputStrs());
		}
		else
		{
			xmlElement2.SetAttribute(StringDecoder.cil(""), this.savedData);
		}
		xmlElement2.SetAttribute(StringDecoder.cil(""), this.Items[this.StationCount - 1].ItemInfo.Name);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cil(""));
		xmlElement2.SetAttribute(StringDecoder.cil(""), InterfaceClass.MenuItem.BestScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cil(""));
		xmlElement2.SetAttribute(StringDecoder.cil(""), InterfaceClass.MenuItem.BestScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cil(""));
		xmlElement2.SetAttribute(StringDecoder.cil(""), InterfaceClass.MenuItem.LastScore.Prefix);
		xmlElement.AppendChild(xmlElement2);
		xmlElement2 = xmlDocument.CreateElement(StringDecoder.cil(""));
		xmlElement2.SetAttribute(StringDecoder.cil(""), InterfaceClass.MenuItem.LastScore.Suffix);
		xmlElement.AppendChild(xmlElement2);
		xmlDocument.Save(path);
	}

	/// <summary>
	/// Rebuilds the session from the per-type record file. No existence check is made, so
	/// XmlDocument.Load throws when the file is absent.
	/// </summary>
	public void LoadSessionFromDisk()
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		xmlDocument.XmlResolver = null;
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.cim("") + this.typeCode + StringDecoder.cim("");
		xmlDocument.Load(text);
		System.Xml.XmlNodeList childNodes = xmlDocument.SelectSingleNode(StringDecoder.cim("")).ChildNodes;
		this.calculator = new Algorithm.LevelSurvey(childNodes[0].Attributes[StringDecoder.cim("")].Value);
		// The end point starts as the start point, and the end row is built separately from the
		// saved end name.
		this.calculator.EndPoint = this.calculator.StartPoint;
		this.endPointName = childNodes[0].Attributes[StringDecoder.cim("")].Value;
		InterfaceClass.MenuItem.LevelCalculator = this.calculator;
		InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(childNodes[1].Attributes[StringDecoder.cim("")].Value, childNodes[2].Attributes[StringDecoder.cim("")].Value);
		InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(childNodes[3].Attributes[StringDecoder.cim("")].Value, childNodes[4].Attributes[StringDecoder.cim("")].Value);
		// Saving settings here writes the just-loaded BestScore/LastScore labels into the settings
		// file as well.
		this.SaveSettings();
		this.Items = new System.Collections.Generic.List<InterfaceClass.MenuItem>();
		InterfaceClass.MenuItem beginItem = new InterfaceClass.MenuItem(6, this.CreateStationItem(), null, this.calculator.StartPoint, false);
		this.Items.Add(beginItem);
		// The first two and last two stations are locked. With six stations, 0, 1, 4 and 5 are
		// locked and 2 and 3 are editable.
		for (int i = 0; i < this.calculator.StationCount; i++)
		{
			bool editable = true;
			if (i == 0 || i == 1 || i == this.calculator.StationCount - 2 || i == this.calculator.StationCount - 1)
			{
				editable = false;
			}
			InterfaceClass.MenuItem stationItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), this.calculator.Stations[i], null, editable);
			this.Items.Add(stationItem);
		}
		// The end row is added only when LevelSurvey.Type is 1, read from settings already loaded;
		// otherwise the last station row is the final row.
		if (Algorithm.LevelSurvey.Type == 1)
		{
			InterfaceClass.MenuItem endItem = new InterfaceClass.MenuItem(8, this.CreateStationItem(), null, new Algorithm.LevelSegment(this.endPointName, 0.0), false);
			this.Items.Add(endItem);
		}
		// Selecting the start row sets the current page that later handlers depend on.
		beginItem.Toggle.isOn = true;
		new InterfaceClass.ToastMessage(StringDecoder.cim(""), false);
	}

	/// <summary>
	/// Same rebuild as LoadSessionFromDisk, but from a named file. It also reads the end name and
	/// value through the first child's attributes.
	/// </summary>
	public void LoadSessionFromName(string fileName)
	{
		System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
		xmlDocument.XmlResolver = null;
		string text = UnityEngine.Application.persistentDataPath + StringDecoder.cik("") + fileName;
		// The subfolder is chosen by testing Preferences.lastMessage, not fileName. When it
		// contains the marker plus TypeNumber, the path gains a TypeNumber folder level.
		if (InterfaceClass.Preferences.lastMessage.Contains(StringDecoder.cik("EQ==") + GameManagerHelper.TypeNumber))
		{
			text = UnityEngine.Application.persistentDataPath + StringDecoder.cik("") + GameManagerHelper.TypeNumber + StringDecoder.cik("aA==") + fileName;
		}
		xmlDocument.Load(text);
		System.Xml.XmlNodeList childNodes = xmlDocument.SelectSingleNode(StringDecoder.cik("FGF2ZUZpbGU=")).ChildNodes;
		this.calculator = new Algorithm.LevelSurvey(childNodes[0].Attributes[StringDecoder.cik("EWFsdWU=")].Value);
		this.calculator.EndPoint = this.calculator.StartPoint;
		this.endPointName = childNodes[0].Attributes[StringDecoder.cik("Am5kUHQ=")].Value;
		InterfaceClass.MenuItem.LevelCalculator = this.calculator;
		InterfaceClass.MenuItem.BestScore = new Algorithm.NumberedLabel(childNodes[1].Attributes[StringDecoder.cik("EWFsdWU=")].Value, childNodes[2].Attributes[StringDecoder.cik("EWFsdWU=")].Value);
		InterfaceClass.MenuItem.LastScore = new Algorithm.NumberedLabel(childNodes[3].Attributes[StringDecoder.cik("EWFsdWU=")].Value, childNodes[4].Attributes[StringDecoder.cik("EWFsdWU=")].Value);
		this.SaveSettings();
		this.Items = new System.Collections.Generic.List<InterfaceClass.MenuItem>();
		InterfaceClass.MenuItem beginItem = new InterfaceClass.MenuItem(6, this.CreateStationItem(), null, this.calculator.StartPoint, false);
		this.Items.Add(beginItem);
		for (int i = 0; i < this.calculator.StationCount; i++)
		{
			bool editable = true;
			if (i == 0 || i == 1 || i == this.calculator.StationCount - 2 || i == this.calculator.StationCount - 1)
			{
				editable = false;
			}
			InterfaceClass.MenuItem stationItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), this.calculator.Stations[i], null, editable);
			this.Items.Add(stationItem);
		}
		if (Algorithm.LevelSurvey.Type == 1)
		{
			InterfaceClass.MenuItem endItem = new InterfaceClass.MenuItem(8, this.CreateStationItem(), null, new Algorithm.LevelSegment(this.endPointName, 0.0), false);
			this.Items.Add(endItem);
		}
		beginItem.Toggle.isOn = true;
		new InterfaceClass.ToastMessage(StringDecoder.cik(""), false);
	}

	/// <summary>
	/// Builds a fresh survey: a start point, four stations (a named pair plus two sharing one fixed
	/// name), and start, station and end rows, all locked. Unlike the load paths, the end row is
	/// always added.
	/// </summary>
	public void CreateDefaultSession()
	{
		this.calculator = new Algorithm.LevelSurvey();
		InterfaceClass.MenuItem.LevelCalculator = this.calculator;
		// Must run before BestScore.Next(): LoadSettings inside it guarantees BestScore exists and
		// loads the saved settings; the settings dialog is built as a side effect.
		this.BuildSettingsDialog();
		this.calculator.StartPoint = new Algorithm.LevelSegment(StringDecoder.cin("fk0uQQ=="), 0.0);
		this.calculator.EndPoint = this.calculator.StartPoint;
		string name = InterfaceClass.MenuItem.BestScore.Next();
		// The second and third arguments are passed as they stand: 1 to 4 run in order, and the
		// third is 1 for the named pair and 4 for the other two.
		Algorithm.LevelStation firstStation = new Algorithm.LevelStation(name + StringDecoder.cin("2Y+z"), 1, 1);
		this.calculator.Stations.Add(firstStation);
		Algorithm.LevelStation secondStation = new Algorithm.LevelStation(name + StringDecoder.cin("2bem"), 2, 1);
		this.calculator.Stations.Add(secondStation);
		Algorithm.LevelStation thirdStation = new Algorithm.LevelStation(StringDecoder.cin("cVQ="), 3, 4);
		this.calculator.Stations.Add(thirdStation);
		Algorithm.LevelStation fourthStation = new Algorithm.LevelStation(StringDecoder.cin("cVQ="), 4, 4);
		this.calculator.Stations.Add(fourthStation);
		// Rows are appended to the list that Start assigned, so this method expects Items to be
		// empty on entry.
		InterfaceClass.MenuItem beginItem = new InterfaceClass.MenuItem(6, this.CreateStationItem(), null, this.calculator.StartPoint, false);
		this.Items.Add(beginItem);
		InterfaceClass.MenuItem firstItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), firstStation, null, false);
		this.Items.Add(firstItem);
		InterfaceClass.MenuItem secondItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), secondStation, null, false);
		this.Items.Add(secondItem);
		InterfaceClass.MenuItem thirdItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), thirdStation, null, false);
		this.Items.Add(thirdItem);
		InterfaceClass.MenuItem fourthItem = new InterfaceClass.MenuItem(7, this.CreateStationItem(), fourthStation, null, false);
		this.Items.Add(fourthItem);
		InterfaceClass.MenuItem endItem = new InterfaceClass.MenuItem(8, this.CreateStationItem(), null, new Algorithm.LevelSegment(StringDecoder.cin("cVQ="), 0.0), false);
		this.Items.Add(endItem);
		beginItem.Toggle.isOn = true;
	}
}
