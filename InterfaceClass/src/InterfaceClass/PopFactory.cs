/*
 * Builds a scene's pop-up menu entries from the Pop element of an XML definition stored as a
 * Resources text asset. GetSettingPrefabContainer instantiates one prefab per child element under
 * _TipsDialog and wraps each in a PopContainerItem. That item sets the label, fills the dropdown
 * options and keeps the one event its control raises.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public static class PopFactory
    //builds a scene's pop-up menu from the Pop part of its menu definition, one entry per element, in order
    {
        public static PopContainerItem[] GetSettingPrefabContainer(string key)
        {
            TextAsset bindData = (TextAsset)Resources.Load(key, typeof(TextAsset));
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(bindData.text));
            // A definition with no Pop element makes SelectSingleNode return null, and this line
            // throws before any entry is made.
            XmlNodeList childs = xmlDoc.DocumentElement.SelectSingleNode("Pop").ChildNodes;
            Transform parent = GameObject.Find("_Canvas").transform.Find("_TipsDialog");
            PopContainerItem[] items = new PopContainerItem[childs.Count];
            for (int i = 0; i < childs.Count; i++)
            {
                // The element name picks the prefab: <Toggle> loads "_Prefab/PopToggle", so each
                // element name needs a prefab with a matching name.
                GameObject obj = Object.Instantiate((GameObject)Resources.Load("_Prefab/Pop" + childs[i].Name));
                obj.transform.SetParent(parent, false);
                items[i] = new PopContainerItem(obj, childs[i]);
            }
            return items;
        }
    }

    public class PopContainerItem
    //one pop-up menu entry: <Button>, <Toggle>, <Dropdown Options="a|b"> or <Input>, labelled by Title
    {
        public GameObject Root;
        private UnityEventBase events;

        public PopContainerItem(GameObject obj, XmlNode node)
        {
            Root = obj;
            // Every element needs a Title attribute, and a Dropdown also needs Options; a missing
            // attribute makes the indexer return null and the .Value read throw.
            Root.transform.Find("Label").GetComponent<Text>().text = node.Attributes["Title"].Value;
            switch (node.Name)
            {
                case "Toggle":
                    events = Root.GetComponent<Toggle>().onValueChanged;
                    break;
                case "Dropdown":
                    foreach (string option in node.Attributes["Options"].Value.Split('|'))
                    {
                        Root.GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(option));
                    }
                    events = Root.GetComponent<Dropdown>().onValueChanged;
                    break;
                case "Input":
                    events = Root.GetComponent<InputField>().onEndEdit;
                    break;
                // Any name not listed above, Button included, is treated as a button.
                default:
                    events = Root.GetComponent<Button>().onClick;
                    break;
            }
        }

        public void addListener(UnityAction call)
        {
            Root.GetComponent<Button>().onClick.AddListener(call);
        }

        public void addListener(UnityAction<bool> call)
        {
            Root.GetComponent<Toggle>().onValueChanged.AddListener(call);
        }

        public void addListener(UnityAction<int> call)
        {
            Root.GetComponent<Dropdown>().onValueChanged.AddListener(call);
        }

        public void addListener(UnityAction<string> call)
        {
            Root.GetComponent<InputField>().onEndEdit.AddListener(call);
        }

        public void setElement(bool value)
        {
            Root.GetComponent<Toggle>().isOn = value;
        }

        public void setElement(int value)
        {
            Root.GetComponent<Dropdown>().value = value;
        }

        public void setElement(string value)
        {
            // Setting the text does not end an edit, so listeners added through the string
            // addListener, which watch onEndEdit, are not called.
            Root.GetComponent<InputField>().text = value;
        }

        public void removeAllListeners()
        {
            // This clears only the event chosen in the constructor, and
            // UnityEvent.RemoveAllListeners removes only listeners added from script, not those
            // set in the editor.
            events.RemoveAllListeners();
        }
    }
}
