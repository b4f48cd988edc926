using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class SettingItem
    //one row of a settings MessageDialog: a title, an input or a dropdown
    {
        public GameObject Root;   //row node
        private int selectedIndex;
        private bool interactable = true;
        /// <summary>
        /// Fired only from the SelectedIndex setter.
        /// </summary>
        private readonly UnityEvent<int> indexChanged = new UnityEvent<int>();

        public SettingItem(GameObject root)
        {
            Root = root;
        }

        public int SelectedIndex   //dropdown choice; a new choice tells the index listeners
        {
            get { return selectedIndex; }
            set
            {
                // Setting the current index again does nothing, so listeners hear only real
                // changes.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    indexChanged.Invoke(value);
                }
            }
        }

        public string Text   //text of the row's input field (a dropdown row shows its choice there)
        {
            get { return Input.text; }
            set { Input.text = value; }
        }

        /// <summary>
        /// The flag is stored here only and is not applied to the input.
        /// </summary>
        public void setInteractable(bool value)   //kept here: the engine stand-in's input and dropdown have no interactable
        {
            interactable = value;
        }

        public void addIndexListener(UnityAction<int> call)
        {
            indexChanged.AddListener(call);
        }

        public void addTextListener(UnityAction<string> call)   //told when editing of the text ends
        {
            Input.onEndEdit.AddListener(call);
        }

        /// <summary>
        /// This is looked up on every access as the first InputField under Root. If the row has
        /// none, Text and addTextListener throw.
        /// </summary>
        private InputField Input
        {
            get { return Root.GetComponentInChildren<InputField>(); }
        }
    }
}
