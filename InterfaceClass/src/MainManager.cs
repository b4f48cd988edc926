/*
 * Drives a screen whose menu is an XML tree. A bundled XML text asset is loaded, and the children
 * of the current node are built as scene items inside the viewport. The user moves between nodes
 * with the back button, the Escape key or a swipe from the left edge. A keyword search covers the
 * root's children and grandchildren, and an optional detail search opens per-node resource XML
 * files. Menu toggles write to Preferences. Premium features depend on Preferences.isSeniorAccount
 * and on a token check against ObscuredPrefs. Coroutines read remote text split on '￥' to show
 * update notices and to reorder promotions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using ImageAdapt;
using InterfaceClass;
using Umeng;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Algorithm;
using Object = UnityEngine.Object;

public class MainManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so if several instances exist, the last one to wake is the one stored here.
    /// </summary>
    public static MainManager mainManager;
    string sceneID;
    public Sprite itemAImage;
    public Sprite itemBImage;
    Transform viewport;
    Transform message;
    Text text;
    Button backButton;
    Button helpButton;
    Button menuButton;
    Button fileButton;
    GameObject searchItem;
    GameObject cover;
    GameObject menuItem;
    GameObject fileItem;
    GameObject helpItem;
    /// <summary>
    /// Rebuilt on every navigation by CreateSceneItem. Entries are null for unknown item types. It
    /// stays null until LoadMainMenu runs in Start, so ItemCount throws before then.
    /// </summary>
    MainSceneItem[] items;
    PopContainerItem[] menuElementBase;
    /// <summary>
    /// Backing field for currentDialog. Go through the property so that the earlier dialog gets
    /// dismissed.
    /// </summary>
    ConfirmDialog _dialogShow;
    /// <summary>
    /// Fixed at the top node of the main XML. Search always starts from here, while currentNode
    /// moves.
    /// </summary>
    XmlNode rootNode;
    XmlNode currentNode;
    /// <summary>
    /// True while the viewport shows a resource file from LoadResourceContent rather than node
    /// children. It changes how NavigateBack, RefreshCurrentContent and OnSearchTextChanged behave.
    /// </summary>
    bool isResourceContent;
    ItemList searchResults;
    ItemList detailResults;
    /// <summary>
    /// Set only when a touch begins inside the left edge strip. It is cleared on touch end and
    /// whenever the touch count is not one.
    /// </summary>
    bool swipeStarted;
    Vector2 sTouch;
    Vector2 eTouch;
    /// <summary>
    /// Counts only frames in which the touch reported Moved, so a touch held still adds no time.
    /// </summary>
    private float elapsedTime;
    /// <summary>
    /// Set only after a successful update response, so a failed request leaves the check open for a
    /// later Start.
    /// </summary>
    bool isUpdateChecked;
    int debugTapCount;
    float lastDebugTapTime;
    /// <summary>
    /// Set by other code before this scene loads. Start opens that node once and then resets the
    /// field, so the deep link is not replayed.
    /// </summary>
    public static string nodeID = "";
    /// <summary>
    /// Static, so the count survives scene reloads but not a restart of the process. It is never
    /// reset after a success, so once it reaches 3, every later failure rewrites the lock time.
    /// </summary>
    private static int failedPasswordCount = 0;
    /// <summary>
    /// Passed as the first argument to CodeUtil.ValidateCode when a code is entered in
    /// ShowCopyKeyDialog.
    /// </summary>
    readonly ObscuredString secureValue = StringDecoder.cpl("5a2Y5Zyo");
    /// <summary>
    /// A back swipe must begin within ScreenW / edgeDivisor of the left edge. On a screen 1080 px
    /// wide that is 108 px.
    /// </summary>
    private float edgeDivisor = 10f;
    /// <summary>
    /// Set in Awake to Screen.height / 8, so 240 px on a screen 1920 px tall. A swipe that drifts
    /// vertically by this much or more is rejected.
    /// </summary>
    private float maxVerticalOffset;
    /// <summary>
    /// A swipe that finishes in under this many seconds needs only a sixth of the screen width
    /// instead of a third.
    /// </summary>
    float quickSwipeTime = 0.1f;

    public int ItemCount { get { return items.Length; } }

    public string SecureValue { get { return secureValue; } }

    /// <summary>
    /// Titles longer than 9 characters drop to size 40, otherwise size 50. A 10-character title
    /// gets 40 and a 9-character one gets 50. The text component must already be found in Start
    /// before this is set.
    /// </summary>
    public string Title { get { return text.text; } set { text.text = value; if (value.Length > 9) { text.fontSize = 40; text.resizeTextMaxSize = 40; } else { text.fontSize = 50; text.resizeTextMaxSize = 50; } } }

    float ScreenW { get { return Screen.width; } }

    /// <summary>
    /// Assigning a new dialog first calls Dismiss on the one already held, so only one tracked
    /// dialog is visible at a time.
    /// </summary>
    ConfirmDialog currentDialog { get { return _dialogShow; } set { if (_dialogShow != null) { _dialogShow.Dismiss(); } _dialogShow = value; } }

    void Awake() {
        mainManager = this;
        // Read once here, so a later change in screen height or orientation does not update the
        // swipe limit.
        maxVerticalOffset = Screen.height / 8f;
        isResourceContent = false;
        itemAImage = SurveyHelpers.LoadPlainSprite(StringDecoder.cnu("/246QIye52HV66A4"));
        itemBImage = SurveyHelpers.LoadPlainSprite(StringDecoder.cnu("/246QURJ8YyXqeC5"));
        // Settings are reloaded before anything in Start reads Preferences.
        Preferences.ReloadSettings();
        searchResults = new ItemList();
        detailResults = new ItemList();
    }

    /// <summary>
    /// Order matters here. The title text has to be found before LoadMainMenu sets Title. The menu
    /// container has to exist before its entries get listeners. The deep link has to open after the
    /// back button exists, because SetCurrentNode toggles it.
    /// </summary>
    void Start() {
        ShowPrivacyPolicy();
        sceneID = StringDecoder.cnv("LWluMTA=");
        Analytics.bby(StringDecoder.cnv("8b2Y5Zyo"));
        Transform canvas = GameObject.Find(StringDecoder.cnv("OWFudmFz")).transform;
        cover = canvas.Find(StringDecoder.cnv("OW92ZXI=")).gameObject;
        viewport = canvas.Find(StringDecoder.cnv("5Ddld3BvcnQ=")).GetComponent<Transform>();
        message = canvas.Find(StringDecoder.cnv("5C1lc3NhZ2U=")).GetComponent<Transform>();
        text = canvas.Find(StringDecoder.cnv("5C+D+dw==")).GetComponent<Text>();
        canvas.Find(StringDecoder.cnv("c3RwQmFy")).GetComponent<Button>().onClick.AddListener(OnStatusBarTapped);
        backButton = canvas.Find(StringDecoder.cnv("/DY+c6vG")).GetComponent<Button>();
        helpButton = canvas.Find(StringDecoder.cnv("/DY+c6vH")).GetComponent<Button>();
        fileButton = canvas.Find(StringDecoder.cnv("/ALw0y8")).GetComponent<Button>();
        menuButton = canvas.Find(StringDecoder.cnv("/CdsBEM")).GetComponent<Button>();
        menuItem = canvas.Find(StringDecoder.cnv("/FnbGz8")).gameObject;
        fileItem = canvas.Find(StringDecoder.cnv("/VACFu0")).gameObject;
        helpItem = canvas.Find(StringDecoder.cnv("{h+jlaA})")).gameObject;
        fileItem.transform.Find(StringDecoder.cnv("OHRu")).GetComponent<Button>().onClick.AddListener(CloseFilePanel);
        helpItem.transform.Find(StringDecoder.cnv("OHRu")).GetComponent<Button>().onClick.AddListener(CloseHelpPanel);
        LoadMainMenu();
        // Indices 0 to 7 are wired below, so the container must hold at least eight entries.
        menuElementBase = PopFactory.GetSettingPrefabContainer(StringDecoder.cnv("1AwZ667t/7})L7Bb"));
        menuElementBase[0].addListener(ShowAboutDialog);
        menuElementBase[1].addListener(ShowRecommendPanel);
        menuElementBase[2].addListener(ShowContactItems);
        // A default stored string is written only when the checked key is absent, which makes it a
        // first-run step.
        if (!ObscuredPrefs.HasKey(StringDecoder.cnv("D5+b+_7H"))) { ObscuredPrefs.SetString(StringDecoder.cnv("AeIz/DQP"), StringDecoder.cnv("QjlmeWgxTA==")); }
        menuElementBase[3].addListener(ShowSeniorStatus);
        menuElementBase[4].addListener(ShowSupportDialog);
        menuElementBase[5].setElement(Preferences.isAutoSave);
        menuElementBase[5].addListener(AutoSave);
        // RoundingType 1 is shown as option 0 and any other value as option 1. RoundingChanged
        // maps the index back.
        if (AngleMath.RoundingType == 1) { menuElementBase[6].setElement(0); } else { menuElementBase[6].setElement(1); }
        menuElementBase[6].addListener(RoundingChanged);
        menuElementBase[7].setElement(Preferences.isBuiltInKeyboardEnabled);
        menuElementBase[7].addListener(CustomKeypad);
        backButton.onClick.AddListener(NavigateBack);
        helpButton.onClick.AddListener(ShowHelp);
        menuButton.onClick.AddListener(ShowMenu);
        fileButton.onClick.AddListener(OpenFileManager);

        // Opens a node requested before the scene loaded. The static is cleared so that the next
        // Start does not open it again.
        if (nodeID != "") {
            OpenNodeByName(nodeID);
            nodeID = "";
        }
        // Runs the stored-value consistency check on every start. The check can quit the
        // application.
        QuitIfTamperedCheck();
        // The update check starts here only if the user has already agreed. Otherwise it starts
        // from the confirm button of the privacy dialog.
        if (!isUpdateChecked && Preferences.isAgreePrivacyPolicy) {
            StartCoroutine(CheckForUpdate());
        }
        // Makes sure the persistent data folder exists before other code writes files there.
        string dataPath = Application.persistentDataPath + StringDecoder.cnv("");
        if (!Directory.Exists(dataPath)) {
            Directory.CreateDirectory(dataPath);
        }
    }

    /// <summary>
    /// Returns at once once the policy has been accepted. Confirming stores the agreement and
    /// starts the update check. Cancelling stores false, so the dialog appears again on the next
    /// Start.
    /// </summary>
    public void ShowPrivacyPolicy() {
        if (Preferences.isAgreePrivacyPolicy) { return; }

        MessageDialog privacyDialog = new MessageDialog(StringDecoder.cph(""), StringDecoder.cph(""), true);
        privacyDialog.addTitle(StringDecoder.cph("5bCa5q+N5Yiw5pyA5ZCO"));
        privacyDialog.setText(StringDecoder.cph("55Sx5LqO5Yqo5L+d5a2Y5Li05pe25pWw5o2u6ZyA6KaB77yM6K+45L+h5Y+36ZyA6KaB5L2/55So6K+j5Yqf6IO977yM5oiR5Lus5bCG6K+35rGC5omT5byA6IGU572R5p2D6ZmQ2ZyA6KaB44CCCuivt+WKoOi9veaVmeiCsuWFrOWRiueahOWGheWuue+8jOeCueWHu+KAnOWKoOi9veaVmeiCsuWFrOWRiuKAneaJk+W8gOS7peWNj+WKqeKAnOaVmeiCsuiht+abtOWFrOWRiuKAneOAggrlpoLmnpzmgqjkuI3lkIzmhI8iLOeCueWHu+KAnOWPlua2iOKAne+8jOaCqOWwhuaXoOazleS9v+eUqOaIkeS7rOeahOaJk+W8gOaooeW8j+OAguimgee+jui+vuWIsOi/meS4quebrueahO+8jOaCqOmcgOimgeWFiOeCueWHu+KAnOWtpuS5oOaooeW8j+KAneiuvue9ruS4u+mimOWQju+8jOivt+ivu+mAieaJk+W8gOa8lOekuuOAgeaVmeWtpuinhumikeS7peWPiuiuvue9ruWVhuW6l+WPguiAg+i1hOa6kOWtpuS5oOOAgmFwcOmcgOimgeWIpOaWreaJk+W8gOeUqOa1t+aXtuaBoueahOaWueW8j+WligrmvJTnpLrlkozorr7nva7lpb3nm7TmjqXlnKjns7vnu5/orr7nva7ph4zop4bog5votYTmupDlrabkuaDmqKHlvI/vvIzkuI3nlKjpgIDlh7rmianlsZXnqIvluo/nvZHpobXljbPlj6/kvb/nlKjlupTnlKh+"));
        privacyDialog.showLink(StringDecoder.cph("55Sx5LqO5Yqo5L+d5a2Y5Li05pe25pWw5o2u6ZyA6KaBfgo=")).LinkButton.onClick.AddListener(() => { Application.OpenURL(StringDecoder.cnk("")); });
        privacyDialog.addConfirmListener(() => {
            Preferences.isAgreePrivacyPolicy = true;
            privacyDialog.close();
            StartCoroutine(CheckForUpdate());
        });
        privacyDialog.addCancelListener(() => {
            Preferences.isAgreePrivacyPolicy = false;
            privacyDialog.close();
        });
    }

    /// <summary>
    /// Counts calls and shows the prompt only on the fifth one, then resets the count to 0. Counts
    /// 1 to 4 return early, and count 5 shows the prompt. Turning the toggle on sets isShowPCAd to
    /// false, which stops all later prompts.
    /// </summary>
    void ShowPcAdPrompt() {
        if (!Preferences.isShowPCAd) { return; }
        Preferences.countForPCAd++;
        if (Preferences.countForPCAd < 5) { return; }

        currentDialog = new ConfirmDialog(true);
        currentDialog.MessageText.fontSize = 40;
        currentDialog.setMessageContent(StringDecoder.cpk(""), StringDecoder.cpk("3o+WIOa2iA=="), StringDecoder.cpk("5aSN5Yi2"));
        Toggle hideToggle = currentDialog.showToggle(StringDecoder.cpk("dOaMiemUruWkjeWItg=="));
        currentDialog.SetopenOrDelete();
        currentDialog.addBtnListener(CloseCurrentDialog);
        currentDialog.addConfirmListener(() => {
            GUIUtility.systemCopyBuffer = StringDecoder.cnn("W0NvcHnms6jlhoxd");
            new ToastMessage(StringDecoder.cnn(""), false);
        });
        // The toggle's on state means hide, so the stored flag is the opposite of isOn.
        hideToggle.onValueChanged.AddListener((isOn) => { Preferences.isShowPCAd = !isOn; });
        Preferences.countForPCAd = 0;
    }

    void CloseCurrentDialog() {
        currentDialog.Close();
    }

    /// <summary>
    /// Accounts without senior status get the recharge dialog instead. A second tap while the panel
    /// is open closes it.
    /// </summary>
    void OpenSearchPanel() {
        Analytics.bby(StringDecoder.cob("9Ziy6ZaJ6Kqc5biT"));
        if (!Preferences.isSeniorAccount) { GameObject.Find(StringDecoder.cob("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ShowRechargeDialog(); return; }

        if (searchItem != null) { CloseSearchPanel(); return; }

        searchItem = CreateSearchPanel(viewport);
        backButton.gameObject.SetActive(true);
        // Keeps the search panel as the first viewport child. ClearViewportContent starts at index
        // 1, so results can be redrawn without destroying the panel.
        searchItem.transform.SetSiblingIndex(0);
        InputField inputField = searchItem.GetComponentInChildren<InputField>();
        inputField.onValueChanged.AddListener(OnSearchTextChanged);
        searchItem.transform.Find(StringDecoder.cob("EalntoxQ")).GetComponent<Button>().onClick.AddListener(CloseSearchPanel);
        searchItem.transform.Find(StringDecoder.cob("EalntoGq")).GetComponent<Button>().onClick.AddListener(() => { inputField.text = ""; });
    }

    /// <summary>
    /// Rebuilds the node's items first, while the panel still sits at index 0, and then destroys
    /// the panel. The back button is hidden again only when the current node is the top-level node.
    /// </summary>
    void CloseSearchPanel() {
        RefreshCurrentContent();
        Destroy(searchItem);
        searchItem = null;
        if (currentNode.Name == StringDecoder.coc("+LV2brG2VVEZRIcUs1NE01kOF4B1NJYz")) {
            backButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the first screen from the root node of the main XML. Items are created while
    /// Preferences.smoothing is 0, and it is set to 0.5 afterwards. Item i receives i *
    /// Preferences.offsetX as its start value.
    /// </summary>
    void LoadMainMenu() {
        Preferences.smoothing = 0f;
        TextAsset bindData = (TextAsset)Resources.Load(StringDecoder.coh("xF3RwY+xK6U+fBi5BT3yRA=="), typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(bindData.text));
        currentNode = xmlDoc.SelectSingleNode(StringDecoder.coh("3+4bfYcjvU0dzasPCkvnPw=="));
        // Keeps a separate reference to the root, because currentNode changes as the user
        // navigates.
        rootNode = currentNode;
        Title = currentNode.Attributes[StringDecoder.coh("f3XwatVeyE5LmF5u")].Value;
        XmlNodeList childs = currentNode.ChildNodes;
        int count = childs.Count;
        items = new MainSceneItem[count];
        for (int i = 0; i < count; i++) {
            XmlNode node = childs[i];
            items[i] = CreateSceneItem(node, i * Preferences.offsetX);
        }
        SetItemFit();
        Preferences.smoothing = 0.5f;
    }

    void CloseFilePanel() {
        fileItem.SetActive(false);
        cover.SetActive(false);
    }

    /// <summary>
    /// Also hides a second canvas child that opens together with the help panel.
    /// </summary>
    void CloseHelpPanel() {
        helpItem.SetActive(false);
        cover.SetActive(false);
        GameObject.Find(StringDecoder.cpm("8mFudmFz")).transform.Find(StringDecoder.cpm("")).gameObject.SetActive(false);
    }

    void ShowQuitDialog() {
        menuItem.SetActive(false);
        fileItem.SetActive(false);
        currentDialog = new ConfirmDialog(true);
        currentDialog.Settitle(StringDecoder.cog("Ps+Jl6fT/3RepVL3"));
        currentDialog.show();
        currentDialog.addConfirmListener(QuitApplication);
    }

    void QuitApplication() {
        Application.Quit();
    }

    /// <summary>
    /// Resets the scroll view to the top first. An open search panel is only closed, and no level
    /// is left. In resource mode the node stays the same, because OpenNodeByName already moved
    /// currentNode to the parent. Otherwise the method climbs one level. The children of the
    /// resulting node are then rebuilt.
    /// </summary>
    public void NavigateBack() {
        GameObject.Find(StringDecoder.cny("9mFudmFz/3JvbGw=")).GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        if (searchItem != null) { CloseSearchPanel(); return; }
        if (isResourceContent) {
            helpButton.gameObject.SetActive(true);
            message.gameObject.SetActive(false);
            isResourceContent = false;
        } else {
            SetCurrentNode(currentNode.ParentNode);
        }

        // One node name keeps its title in attribute 0 and every other node keeps it in attribute
        // 2. This relies on the attribute order in the XML.
        if (currentNode.Name == StringDecoder.cny("9mFudGVudHM=")) { Title = currentNode.Attributes[0].Value; } else { Title = currentNode.Attributes[2].Value; }

        // Removes every viewport child. The search panel has already been closed above, so nothing
        // needed is lost.
        ClearAllContent();

        XmlNodeList childs = currentNode.ChildNodes;
        int count = childs.Count;
        items = new MainSceneItem[count];
        for (int i = 0; i < count; i++) {
            XmlNode node = childs[i];
            items[i] = CreateSceneItem(node, i * Preferences.offsetX);
        }
        SetItemFit();
    }

    /// <summary>
    /// Redraws the current view in place. In resource mode it reloads the resource file named by
    /// the current node's attribute. Otherwise it rebuilds the children but keeps viewport child 0.
    /// </summary>
    public void RefreshCurrentContent() {
        if (isResourceContent) {
            LoadResourceContent(currentNode.Attributes[StringDecoder.cok("rm1s")].Value);
            return;
        }
        if (currentNode.Name == StringDecoder.cok("")) { Title = currentNode.Attributes[0].Value; } else { Title = currentNode.Attributes[2].Value; }
        ClearViewportContent();
        XmlNodeList childs = currentNode.ChildNodes;
        int count = childs.Count;
        items = new MainSceneItem[count];
        for (int i = 0; i < count; i++) {
            XmlNode node = childs[i];
            items[i] = CreateSceneItem(node, i * Preferences.offsetX);
        }
        SetItemFit();
    }

    void ShowAboutDialog() {
        menuItem.SetActive(false);
        currentDialog = new ConfirmDialog(true);
        currentDialog.setPromptContent(StringDecoder.com("Cp2Vlw==") + Application.version + StringDecoder.com("5oKo5bey5oGi5aSN6LSt5Lmw5LqGPC9zaXplPgrmiJHku6zlsIbnu6fnu63ku6XkuJPkuJrlkozor5rmhI/kuLrmgqjmnI3liqHvvIEK5Lmf5Y+v5Lul5YaN5qyh5omT6LWP77yM6K+35oiR5Lus5LiA5p2vMTLlhYPnmoTlkpbllaHlk6Z+"), StringDecoder.com(""));
        currentDialog.addBtnListener(OpenDefaultLink);
        Analytics.bby(StringDecoder.com("k7WFvd/+laCx76eN"));
    }

    /// <summary>
    /// Opens the URL stored in Preferences.defaultText.
    /// </summary>
    void OpenDefaultLink() {
        Application.OpenURL(Preferences.defaultText);
        Analytics.bby(StringDecoder.con("mMi97frbvKC5tY/T+t/Zyw=="));
    }

    /// <summary>
    /// Builds one UrlMenuItem for each child of the local promotions XML. LoadPromotions then
    /// reorders these items, fills in their text and appends more from the remote response. The
    /// panel's close button hides the cover and destroys the panel.
    /// </summary>
    void ShowRecommendPanel() {
        menuItem.SetActive(false);
        cover.SetActive(true);
        GameObject panel = Instantiate((GameObject)Resources.Load(StringDecoder.coo("yOR0L=cUTCIcslMRPTNgRoGSzWCKsKw")));
        panel.transform.SetParent(GameObject.Find(StringDecoder.coo("tWFudmFz")).transform, false);
        TextAsset bindData = (TextAsset)Resources.Load(StringDecoder.coo("4X4XgU01H+w=="), typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(bindData.text));
        XmlNodeList childs = xmlDoc.SelectSingleNode(StringDecoder.coo("UHJvbW90aW9ucw==")).ChildNodes;
        int count = childs.Count;
        Transform nodeObject = panel.transform.Find(StringDecoder.coo("TGlzdA==")).transform;
        List<UrlMenuItem> menuItems = new List<UrlMenuItem>();
        for (int i = 0; i < count; i++) {
            GameObject itemObject = CreateUrlItem(nodeObject);
            menuItems.Add(new UrlMenuItem(itemObject, childs[i]));
        }
        panel.transform.Find(StringDecoder.coo("tHRu")).GetComponent<Button>().onClick.AddListener(() => {
            cover.SetActive(false);
            Destroy(panel);
        });
        StartCoroutine(LoadPromotions(menuItems, nodeObject));
        Analytics.bby(StringDecoder.coo("pIad54uu5LfK5Yiw+GR7GGwiVg=="));
    }

    /// <summary>
    /// Uses a 2 second timeout, and on failure it only logs. The response is split on '￥' and needs
    /// more than 7 fields. Field 1 chooses top placement. Fields 2 and 3 have the form title*lines
    /// and update the local item whose title matches exactly. Fields 4 through the next-to-last
    /// each append a new item, so the last field is never read.
    /// </summary>
    IEnumerator LoadPromotions(List<UrlMenuItem> menuItems, Transform parent) {
        UnityWebRequest unityWebRequest = UnityWebRequest.Get(StringDecoder.cnd(""));
        unityWebRequest.timeout = 2;
        yield return unityWebRequest.SendWebRequest();
        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError) { Debug.Log(unityWebRequest.error); } else {
            string[] configArr = unityWebRequest.downloadHandler.text.Split('￥');
            if (configArr != null && configArr.Length > 7) {
                bool isTop = false;
                // With top placement the two highlighted items go to sibling indices 0 and 1.
                // Without it they go to 1 and 2, which leaves the first item in place.
                if (configArr[1] == StringDecoder.cnd("XnJ1ZQ==")) { isTop = true; }
                string colData = configArr[2];
                if (colData != "") {
                    string[] colSplit = colData.Split('*');
                    string firstKey = colSplit[0];
                    UrlMenuItem firstItem = menuItems.SingleOrDefault(a => a.Title.text == firstKey);
                    if (firstItem != null) {
                        if (isTop) { firstItem.Root.transform.SetSiblingIndex(0); } else { firstItem.Root.transform.SetSiblingIndex(1); }
                        if (colSplit[1] != "") {
                            // The '|'-separated lines are joined with the separator string from
                            // StringDecoder. For example, a|b|c becomes a, separator, b,
                            // separator, c.
                            string[] lines = colSplit[1].Split('|');
                            firstItem.Content.text = lines[0];
                            for (int j = 1; j < lines.Length; j++) { firstItem.Content.text = firstItem.Content.text + StringDecoder.cnd("AA==") + lines[j]; }
                        }
                    }
                }
                colData = configArr[3];
                if (colData != "") {
                    string[] colSplit = colData.Split('*');
                    string secondKey = colSplit[0];
                    UrlMenuItem secondItem = menuItems.SingleOrDefault(a => a.Title.text == secondKey);
                    if (secondItem != null) {
                        if (isTop) { secondItem.Root.transform.SetSiblingIndex(1); } else { secondItem.Root.transform.SetSiblingIndex(2); }
                        if (colSplit[1] != "") {
                            string[] lines = colSplit[1].Split('|');
                            secondItem.Content.text = lines[0];
                            for (int j = 1; j < lines.Length; j++) { secondItem.Content.text = secondItem.Content.text + StringDecoder.cnd("AA==") + lines[j]; }
                        }
                    }
                }
                // With 9 fields this loop reads indices 4 to 7. Index 8 is skipped by the bound
                // Length - 1.
                for (int i = 4; i < configArr.Length - 1; i++) {
                    colData = configArr[i];
                    if (colData != "") {
                        new UrlMenuItem(CreateUrlItem(parent), colData.Split('*'));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 2 seconds, then requests with a 10 second timeout. It takes the one '￥' field that
    /// contains the first marker. If there is none, it takes the field that contains the second
    /// marker and whose third character is not '_'. That field is split on '*' and needs more than
    /// 6 parts.
    /// </summary>
    IEnumerator CheckForUpdate() {
        yield return new WaitForSeconds(2f);
        UnityWebRequest unityWebRequest = UnityWebRequest.Get(StringDecoder.cnt(""));
        unityWebRequest.timeout = 10;
        yield return unityWebRequest.SendWebRequest();
        if (unityWebRequest.isHttpError || unityWebRequest.isNetworkError) {
            Debug.Log(unityWebRequest.error);
        } else {
            string[] configArr = unityWebRequest.downloadHandler.text.Split('￥');
            string data = null;
            data = configArr.SingleOrDefault(a => a.Contains(StringDecoder.cnl("")));
            if (data == null) { data = configArr.SingleOrDefault(a => a.Contains(StringDecoder.cnm("WU0=")) && a[2] != '_'); }
            if (data != null) { configArr = data.Split('*'); } else { configArr = null; }
            if (configArr != null && configArr.Length > 6) {
                int updateInterval = 3000;
                // Part 2, when numeric, is saved to PlayerPrefs. The initial 3000 is only the out
                // variable's start value and is replaced by TryParse.
                if (int.TryParse(configArr[2], out updateInterval)) { PlayerPrefs.SetInt(StringDecoder.cnt("6ZWu7YSYOp+L9AlRxTVBG7BwRA"), updateInterval); }
                // Part 1 is the server version. Only a strictly newer version goes on to the time
                // check.
                if (IsAppNewVersion(configArr[1])) {
                    DateTime aTime;
                    // A missing or unreadable stored time becomes DateTime.MinValue, so the notice
                    // shows at once. After that it shows at most once every 7 days.
                    if (!DateTime.TryParse(PlayerPrefs.GetString(StringDecoder.cnt("emF0ZVRpbWU=")), out aTime)) { aTime = DateTime.MinValue; }
                    if ((DateTime.Now - aTime).TotalDays > 7d) {
                        MessageDialog updateDialog = new MessageDialog(StringDecoder.cnt(""), StringDecoder.cnt(""), true);
                        updateDialog.addTitle(StringDecoder.cnt("4rAy6ao0qsUdy1woZqFWViw="));
                        string[] column = configArr[3].Split('|');
                        string upgradedMsg = "";
                        // Each '|' row of part 3 becomes one line. A row starting with 'r' loses
                        // that letter and is passed through SurveyHelpers.WrapText. An empty row
                        // still adds the separator, which keeps blank lines.
                        foreach (string row in column) {
                            if (row.Length > 0) {
                                if (row[0] == 'r') { upgradedMsg = upgradedMsg + StringDecoder.cnt("NA==") + SurveyHelpers.WrapText(row.Remove(0, 1)); } else { upgradedMsg = upgradedMsg + StringDecoder.cnt("NA==") + row; }
                            } else { upgradedMsg += StringDecoder.cnt("NA=="); }
                        }
                        updateDialog.setText(StringDecoder.cnt("5pyJ5paw54mI5pys                     5Y+35Y+Y5pu05pel5b+XICkiIn5uIuB0YTA2OBJsoHQ8g0vdsVi0PSw7bCDQRrQTNFGcJUFWwZJbObjoOOlNqJ2ut4IN3EpU7W4VRKI2mk0Rd+Jrx8cey22QST3pY0=") + configArr[1] + StringDecoder.cnt("IkcAkvZMCA0Y7ctQkfly9/bEsp/cxxZZqtd026KSKu6lvsKvE0UQm0qP2P2H+oz7Cw==") + upgradedMsg);
                        updateDialog.addConfirmListener(() => {
                            PlayerPrefs.SetString(StringDecoder.cnr("fWF0ZVRpbWU="), DateTime.Now.ToString());
                            updateDialog.close();
                        });
                        // This handler records the time too, then opens part 4. If part 4 is
                        // shorter than 2 characters, it opens a fixed address instead.
                        updateDialog.addCancelListener(() => {
                            PlayerPrefs.SetString(StringDecoder.cns("XWF0ZVRpbWU="), DateTime.Now.ToString());
                            string url = "";
                            if (configArr[4].Length < 2) { url = StringDecoder.cns("ESo/onmcDqLTde0b2AXVnKaytW0EGG3fslk1r4R14Kc="); } else { url = configArr[4]; }
                            Application.OpenURL(url);
                            updateDialog.close();
                        });
                    }
                }
            }
            isUpdateChecked = true;
        }
    }

    /// <summary>
    /// Clears the old entries from a child of the help panel before FileManager fills it with
    /// contact items. Destroy is deferred, so the loop indices stay valid.
    /// </summary>
    void ShowContactItems() {
        menuItem.SetActive(false);
        Transform nodeObject = helpItem.transform.Find(StringDecoder.coq(""));
        for (int i = 0; i < nodeObject.childCount; i++) { Destroy(nodeObject.GetChild(i).gameObject); }
        cover.SetActive(true);
        FileManager.OpenPanel(FileManager.PanelKind.ContactItem);
        Analytics.bby(StringDecoder.coq("3tokPXXhMIYOeTR7mNpMtkicWBNBkBMj"));
    }

    /// <summary>
    /// Public form of the contact panel, which finds its objects by name. The close button's
    /// listeners are removed first, so repeated calls do not stack handlers. Closing hides the
    /// panel, the cover and one more canvas child.
    /// </summary>
    public void ShowContactPanelCheck() {
        GameObject panel = GameObject.Find(StringDecoder.cpg("gmFudmFz")).transform.Find(StringDecoder.cpg("")).gameObject;
        Transform nodeObject = panel.transform.Find(StringDecoder.cpg(""));
        for (int i = 0; i < nodeObject.childCount; i++) { Destroy(nodeObject.GetChild(i).gameObject); }
        GameObject.Find(StringDecoder.cpg("gmFudmFz")).transform.Find(StringDecoder.cpg("gm92ZXI=")).gameObject.SetActive(true);
        FileManager.OpenPanel(FileManager.PanelKind.ContactItem);
        panel.transform.Find(StringDecoder.cpg("g3Ru")).GetComponent<Button>().onClick.RemoveAllListeners();
        panel.transform.Find(StringDecoder.cpg("g3Ru")).GetComponent<Button>().onClick.AddListener(() => {
            panel.SetActive(false);
            GameObject.Find(StringDecoder.cnq("TGFudmFz")).transform.Find(StringDecoder.cnq("TG92ZXI=")).gameObject.SetActive(false);
            GameObject.Find(StringDecoder.cnq("TGFudmFz")).transform.Find(StringDecoder.cnq("")).gameObject.SetActive(false);
        });
        Analytics.bby(StringDecoder.cpg(""));
    }

    void ShowMenu() {
        if (!menuItem.activeInHierarchy) {
            menuItem.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the old help entries before FileManager fills the list with instruction items.
    /// </summary>
    void ShowHelp() {
        Transform nodeObject = helpItem.transform.Find(StringDecoder.coa("TGlzdA=="));
        for (int i = 0; i < nodeObject.childCount; i++) { Destroy(nodeObject.GetChild(i).gameObject); }
        cover.SetActive(true);
        FileManager.OpenPanel(FileManager.PanelKind.HelpInstructionsItem);
    }

    /// <summary>
    /// Needs senior status. Otherwise it shows the recharge dialog. It clears the old file entries
    /// before FileManager fills the list.
    /// </summary>
    void OpenFileManager() {
        Analytics.bby(StringDecoder.cnz("emlsZUJ0bg=="));
        if (!Preferences.isSeniorAccount) { GameObject.Find(StringDecoder.cnz("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ShowRechargeDialog(); return; }

        Transform nodeObject = fileItem.transform.Find(StringDecoder.cnz(""));
        for (int i = 0; i < nodeObject.childCount; i++) { Destroy(nodeObject.GetChild(i).gameObject); }
        cover.SetActive(true);
        FileManager.OpenPanel(FileManager.PanelKind.OpenFilesItem);
    }

    /// <summary>
    /// Called from FixedUpdate and returns true once, when the touch ends. The touch must start in
    /// the left edge strip and drift vertically by less than maxVerticalOffset. It must also move
    /// right at least ScreenW/6 in under quickSwipeTime, or at least ScreenW/3 at any speed. On a
    /// screen 1080 px wide that is 180 px for a quick swipe or 360 px for a slow one.
    /// </summary>
    bool DetectBackSwipe() {
        if (Input.touchCount == 1) {
            if (Input.touches[0].phase == TouchPhase.Began) {
                eTouch = Input.touches[0].position;
                if (eTouch.x < this.ScreenW / edgeDivisor) {
                    swipeStarted = true;
                }
                // The start point is recorded even outside the edge strip. Only swipeStarted
                // decides whether the end is judged.
                sTouch = eTouch;
                elapsedTime = 0.0f;
            }
            if (Input.touches[0].phase == TouchPhase.Moved) {
                elapsedTime += Time.deltaTime;
            }
            if (Input.touches[0].phase == TouchPhase.Ended) {
                if (swipeStarted) {
                    swipeStarted = false;
                    eTouch = Input.touches[0].position;
                    if (Mathf.Abs(eTouch.y - sTouch.y) < maxVerticalOffset) {
                        if (elapsedTime < quickSwipeTime && eTouch.x - sTouch.x >= this.ScreenW / 6f) {
                            return true;
                        }
                        if (eTouch.x - sTouch.x >= this.ScreenW / 3f) {
                            return true;
                        }
                    }
                }
                swipeStarted = false;
                elapsedTime = 0.0f;
            }
        } else {
            swipeStarted = false;
            elapsedTime = 0.0f;
        }
        return false;
    }

    /// <summary>
    /// Nine taps on the status bar, each no more than 2 seconds after the previous one, open the
    /// SRDebugger panel. A gap longer than 2 seconds resets the count to 0, and the tap that ends
    /// the gap counts as 1.
    /// </summary>
    void OnStatusBarTapped() {
        if (Time.time - lastDebugTapTime > 2f) {
            debugTapCount = 0;
        }
        lastDebugTapTime = Time.time;
        debugTapCount++;
        if (debugTapCount < 9) {
            return;
        }
        debugTapCount = 0;
        SRDebugger.SRDebug.Init();
        SRDebugger.SRDebug.Instance.ShowDebugPanel(true);
    }

    /// <summary>
    /// Adds every grandchild under the first four root children with priority 1. This is used when
    /// only a detail term was typed, and it requires the root to have at least four children.
    /// </summary>
    void LoadAllSearchEntries() {
        searchResults.Clear();
        XmlNodeList nodeList = rootNode.ChildNodes;
        for (int j = 0; j < 4; j++) {
            for (int i = 0; i < nodeList[j].ChildNodes.Count; i++) {
                SearchResult result = new SearchResult(nodeList[j].ChildNodes[i], 1);
                searchResults.Add(result);
            }
        }
    }

    /// <summary>
    /// Scores the root's children, then their children. Each character of a node's label that
    /// occurs in the query adds 3, and repeated characters count each time. Being a child of
    /// currentNode adds 2. Nodes scoring more than 1 are kept, so a node under the current level
    /// with no match still appears with 2. For example, the label "ab" and query "b" score 3, or 5
    /// when the node is under the current level.
    /// </summary>
    void SearchByKeyword(string wordStr) {
        searchResults.Clear();
        XmlNodeList toBeLocated = rootNode.ChildNodes;
        for (int n = 0; n < toBeLocated.Count; n++) {
            int priority = 0;
            XmlNode chileNode = toBeLocated[n];
            string key = chileNode.Attributes[StringDecoder.coe("PWFiZWwx")].Value;
            for (int i = key.Length, j = 0; j < i; j++) {
                if (wordStr.Contains(key[j].ToString())) { priority = priority + 3; }
            }
            // A top-level node can only get this bonus while currentNode is the root.
            if (chileNode.ParentNode == currentNode) { priority = priority + 2; }
            if (priority > 1) {
                var result = new SearchResult(chileNode, priority);
                searchResults.InsertByPriority(result);
            }
        }

        for (int k = 0; k < toBeLocated.Count; k++) {
            for (int h = 0; h < toBeLocated[k].ChildNodes.Count; h++) {
                XmlNode childChildNode = toBeLocated[k].ChildNodes[h];
                int priority = 0;
                string key = childChildNode.Attributes[StringDecoder.coe("PWFiZWwx")].Value;
                for (int i = key.Length, j = 0; j < i; j++) {
                    if (wordStr.Contains(key[j].ToString())) { priority = priority + 3; }
                }
                if (childChildNode.ParentNode == currentNode) { priority = priority + 2; }
                // Grandchildren can also carry '|'-separated keywords. A keyword equal to the
                // whole query adds 5 and ends the keyword scan. That keyword's characters are then
                // not scored, and the keywords after it are not checked.
                if (childChildNode.Attributes[StringDecoder.coe("OmV5d29yZHM=")] != null) {
                    string[] words = childChildNode.Attributes[StringDecoder.coe("OmV5d29yZHM=")].Value.Split('|');
                    for (int j = 0; j < words.Length; j++) {
                        if (wordStr == words[j]) { priority = priority + 5; break; }
                        for (int g = words[j].Length, f = 0; f < g; f++) { if (wordStr.Contains(words[j][f].ToString())) { priority = priority + 3; } }
                    }
                }
                if (priority > 1) {
                    var node = new SearchResult(childChildNode, priority);
                    searchResults.InsertByPriority(node);
                }
            }
        }
    }

    /// <summary>
    /// For each keyword result whose node names a resource file, that XML is loaded. Every child
    /// whose first attribute contains the term is scored. An exact match adds 5 and a partial one
    /// adds 1, on top of the parent result's priority. A parent of priority 3 with an exact match
    /// gives 8.
    /// </summary>
    void SearchDetails(string wordStr) {
        detailResults.Clear();
        for (int count = searchResults.Count, i = 0; i < count; i++) {
            XmlNode node = searchResults.Results[i].Node;
            if (node.Attributes[StringDecoder.cof("721s")] != null) {
                TextAsset bindData = (TextAsset)Resources.Load(StringDecoder.cof("721scy9EYXRhLw==") + node.Attributes[StringDecoder.cof("721s")].Value, typeof(TextAsset));
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(new StringReader(bindData.text));
                XmlNodeList childs = xmlDoc.SelectSingleNode(StringDecoder.cof("9G9udGVudHM=")).ChildNodes;
                for (int j = 0; j < childs.Count; j++) {
                    int priority = 0;
                    if (childs[j].Attributes[0].Value.Contains(wordStr)) {
                        if (childs[j].Attributes[0].Value == wordStr) {
                            priority += 5;
                        } else {
                            priority++;
                        }
                        SearchResult result = new SearchResult(childs[j], searchResults.Results[i].Priority + priority);
                        detailResults.AddByPriority(result);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Detail mode shows a header and one DetailCard per detail result, and it skips SetItemFit.
    /// Keyword mode creates scene items at start value 0 and does not store them in items. Viewport
    /// child 0 is kept in both modes.
    /// </summary>
    void ShowSearchResults(bool isDetail) {
        ClearViewportContent();
        if (isDetail) {
            CreateDetailHeader(viewport);
            for (int i = 0; i < detailResults.Count; i++) {
                new DetailCard(CreateDetailCard(viewport), detailResults.Results[i].Node);
            }
            return;
        }
        for (int i = 0; i < searchResults.Count; i++) {
            CreateSceneItem(searchResults.Results[i].Node, 0f);
        }
        SetItemFit();
    }

    /// <summary>
    /// SurveyHelpers.SplitSymbolGroups yields a keyword part in slot 0 and a detail part in slot 1,
    /// and either can be null. Keyword only runs a keyword search, except in resource mode. Both
    /// parts run a keyword search and then a detail search. Detail only searches all entries.
    /// Neither restores the current view and returns.
    /// </summary>
    void OnSearchTextChanged(string wordStr) {
        Analytics.bby(StringDecoder.cod("lNfcl5qih7Ia55zCrUNZkLXAaQtyuyuf"));
        bool isDetail = false;
        string[] inputArry = SurveyHelpers.SplitSymbolGroups(wordStr);
        if (inputArry[0] != null) {
            if (inputArry[1] == null) {
                if (!isResourceContent) { SearchByKeyword(inputArry[0]); }
            } else {
                isDetail = true;
                SearchByKeyword(inputArry[0]);
                SearchDetails(inputArry[1]);
            }
        } else {
            if (inputArry[1] == null) {
                RefreshCurrentContent();
                return;
            }
            isDetail = true;
            LoadAllSearchEntries();
            SearchDetails(inputArry[1]);
        }
        ShowSearchResults(isDetail);
    }

    /// <summary>
    /// Finds the node by id in the resource XML. A node of the resource type is shown as resource
    /// content, with currentNode set to its parent so that NavigateBack returns there. For the
    /// three listed type values, the parent's children are shown. For any other type, currentNode
    /// stays on the found node and the view is not redrawn.
    /// </summary>
    public void OpenNodeByName(string nodeID) {
        SetCurrentNode(GetNodeById(nodeID));
        string id = currentNode.Attributes[StringDecoder.cox("LEEOGKWotWR2YNctMV0S")].Value;
        if (id == StringDecoder.cox("r9rKEDZ9kg")) {
            LoadResourceContent(nodeID);
            SetCurrentNode(currentNode.ParentNode);
            return;
        }
        if (id != StringDecoder.cox("") && id != StringDecoder.cox("mg==") && id != StringDecoder.cox("mw==")) {
            return;
        }
        SetCurrentNode(currentNode.ParentNode);
        LoadNodeContent(currentNode);
    }

    /// <summary>
    /// Switches to resource mode and hides the help button. It loads the XML named by the prefix
    /// plus name and reads three '|' lists from its root. Names and values are shown as pairs, and
    /// ids are passed to every DetailRow together with its row index. The values list must have at
    /// least as many entries as the names list.
    /// </summary>
    public void LoadResourceContent(string name) {
        isResourceContent = true;
        helpButton.gameObject.SetActive(false);
        ClearAllContent();
        TextAsset bindData = (TextAsset)Resources.Load(StringDecoder.cow("") + name, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(bindData.text));
        XmlNode contentsNode = xmlDoc.SelectSingleNode(StringDecoder.cow("WG9udGVudHM="));
        Title = contentsNode.Attributes[StringDecoder.cow("")].Value;
        string[] ids = contentsNode.Attributes[StringDecoder.cow("WG9udGVudHNJRA==")].Value.Split('|');
        string[] names = contentsNode.Attributes[StringDecoder.cow("WG9udGVudHM=")].Value.Split('|');
        string[] values = contentsNode.Attributes[StringDecoder.cow("")].Value.Split('|');
        CreateInfoHeader(viewport);
        ShowInfoLines(names, values);
        XmlNodeList childs = contentsNode.ChildNodes;
        for (int count = childs.Count, i = 0; i < count; i++) {
            new DetailRow(CreateDetailRow(viewport), childs[i], i, ids);
        }
    }

    void ShowInfoLines(string[] names, string[] values) {
        message.gameObject.SetActive(true);
        for (int i = 0; i < names.Length; i++) {
            // Message children are found by a name prefix plus a 1-based index, so the message
            // panel needs a child for each name.
            message.Find(StringDecoder.cpa("") + (i + 1)).GetComponent<Text>().text = names[i] + StringDecoder.cpa("3w==") + values[i];
        }
    }

    /// <summary>
    /// Reloads and parses the XML on each call. It checks three levels depth first and returns the
    /// first node whose id attribute matches, or null if none does.
    /// </summary>
    XmlNode GetNodeById(string id) {
        TextAsset bindData = (TextAsset)Resources.Load(StringDecoder.coy("4X4XgU01H+w=="), typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(bindData.text));
        XmlNodeList nodeList = xmlDoc.SelectSingleNode(StringDecoder.coy("DpPUi8ynwW+T/vuOz3w=")).ChildNodes;
        for (int i = 0; i < nodeList.Count; i++) {
            if (nodeList[i].Attributes[StringDecoder.coy("NEQ=")].Value == id) { return nodeList[i]; }

            XmlNodeList childNodeList_0 = nodeList[i].ChildNodes;
            for (int j = 0; j < childNodeList_0.Count; j++) {
                if (childNodeList_0[j].Attributes[StringDecoder.coy("NEQ=")].Value == id) { return childNodeList_0[j]; }

                XmlNodeList childNodeList_1 = childNodeList_0[j].ChildNodes;
                for (int h = 0; h < childNodeList_1.Count; h++) {
                    if (childNodeList_1[h].Attributes[StringDecoder.coy("NEQ=")].Value == id) { return childNodeList_1[h]; }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Compares the major, minor and patch parts as integers, in that order. It returns true only
    /// when the server part is higher at the first part that differs. Local 1.9.0 against server
    /// 1.10.0 gives true, because 10 &gt; 9 as a number. An unparsable part, or three equal parts,
    /// gives false. Both versions are expected to have three dot-separated parts.
    /// </summary>
    bool IsAppNewVersion(string serverVersion) {
        string[] localApkVersionInfo = Application.version.Split('.');
        string[] serverApkVersionInfo = serverVersion.Split('.');
        int localValue, serverValue;
        if (int.TryParse(localApkVersionInfo[0], out localValue) && int.TryParse(serverApkVersionInfo[0], out serverValue)) {
            if (serverValue > localValue) { return true; } else {
                if (serverValue == localValue) {
                    if (int.TryParse(localApkVersionInfo[1], out localValue) && int.TryParse(serverApkVersionInfo[1], out serverValue)) {
                        if (serverValue > localValue) { return true; } else {
                            if (serverValue == localValue) {
                                if (int.TryParse(localApkVersionInfo[2], out localValue) && int.TryParse(serverApkVersionInfo[2], out serverValue)) {
                                    if (serverValue > localValue) { return true; }
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks one of five item classes from the node's type attribute. An unknown type returns null,
    /// and callers store that null in items.
    /// </summary>
    public MainSceneItem CreateSceneItem(XmlNode data, float startY) {
        string type = data.Attributes[StringDecoder.coi("KESSu6YlFCM=")].Value;
        if (type == StringDecoder.coi("gA==")) { return new PlainSceneItem(data, startY); }
        if (type == StringDecoder.coi("gw==")) { return new ImageSceneItem(data, startY); }
        if (type == StringDecoder.coi("gg==")) { return new ButtonSceneItem(data, startY); }
        if (type == StringDecoder.coi("")) { return new LinkSceneItem(data, startY); }
        if (type == StringDecoder.coi("")) { return new ToggleSceneItem(data, startY); }
        return null;
    }

    /// <summary>
    /// Two type values share one prefab and every other type uses the second one. The copy is
    /// parented to the viewport with worldPositionStays false, so the prefab's local layout is
    /// kept.
    /// </summary>
    public GameObject SpawnTypedPrefabCopy(string type) {
        string prefabName = "";
        if (type == StringDecoder.coj("") || type == StringDecoder.coj("")) {
            prefabName = StringDecoder.coj("");
        } else {
            prefabName = StringDecoder.coj("");
        }
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.coj("") + prefabName));
        newObj.transform.SetParent(viewport, false);
        return newObj;
    }

    /// <summary>
    /// The back button is hidden only on the top-level node. Every other node shows it.
    /// </summary>
    void SetCurrentNode(XmlNode node) {
        currentNode = node;
        if (currentNode.Name == StringDecoder.col("4GFpbkl0ZW1z")) {
            backButton.gameObject.SetActive(false);
            return;
        }
        backButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Enters a node and rebuilds the viewport from its children. The title always comes from
    /// attribute 2 here.
    /// </summary>
    public void LoadNodeContent(XmlNode ele) {
        SetCurrentNode(ele);
        Title = ele.Attributes[2].Value;
        ClearAllContent();
        XmlNodeList childs = ele.ChildNodes;
        int count = childs.Count;
        items = new MainSceneItem[count];
        for (int i = 0; i < count; i++) {
            XmlNode node = childs[i];
            items[i] = CreateSceneItem(node, i * Preferences.offsetX);
        }
        SetItemFit();
    }

    /// <summary>
    /// With more than 10 items the viewport is moved back to its local origin. Shorter lists keep
    /// their current position.
    /// </summary>
    void SetItemFit() {
        if (items.Length > 10) {
            viewport.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and the indices stay stable
    /// during this loop.
    /// </summary>
    void ClearAllContent() {
        for (int i = 0; i < viewport.childCount; i++) {
            Destroy(viewport.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Starts at index 1 so that child 0 survives. While searching, child 0 is the search panel.
    /// </summary>
    void ClearViewportContent() {
        for (int i = 1; i < viewport.childCount; i++) {
            Destroy(viewport.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Each factory below instantiates a prefab from Resources and parents it with
    /// worldPositionStays false, which keeps the prefab's local position and scale.
    /// </summary>
    static GameObject CreateUrlItem(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.cop("")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    static GameObject CreateInfoHeader(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.coz("")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    static GameObject CreateDetailRow(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.cpb("")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    static GameObject CreateSearchPanel(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.cpc("2XRZNT2jD+5QzL7ILBOfK0sfF/5YDV")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    static GameObject CreateDetailCard(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.cpd("")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    static GameObject CreateDetailHeader(Transform parent) {
        GameObject newObj = Instantiate((GameObject)Resources.Load(StringDecoder.cpe("")));
        newObj.transform.SetParent(parent, false);
        return newObj;
    }

    /// <summary>
    /// Handler for the auto-save toggle. Both flags are set first. If the account is not senior or
    /// fails the validity check, the flags and data backup are cleared and the recharge dialog is
    /// shown. Turning the toggle on opens a dialog whose toggle decides whether data backup is
    /// turned on as well.
    /// </summary>
    void AutoSave(bool val) {
        Preferences.isAutoSave = val;
        Preferences.isAutoSaveInOL = val;
        if (!Preferences.isSeniorAccount || !IsAccountValidityConfirmed()) {
            Preferences.isAutoSave = false;
            Preferences.isAutoSaveInOL = false;
            Preferences.isDataBackup = false;
            menuItem.SetActive(false);
            // The listener is removed before the toggle is set back to false, so that resetting it
            // does not call AutoSave again. The listener is then added back.
            menuElementBase[5].removeAllListeners();
            menuElementBase[5].setElement(false);
            GameObject.Find(StringDecoder.cot("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ShowRechargeDialog();
            menuElementBase[5].addListener(AutoSave);
            return;
        }
        Analytics.bby(StringDecoder.cot("Zte36YNKGBs/SFi0RlOCL6tfH5Fa3JJI3a"));
        if (val) {
            menuItem.SetActive(false);
            currentDialog = new ConfirmDialog(true);
            currentDialog.MessageText.fontSize = 40;
            currentDialog.setMessageContent(StringDecoder.cot("78OCGttAzDfdTNx+v/s+9RyESWCgXj6Cs7Bg8Zk06/v3750IpyOJr5DTh8mAybzD4YzXqyd+Xvl+o6sk/zSz8BU7UF35jPBRvH7ZOvc4MeTjp+wS9KxA04uaphw5/UxEmfILyv2rLedtMu2lVAgDqpjtmwzJrkmN77O8L2RS3jtulA=="), StringDecoder.cot("Q4+WIOa2iA=="), StringDecoder.cot("QaGuIOWumg=="));
            Toggle backupToggle = currentDialog.showToggle(StringDecoder.cot("78OCGttAzDfdTNx+v/s+9RxAxHGBZD7bnol0wtw69po3sw=="));
            currentDialog.addBtnListener(() => {
                Preferences.isDataBackup = false;
                new ToastMessage(StringDecoder.cni("DIeq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuawtOWHhuOAgeaOp+WItua1i+mHj+WwhuWCqOWtmOS4tOaXtuaVsOaNrg=="), false);
            });
            currentDialog.addConfirmListener(() => {
                if (backupToggle.isOn) {
                    Preferences.isDataBackup = true;
                    new ToastMessage(StringDecoder.cno("YYeq5Yqo5L+d5a2Y5ZKM5pWw5o2u5aSH5Lu95Yqf6IO95bey5omT5byACuawtOWHhuOAgeaOp+WItua1i+mHj+WwhuWCqOWtmOS4tOaXtuaVsOaNrg=="), false);
                    Analytics.bby(StringDecoder.cno("y2Fja3Vw"));
                    return;
                }
                Preferences.isDataBackup = false;
                new ToastMessage(StringDecoder.cno("YYeq5Yqo5L+d5a2Y5Yqf6IO95bey5omT5byACuawtOWHhuOAgeaOp+WItua1i+mHj+WwhuWCqOWtmOS4tOaXtuaVsOaNrg=="), false);
            });
        }
    }

    /// <summary>
    /// Option 0 stores rounding type 1 and any other option stores 2. This matches the mapping used
    /// when the menu is set up in Start.
    /// </summary>
    void RoundingChanged(int index) {
        if (index == 0) {
            Preferences.RoundingType = 1;
            new ToastMessage(StringDecoder.cou("gKHxK9WZMHaNcoXzhcDn7g=="), false);
        } else {
            Preferences.RoundingType = 2;
            new ToastMessage(StringDecoder.cou("gKHxK9WZMHaOcoXzhcDn7g=="), false);
        }
        Analytics.bby(StringDecoder.cou("oO2s6Mm5+LXl74X/hg=="));
    }

    void CustomKeypad(bool val) {
        Preferences.isBuiltInKeyboardEnabled = val;
        Analytics.bby(StringDecoder.cov("oPHeisu2fBGMC+/eqE7xDA=="));
        if (val) { new ToastMessage(StringDecoder.cov("ot85uNNYOIbP7lI0WYqEZQ=="), false); return; }
        new ToastMessage(StringDecoder.cov("ot85uNNYOIbQ7lI0WYqEZQ=="), false);
    }

    /// <summary>
    /// Runs the consistency check first, which can quit. A valid senior account connects the socket
    /// and gets a dialog. Its button starts a purchase and its confirm button closes the socket.
    /// Any other account gets the recharge dialog.
    /// </summary>
    void ShowSeniorStatus() {
        QuitIfTamperedCheck();
        menuItem.SetActive(false);
        if (Preferences.isSeniorAccount && IsAccountValidityConfirmed()) {
            GameObject.Find(StringDecoder.cor("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ConnectSocket();
            currentDialog = new ConfirmDialog(true);
            currentDialog.setPromptContent(StringDecoder.cor("eP9cOgKsb4tdolW0ToHZQm+Cpuk6qWEW"), StringDecoder.cor("edKPbTlyLYlkU2etuj3mjyR"));
            currentDialog.addBtnListener(() => { GameObject.Find(StringDecoder.cne("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().BeginPurchase(); });
            currentDialog.addConfirmListener(() => { GameObject.Find(StringDecoder.cnf("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().CloseSocket(); });
            return;
        }
        GameObject.Find(StringDecoder.cor("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ShowRechargeDialog();
    }

    /// <summary>
    /// Same flow as ShowSeniorStatus, with different text. An account without valid senior status
    /// is sent to the code-entry dialog instead of the recharge dialog.
    /// </summary>
    void ShowSupportDialog() {
        QuitIfTamperedCheck();
        menuItem.SetActive(false);
        if (Preferences.isSeniorAccount && IsAccountValidityConfirmed()) {
            GameObject.Find(StringDecoder.cos("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().ConnectSocket();
            currentDialog = new ConfirmDialog(true);
            currentDialog.setPromptContent(StringDecoder.cos("VHNpemU9NTY+5oKo5bey5oGi5aSN6LSt5Lmw5LqGPC9zaXplPgrmiJHku6zlsIbnu6fnu63ku6XkuJPkuJrlkozor5rmhI/kuLrmgqjmnI3liqHvvIEK5Lmf5Y+v5Lul5YaN5qyh5omT6LWP77yM6K+35oiR5Zad5LiA5p2vMTLlhYPnmoTlkpbllaHlk6Z+"), StringDecoder.cos("jYaN5qyh5omT6LWP"));
            currentDialog.addBtnListener(() => { GameObject.Find(StringDecoder.cng("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().BeginPurchase(); });
            currentDialog.addConfirmListener(() => { GameObject.Find(StringDecoder.cnh("JWFpbk1hbmFnZXI=")).GetComponent<MusicManager>().CloseSocket(); });
            return;
        }
        ShowCopyKeyDialog();
    }

    /// <summary>
    /// Shows Preferences.AccountToken with a copy button and a code field. An empty code just
    /// closes the dialog. A valid code is stored and turns on senior status. After the third
    /// failure a lock time is written. While the lock time is less than 3 days old, or cannot be
    /// parsed, every attempt is refused.
    /// </summary>
    public void ShowCopyKeyDialog() {
        Analytics.bby(StringDecoder.cpf(""));
        ConfirmDialog dialog = new ConfirmDialog(false);
        dialog.setMessageContent(StringDecoder.cpf("") + Preferences.AccountToken + StringDecoder.cpf(""), StringDecoder.cpf("hKSN5Yi2"), StringDecoder.cpf("hqGu5a6a"));
        InputField passwordInput = dialog.showInput("", StringDecoder.cpf("5bbr05+r9T+Q7DrA4C+30zVk3h0l2zCl9Pk1"));
        dialog.SetopenOrDelete();
        dialog.addBtnListener(() => {
            GUIUtility.systemCopyBuffer = StringDecoder.cnj("gw==") + Preferences.AccountToken + StringDecoder.cnj("ow==");
            new ToastMessage(StringDecoder.cnj(""), false);
        });
        dialog.addConfirmListener(() => {
            if (passwordInput.text != "") {
                if (ObscuredPrefs.HasKey(StringDecoder.cnp(""))) {
                    DateTime lockTime;
                    // A lock written on day 0 refuses attempts on day 2 and allows them again
                    // after day 3.
                    if (!DateTime.TryParse(ObscuredPrefs.GetString(StringDecoder.cnp(""), ""), out lockTime) || !((DateTime.Now - lockTime).TotalDays > 3d)) {
                        dialog.Close();
                        new ToastMessage(StringDecoder.cnp(""), true);
                        return;
                    }
                }
                if (CodeUtil.ValidateCode(SecureValue, Preferences.AccountToken, passwordInput.text)) {
                    ObscuredPrefs.SetString(StringDecoder.cnp(""), passwordInput.text);
                    new ToastMessage(StringDecoder.cnp(""), false);
                    Preferences.isSeniorAccount = true;
                    Analytics.bby(StringDecoder.cnp(""));
                } else {
                    new ToastMessage(StringDecoder.cnp(""), true);
                    failedPasswordCount++;
                    if (failedPasswordCount >= 3) {
                        ObscuredPrefs.SetString(StringDecoder.cnp(""), DateTime.Now.ToString());
                    }
                }
            }
            dialog.Close();
        });
    }

    /// <summary>
    /// Characters 2 to 7 of the token must equal six single characters taken in a fixed order. They
    /// come from the device id and from stored preference values. The stored code must also pass
    /// CodeUtil.ValidateCode. A missing key, a short string or any exception gives false.
    /// </summary>
    bool IsAccountValidityConfirmed() {
        try {
            if (ObscuredPrefs.HasKey(StringDecoder.cpi(""))) {
                string token = Preferences.AccountToken;
                if (token.Substring(2, 6) == string.Concat(new string[] {
                        SystemInfo.deviceUniqueIdentifier.ToLower().Substring(8, 1),
                        ObscuredPrefs.GetString(StringDecoder.cpi(""), "")[3].ToString(),
                        SystemInfo.deviceUniqueIdentifier.ToUpper().Substring(3, 1),
                        ObscuredPrefs.GetInt(StringDecoder.cpi(""), 0).ToString().Substring(0, 1),
                        ObscuredPrefs.GetInt(StringDecoder.cpi("XG9udGg="), 0).ToString().Substring(ObscuredPrefs.GetInt(StringDecoder.cpi("XG9udGg="), 0).ToString().Length - 1, 1),
                        SystemInfo.deviceUniqueIdentifier.ToLower().Substring(0, 1) })
                    && CodeUtil.ValidateCode(StringDecoder.cpi(""), token, ObscuredPrefs.GetString(StringDecoder.cpi(""), ""))) {
                    return true;
                }
            }
        } catch (Exception) {
        }
        return false;
    }

    /// <summary>
    /// This does nothing when none of the three keys is stored. If any of them is present, the
    /// application quits when the stored string is not exactly 4 characters, when the stored number
    /// is 0, or when either stored string is empty.
    /// </summary>
    public void QuitIfTamperedCheck() {
        if (ObscuredPrefs.HasKey(StringDecoder.cpj("r+JdNhGkhA==")) || ObscuredPrefs.HasKey(StringDecoder.cpj("oqP61HySHw==")) || ObscuredPrefs.HasKey(StringDecoder.cpj("fyM7RVRqvWCB5Wh+0pE9"))) {
            if (ObscuredPrefs.GetString(StringDecoder.cpj("r+JdNhGkhA=="), "").Length != 4 || ObscuredPrefs.GetInt(StringDecoder.cpj("oqP61HySHw=="), 0) == 0 || ObscuredPrefs.GetString(StringDecoder.cpj("r+JdNhGkhA=="), "") == "" || ObscuredPrefs.GetString(StringDecoder.cpj("oqP61HySHw=="), "") == "") {
                Application.Quit();
                return;
            }
        }
    }

    /// <summary>
    /// A back swipe does nothing on the top-level node and navigates back anywhere else.
    /// </summary>
    void FixedUpdate() {
        if (DetectBackSwipe() && currentNode.Name != StringDecoder.cnw("QGFpbkl0ZW1z")) {
            NavigateBack();
        }
    }

    /// <summary>
    /// Escape, which is also the Android back key, asks whether to quit on the top-level node and
    /// navigates back everywhere else.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (currentNode.Name == StringDecoder.cnx("+LV2brG2VVEZRIcUs1NE01kOF4B1NJYz")) { ShowQuitDialog(); return; }
            NavigateBack();
        }
    }
}
