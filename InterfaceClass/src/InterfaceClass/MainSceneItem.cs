using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class MainSceneItem
    //one row of the main menu, made from its menu node: the prefab of its type, titled by the node
    {
        public GameObject Root;
        public XmlNode Data;

        public MainSceneItem(XmlNode data, float startY)
        {
            Data = data;
            Root = MainManager.mainManager.SpawnTypedPrefabCopy(data.Attributes[StringDecoder.coi("KESSu6YlFCM=")].Value);
            Root.transform.localPosition = new Vector3(0f, -startY, 0f);
            Root.transform.Find("Title").GetComponent<Text>().text = data.Attributes[2].Value;
            Root.GetComponent<Button>().onClick.AddListener(OnItemClicked);
        }

        public Image Icon
        {
            get
            {
                return Root.transform.Find("Icon").GetComponent<Image>();
            }
        }

        public virtual void OnItemClicked()    //opens the node's own rows
        {
            MainManager.mainManager.LoadNodeContent(Data);
        }
    }

    public class PlainSceneItem : MainSceneItem
    {
        public PlainSceneItem(XmlNode data, float startY) : base(data, startY)
        {
        }
    }

    public class ImageSceneItem : MainSceneItem
    {
        public ImageSceneItem(XmlNode data, float startY) : base(data, startY)
        {
            Icon.sprite = MainManager.mainManager.itemAImage;
        }
    }

    public class ButtonSceneItem : MainSceneItem
    //opens the node by its id: a resource page or the rows it belongs to
    {
        public ButtonSceneItem(XmlNode data, float startY) : base(data, startY)
        {
        }

        public override void OnItemClicked()
        {
            MainManager.mainManager.OpenNodeByName(Data.Attributes[StringDecoder.coy("NEQ=")].Value);
        }
    }

    public class LinkSceneItem : MainSceneItem
    //opens the resource page the node names
    {
        public LinkSceneItem(XmlNode data, float startY) : base(data, startY)
        {
        }

        public override void OnItemClicked()
        {
            MainManager.mainManager.LoadResourceContent(Data.Attributes[StringDecoder.cok("rm1s")].Value);
        }
    }

    public class ToggleSceneItem : MainSceneItem
    //a row whose toggle shows the second image while on
    {
        public ToggleSceneItem(XmlNode data, float startY) : base(data, startY)
        {
            Icon.sprite = MainManager.mainManager.itemAImage;
            Root.GetComponent<Toggle>().onValueChanged.AddListener(isOn => { Icon.sprite = isOn ? MainManager.mainManager.itemBImage : MainManager.mainManager.itemAImage; });
        }
    }
}
