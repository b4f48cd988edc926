/*
 * Builds a small dialog from a prefab under the scene's Canvas and fills its title, message,
 * button captions and optional input or toggle, each element found by its path under the dialog
 * node. A caller constructs it, sets the content, adds button listeners and calls show, which
 * activates the node; Close destroys the whole node.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class ConfirmDialog
    //small dialog: a message, an optional input or toggle, two buttons
    {
        public GameObject Root;   //dialog node

        public ConfirmDialog(bool closeOnClick)    //closeOnClick: either button closes the dialog after its listeners
        {
            Root = Object.Instantiate((GameObject)Resources.Load("_Prefab/ConfirmDialog"));
            // The copy is parented with worldPositionStays false, so it keeps its prefab layout
            // relative to the Canvas rather than its world position.
            Root.transform.SetParent(GameObject.Find("Canvas").transform, false);
            // Input and toggle start hidden, and only setInputContent, showInput or showToggle
            // bring them back, so a plain dialog shows just the message and the buttons.
            Find("Input").gameObject.SetActive(false);
            Find("Toggle").gameObject.SetActive(false);
            if (closeOnClick)
            {
                // Close is added before any caller's listener, so it is invoked first;
                // Object.Destroy takes effect only after the current update loop, so the listeners
                // added later still run and can still read the input or the toggle.
                addBtnListener(Close);
                addConfirmListener(Close);
            }
        }

        public Text MessageText
        {
            get
            {
                return Find("Message").GetComponent<Text>();
            }
        }

        public void SetLargeFont()
        {
            MessageText.fontSize = 40;
        }

        public void Settitle(string message)
        {
            MessageText.text = message;
        }

        public void setPromptContent(string title, string message)
        {
            Find("Title").GetComponent<Text>().text = title;
            MessageText.text = message;
        }

        public void setMessageContent(string message, string buttonText, string confirmText)
        {
            MessageText.text = message;
            Find("Button/Text").GetComponent<Text>().text = buttonText;
            Find("ConfirmButton/Text").GetComponent<Text>().text = confirmText;
        }

        public void setInputContent(string title, string prompt, string unit)
        {
            setPromptContent(title, prompt);
            Find("Input").gameObject.SetActive(true);
            // This shows the field but leaves its text and placeholder as they are; showInput is
            // the call that fills them and returns the field for reading.
            Find("Input/Unit").GetComponent<Text>().text = unit;
        }

        public InputField showInput(string text, string hint)
        {
            Find("Input").gameObject.SetActive(true);
            Find("Input/Placeholder").GetComponent<Text>().text = hint;
            InputField input = Find("Input").GetComponent<InputField>();
            input.text = text;
            return input;
        }

        public Toggle showToggle(string label)
        {
            Find("Toggle").gameObject.SetActive(true);
            Find("Toggle/Label").GetComponent<Text>().text = label;
            return Find("Toggle").GetComponent<Toggle>();
        }

        public void show()
        {
            Root.SetActive(true);
        }

        public void SetopenOrDelete()
        {
            show();
        }

        public void addBtnListener(UnityAction call)
        {
            Find("Button").GetComponent<Button>().onClick.AddListener(call);
        }

        public void addConfirmListener(UnityAction call)
        {
            Find("ConfirmButton").GetComponent<Button>().onClick.AddListener(call);
        }

        public void Close()
        {
            Object.Destroy(Root);
        }

        public void Dismiss()
        {
            Close();
        }

        private Transform Find(string name)
        {
            return Root.transform.Find(name);
        }
    }
}
