using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class InputItem
    //a row of a formula screen (GameManager73, 74): its node and unit text
    {
        public GameObject Root;   //row node
        public Text Unit;         //unit

        public InputItem(GameObject obj)
        {
            Root = obj;
            // The prefab needs a "Unit" child, or the constructor throws.
            Unit = obj.transform.Find("Unit").GetComponent<Text>();
        }
    }

    public class InputField2 : InputItem
    //an input row made by SceneBuilder.BuildMenu: caption, value and unit
    {
        private readonly Text label;
        private readonly InputField input;

        public InputField2(GameObject obj) : base(obj)
        {
            // Found once here, so the prefab must have "Label" and "Input" children.
            label = obj.transform.Find("Label").GetComponent<Text>();
            input = obj.transform.Find("Input").GetComponent<InputField>();
        }

        public string Value   //value
        {
            get { return input.text; }
            set { input.text = value; }
        }

        public void SetTitle(string text)   //caption
        {
            label.text = text;
        }

        public void ShowUnit()   //shows the unit
        {
            Unit.gameObject.SetActive(true);
        }

        public void SetUnitVisible(bool isShow)   //shows or hides the unit
        {
            Unit.gameObject.SetActive(isShow);
        }

        public XmlNode WriteValue(XmlElement element)   //the value as the attribute LoadDataFile reads back
        {
            // SetAttribute overwrites any earlier value of that name. The same element is
            // returned.
            element.SetAttribute(Y2Label.dmFsdWU_Stdtk, Value);
            return element;
        }
    }
}
