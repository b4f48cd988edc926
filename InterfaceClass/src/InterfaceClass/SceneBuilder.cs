using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public static class SceneBuilder
    //builds a screen's rows from prefabs
    {
        public static ScrollRect ScrollView { get; set; }   //scroll view that DragInRectCtrl drags

        //The menu definition is the TextAsset at key; PopFactory reads its Pop part, this its Items part: one
        //element per input row, <Input Title="caption"/>, made from the prefab "_Prefab/Item" + element name and
        //put under the screen (host).
        public static InputField2[] BuildMenu(string key, object host)
        {
            TextAsset menu = (TextAsset)Resources.Load(key, typeof(TextAsset));
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(new StringReader(menu.text));
            XmlNodeList nodes = doc.DocumentElement.SelectSingleNode("Items").ChildNodes;
            InputField2[] items = new InputField2[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                items[i] = new InputField2(CreateItemObject(((Component)host).transform, "_Prefab/Item" + nodes[i].Name));
                items[i].SetTitle(nodes[i].Attributes["Title"].Value);
            }
            return items;
        }

        public static GameObject CreateItemObject(Transform parent, string prefabName)
        {
            GameObject item = UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName));
            item.transform.SetParent(parent, false);
            return item;
        }
    }
}
