/*
 * Presents a saved script as a menu entry that may point at a single node inside a bundled XML
 * resource. The constructor reads an optional node index (-1 when absent), the name and time, and
 * a scene name with a default fallback. A click sets shared statics and, when an index is present,
 * parses the resource and stores the child node at that position before loading the scene. The
 * open button prompts to delete the local file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using InterfaceClass;

namespace InterfaceClass
{
    public class NodeSceneMenuItem:MenuItemView
    {
        /// <summary>
        /// -1 means no node is selected, and OnItemClicked then skips loading the resource
        /// entirely.
        /// </summary>
        public int NodeIndex = -1;
        public NodeSceneMenuItem(GameObject obj,XmlNode node):base(obj)
        {
            
            if(node.Attributes[StringDecoder.dav("JG9kZUluZGV4")]!=null)
            {
                // A non-numeric value makes int.Parse throw, so construction fails for that node.
                NodeIndex = int.Parse(node.Attributes[StringDecoder.dav("JG9kZUluZGV4")].Value);
            }
            else
            {
                NodeIndex = -1;
            }
            ItemName = node.Attributes[StringDecoder.dav("")].Value;
            FileTime = node.Attributes[StringDecoder.dav("LmF0ZQ==")].Value;
            string Date = SurveyHelpers.FormatMinuteTime(FileTime);
            this.Title.text = node.Attributes[StringDecoder.dav("")].Value;
            this.Content.text = StringDecoder.dav("jbG75Yir77ya")+ node.Attributes[StringDecoder.dav("")].Value + StringDecoder.dav("") + Date;
            this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dav("")+node.Attributes[StringDecoder.dav("OXByaXRlU3Ry")].Value);
            OpenButton = obj.transform.Find(StringDecoder.dav("")).GetComponent<Button>();
            OpenButton.onClick.AddListener(OnOpenClicked);
            if (node.Attributes[StringDecoder.dav("")] == null)
            {
                this.SceneName =  StringDecoder.dav("LWFtZVNjZW5l");
            }
            else
            {
                this.SceneName = node.Attributes[StringDecoder.dav("")].Value;
            }
        }

        public void OnOpenClicked()    //弹窗点击
        {
            ConfirmDialog dialog = new ConfirmDialog(true);
            dialog.SetLargeFont();
            dialog.Settitle(StringDecoder.dax(""));
            dialog.SetopenOrDelete();
            GameObject panel = GameObject.Find(StringDecoder.dax(""));
            // The panel stays hidden until one of the dialog's listeners runs, and each listener
            // restores it before closing.
            panel.SetActive(false);
            dialog.addBtnListener(() =>    //设置弹窗按钮点击
            {
                panel.SetActive(true);
                dialog.Close();
            });
            dialog.addConfirmListener(() =>
            {
                panel.SetActive(true);
                string path = Application.persistentDataPath + StringDecoder.dat("") + LocalFileName;
                // The entry is destroyed only when the file actually existed; otherwise it stays
                // in the menu.
                if (File.Exists(path))
                {
                    File.Delete(path);
                    UnityEngine.Object.Destroy(Root);
                }
                dialog.Close();
            });
        }

        public override void OnItemClicked()     //重写onbutton
        {
            Preferences.lastMessage = LocalFileName;
            // For example, ItemName "a" gives "Saves/a".
            GameManagerHelper.ScriptName ="Saves/"+ ItemName;       //设置剧本加载地址
            // A null ItemName is stored as an empty string.
            DetailRow.CurrentItem = ItemName ?? "";
            if (NodeIndex != -1)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Setting the resolver to null stops Load from fetching external DTDs or entities.
                xmlDoc.XmlResolver = null;
                // The resource must exist under this prefix plus ItemName, because textAsset.text
                // is read without a null check.
                TextAsset textAsset = (TextAsset)Resources.Load(StringDecoder.daw("NW1scy9EYXRhLw==") + ItemName, typeof(TextAsset));
                xmlDoc.Load(new StringReader(textAsset.text));
                XmlNode listNode = xmlDoc.SelectSingleNode(StringDecoder.daw("Lm9udGVudHM="));
                // NodeIndex counts every child node, including comment or text nodes, not only
                // elements.
                GameManagerHelper.node = listNode.ChildNodes[NodeIndex];
            }
            SceneManager.LoadScene(SceneName);     //加载场景
        }
        public string LocalFileName    //定义存储地址
        {
            get
            {
                return StringDecoder.dau("1A==") + ItemName + StringDecoder.dau("1Q==") + FileTime + StringDecoder.dau("");
            }

        }
        public string ItemName; //剧本文件名称
        public string FileTime;
        public string SceneName;   //加载场景名
        public Button OpenButton;
    }
}
