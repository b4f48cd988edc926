using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class DetailCard
    //a detail-search hit: the matching content line and the rest of its values
    {
        public GameObject Root;

        public DetailCard(GameObject obj, XmlNode node)
        {
            Root = obj;
            // Attribute 0 is the title and the rest are joined by two spaces. A node without
            // attributes gives a negative size and throws.
            string[] values = new string[node.Attributes.Count - 1];
            for (int i = 1; i < node.Attributes.Count; i++)
            {
                values[i - 1] = node.Attributes[i].Value;
            }
            obj.transform.Find("Title").GetComponent<Text>().text = node.Attributes[0].Value;
            obj.transform.Find("Content").GetComponent<Text>().text = string.Join("  ", values);
        }
    }

    public class DetailRow
    //one row of a resource page; opening it starts the row's calculation screen on the row's node
    {
        public static string CurrentItem = "";    //the saved item a node scene was opened from, "" for a resource row

        public GameObject Root;
        public XmlNode Node;
        public int Index;
        public string Id;

        public DetailRow(GameObject obj, XmlNode node, int index, string[] ids)
        {
            Root = obj;
            Node = node;
            Index = index;
            // The ids array is indexed by row, so it needs at least index+1 entries.
            Id = ids[index];
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // The prefab needs one Text child per attribute: 3 attributes fill Text1 to Text3.
                obj.transform.Find("Text" + (i + 1)).GetComponent<Text>().text = node.Attributes[i].Value;
            }
            obj.GetComponent<Button>().onClick.AddListener(OnItemClicked);
        }

        public void OnItemClicked()
        {
            CurrentItem = "";
            Preferences.lastMessage = "";
            // Static fields carry the node and script name across LoadScene, where
            // GameManagerHelper.Awake reads ScriptName.
            GameManagerHelper.node = Node;
            GameManagerHelper.NodeIndex = Index;
            // Id "73" gives "GameManager73", which GameManagerHelper turns into TypeNumber "73".
            GameManagerHelper.ScriptName = "GameManager" + Id;
            SceneManager.LoadScene(StringDecoder.dav("LWFtZVNjZW5l"));
        }
    }
}
