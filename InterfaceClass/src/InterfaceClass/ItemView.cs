/*
 * Wraps the rows of a station page, so a screen reads and writes every row through the same two
 * virtual properties, dotValue and dotDropdownIndex, whatever controls the row holds. Each
 * subclass finds its child controls by name under the row node once, in its constructor, and
 * overrides only the properties its controls can hold. A row without an override keeps the value
 * in the base auto-property, in memory only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class ItemView
    //one row of a station page, made from a prefab by SceneBuilder.CreateItemObject
    {
        public GameObject dotObj;   //row node

        public ItemView(GameObject obj)
        {
            dotObj = obj;
        }

        public virtual string dotValue { get; set; }

        public virtual int dotDropdownIndex { get; set; }

        /// <summary>
        /// This is empty by default, so a caller may call it on every row; only InputRow overrides
        /// it, to show or hide its unit.
        /// </summary>
        public virtual void CheckShowUnit(bool isShow)
        {
        }

        protected T Find<T>(string name)
        {
            // The name is a path relative to the row node, for example "Input"; a missing child
            // makes Find return null and the GetComponent call throw.
            return dotObj.transform.Find(name).GetComponent<T>();
        }
    }

    public class TitleRow : ItemView
    //icon and caption
    {
        public Image dotIcon;
        public Text dotCaption;     //caption

        public TitleRow(GameObject obj) : base(obj)
        {
            dotIcon = Find<Image>("Icon");
            dotCaption = Find<Text>("Label");
        }
    }

    public class InputRow : TitleRow
    //caption, value box and unit
    {
        public Text dotUnit;
        public InputField dotValueBox;
        public KeyboardInputField KeyboardInput;   //built-in keypad field of the value box

        public InputRow(GameObject obj) : base(obj)
        {
            dotUnit = Find<Text>("Unit");
            dotValueBox = Find<InputField>("Input");
            KeyboardInput = Find<KeyboardInputField>("KeyboardInput");
        }

        public override string dotValue
        {
            get { return dotValueBox.text; }
            set { dotValueBox.text = value; }
        }

        public override void CheckShowUnit(bool isShow)
        {
            dotUnit.gameObject.SetActive(isShow);
        }

        public void OnValueChanged(Action<string> call)
        {
            dotValueBox.onValueChanged.AddListener(new UnityAction<string>(call));
        }
    }

    public class ValueRow : InputRow
    //start or end height row: an input row with a yes/no mark
    {
        public Text dotYesNoInput;

        public ValueRow(GameObject obj) : base(obj)
        {
            dotYesNoInput = Find<Text>("YesNo");
        }
    }

    public class DropdownRow : TitleRow
    //caption and a dropdown; setting the index is a selection and tells the listeners
    {
        public Dropdown dotDropdown;
        private int index;
        private readonly UnityEvent<int> selected = new UnityEvent<int>();

        public DropdownRow(GameObject obj) : base(obj)
        {
            dotDropdown = Find<Dropdown>("Dropdown");
        }

        public override string dotValue
        {
            // The shown text is read from the dropdown's Label child, not from its options list.
            get { return dotDropdown.transform.Find("Label").GetComponent<Text>().text; }
            set { dotDropdown.transform.Find("Label").GetComponent<Text>().text = value; }
        }

        public override int dotDropdownIndex
        {
            get { return index; }
            set
            {
                // Only a change notifies the listeners. The field starts at 0, so setting 0 on a
                // new row invokes no listener, and setting the same index twice invokes them once.
                if (index != value)
                {
                    index = value;
                    selected.Invoke(value);
                }
            }
        }

        public void OnValueSelected(Action<int> call)
        {
            selected.AddListener(new UnityAction<int>(call));
        }
    }

    public class CheckRow : ItemView
    //text of the live station check
    {
        public List<string> recognizedValueBlock = new List<string>();

        public CheckRow(GameObject obj) : base(obj)
        {
        }

        public override string dotValue
        {
            get { return Find<Text>("Label").text; }
            set { Find<Text>("Label").text = value; }
        }
    }

    public class FooterRow : ItemView
    //table line or divider
    {
        public FooterRow(GameObject obj) : base(obj)
        {
        }
    }
}
