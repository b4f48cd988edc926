/*
 * Builds a large dialog from a prefab under the scene's Canvas. Its scrolling Content holds either
 * a text Label or setting rows, which addTitle, addInputField and addDropdown append in the order
 * they are called. Each element is found by its path under the dialog node; the confirm and cancel
 * buttons take the caller's listeners, and close destroys the whole node.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class MessageDialog
    //large dialog: a title, a scrolling text or settings form, two buttons
    {
        public GameObject Root;   //dialog node

        /// <summary>
        /// This chains to the other constructor first, so the prefab exists before its button
        /// captions are set.
        /// </summary>
        public MessageDialog(string confirmText, string cancelText, bool isModal) : this(isModal)
        {
            SetButtonTexts(confirmText, cancelText);
        }

        public MessageDialog(bool isModal)    //isModal: a cover keeps the scene behind from being touched
        {
            Root = Object.Instantiate((GameObject)Resources.Load("_Prefab/MessageDialog"));
            Root.transform.SetParent(GameObject.Find("Canvas").transform, false);
            Find("Cover").gameObject.SetActive(isModal);
            // The link button stays hidden until showLink, which returns the dialog so a caller
            // can chain further calls.
            Find("Link").gameObject.SetActive(false);
        }

        public Transform Content
        {
            get
            {
                return Find("Scroll/Viewport/Content");
            }
        }

        public Text Label
        {
            get
            {
                return Content.Find("Label").GetComponent<Text>();
            }
        }

        public Button LinkButton
        {
            get
            {
                return Find("Link").GetComponent<Button>();
            }
        }

        public SettingItem addTitle(string title)
        {
            return AddRow("_Prefab/SettingTitle", title);
        }

        public void setText(string text)
        {
            Label.text = text;
        }

        public MessageDialog showLink(string text)    //a link button under the text
        {
            Find("Link").gameObject.SetActive(true);
            Find("Link/Text").GetComponent<Text>().text = text;
            return this;
        }

        public void setContent(string text, string confirmText, string cancelText)
        {
            Label.text = text;
            SetButtonTexts(confirmText, cancelText);
        }

        public SettingItem addInputField(string label, string value, string unit)
        {
            SettingItem item = AddRow("_Prefab/SettingInput", label);
            item.Root.transform.Find("Unit").GetComponent<Text>().text = unit;
            item.Text = value;
            return item;
        }

        public SettingItem addDropdown(string label, string options, string helps)    //options and helps: "a|b"
        {
            SettingItem item = AddRow("_Prefab/SettingDropdown", label);
            Dropdown dropdown = item.Root.transform.Find("Dropdown").GetComponent<Dropdown>();
            // Options are split on '|', so "mm|cm|m" appends three options, in that order, after
            // any options the prefab already holds.
            foreach (string option in options.Split('|'))
            {
                dropdown.options.Add(new Dropdown.OptionData(option));
            }
            // A null helps leaves the dropdown without help texts.
            if (helps != null)
            {
                dropdown.GetComponent<DropdownCtrl>().SetHelpOptions(helps.Split('|'));
            }
            return item;
        }

        /// <summary>
        /// Nothing here wires the buttons to close, as ConfirmDialog's closeOnClick does; a caller
        /// that wants a button to dismiss the dialog adds close as a listener.
        /// </summary>
        public void addConfirmListener(UnityAction call)
        {
            Find("ConfirmButton").GetComponent<Button>().onClick.AddListener(call);
        }

        public void addCancelListener(UnityAction call)
        {
            Find("CancelButton").GetComponent<Button>().onClick.AddListener(call);
        }

        public void close()
        {
            Object.Destroy(Root);
        }

        private void SetButtonTexts(string confirmText, string cancelText)
        {
            Find("ConfirmButton/Text").GetComponent<Text>().text = confirmText;
            Find("CancelButton/Text").GetComponent<Text>().text = cancelText;
        }

        private SettingItem AddRow(string prefab, string label)
        {
            GameObject row = Object.Instantiate((GameObject)Resources.Load(prefab));
            // The row is parented with worldPositionStays false, so it keeps its prefab layout,
            // and rows sit under Content in the order they are added.
            row.transform.SetParent(Content, false);
            row.transform.Find("Label").GetComponent<Text>().text = label;
            return new SettingItem(row);
        }

        private Transform Find(string name)
        {
            return Root.transform.Find(name);
        }
    }
}
