/*
 * Presents a saved script file as a menu entry built from XML attributes. The root button sets
 * shared static state and then loads a scene, while the inner open button asks whether to delete
 * the file. Of the two constructors, the one that receives a sprite formats the time to seconds,
 * and the other loads its icon by path and formats to minutes. LocalFileName is built from
 * ItemName and FileTime, so both must be set before the click or delete paths read it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using DG.Tweening;
using InterfaceClass;

namespace InterfaceClass
{
    public class DownloadMenuItem:MenuItemView
    {
        /// <summary>
        /// Uses the caller's sprite instead of loading one, and passes the time through
        /// FormatSecondTime rather than FormatMinuteTime.
        /// </summary>
        public DownloadMenuItem(GameObject obj, XmlNode node,Sprite sprite) : base(obj)
        {
            ItemName = node.Attributes[StringDecoder.daq("3XlwZQ==")].Value;
            FileTime = node.Attributes[StringDecoder.daq("zWF0ZQ==")].Value;
            string Date = SurveyHelpers.FormatSecondTime(FileTime);
            this.Title.text = StringDecoder.daq("");
            this.Content.text = StringDecoder.daq("brG75Yir77ya") + node.Attributes[StringDecoder.daq("3XlwZVN0cg==")].Value + StringDecoder.daq("") + Date;
            this.Icon.sprite = sprite;
            OpenButton = obj.transform.Find(StringDecoder.daq("")).GetComponent<Button>();
            // This listener sits on the inner button, separate from the root button that the base
            // constructor wires to OnItemClicked.
            OpenButton.onClick.AddListener(PromptDelete);
            // A missing scene attribute falls back to a default name, and a present attribute
            // equal to one specific value is also replaced.
            if(node.Attributes[StringDecoder.daq("")]==null)
            {
                this.SceneName = StringDecoder.daq("");
            }
            else
            {
                this.SceneName = node.Attributes[StringDecoder.daq("")].Value;
                if (node.Attributes[StringDecoder.daq("")].Value == StringDecoder.daq(""))
                {
                    SceneName = StringDecoder.daq("");
                }
            }
        }

        public DownloadMenuItem(GameObject obj, XmlNode node) : base(obj)
        {
            ItemName = node.Attributes[StringDecoder.dap("")].Value;
            FileTime = node.Attributes[StringDecoder.dap("lmF0ZQ==")].Value;
            string Date = SurveyHelpers.FormatMinuteTime(FileTime);
            this.Title.text = node.Attributes[StringDecoder.dap("")].Value;
            this.Content.text = StringDecoder.dap("NbG75Yir77ya") + node.Attributes[StringDecoder.dap("")].Value + StringDecoder.dap("2OaUtuiXj+aXpeacn++8mg==") + Date;
            this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dap("") + node.Attributes[StringDecoder.dap("gXByaXRlU3Ry")].Value);
            OpenButton = obj.transform.Find(StringDecoder.dap("")).GetComponent<Button>();
            OpenButton.onClick.AddListener(PromptDelete);
            if (node.Attributes[StringDecoder.dap("")] == null)
            {
                this.SceneName = StringDecoder.dap("");
            }
            else
            {
                this.SceneName = node.Attributes[StringDecoder.dap("")].Value;
                if (node.Attributes[StringDecoder.dap("")].Value == StringDecoder.dap(""))
                {
                    SceneName = StringDecoder.dap("");
                }
            }
        }

        public override void OnItemClicked()        //重写onbutton方法
        {
            // Both values are static and are set before LoadScene, so the next scene can read them
            // once it loads.
            Preferences.lastMessage = LocalFileName;
            // Every occurrence of the encoded substring is removed from ItemName before the prefix
            // is added.
            GameManagerHelper.ScriptName = StringDecoder.dar("") + ItemName.Replace(StringDecoder.dar("uw=="), "");    //加载的剧本名字
            SceneManager.LoadScene(SceneName);
        }

        public  void PromptDelete()        
        {
            ConfirmDialog dialog = new ConfirmDialog(true);     //设置弹窗类
            dialog.SetLargeFont();        
            dialog.Settitle(StringDecoder.das(""));       //设置弹窗内容
            dialog.SetopenOrDelete();        
            // The panel is hidden while the dialog is open, and both listeners reactivate it
            // before closing, so either choice restores it.
            GameObject panel = GameObject.Find(StringDecoder.das(""));
            panel.SetActive(false);
            dialog.addBtnListener(() =>        //设置弹窗上的按钮点击事件以及点击之后的内容
            {
                panel.SetActive(true);
                dialog.Close();
            });
            dialog.addConfirmListener(() =>
            {
                panel.SetActive(true);
                string path = Application.persistentDataPath + StringDecoder.dan("") + LocalFileName;
                // The item is destroyed only if the file existed; if the file is already gone, the
                // dialog simply closes and the entry stays.
                if (File.Exists(path))
                {
                    File.Delete(path);
                    UnityEngine.Object.Destroy(Root);
                }
                dialog.Close();
            });
        }
        /// <summary>
        /// Rebuilt on each read as prefix + ItemName + separator + FileTime + suffix, so the delete
        /// path and lastMessage always use the same name.
        /// </summary>
        public string LocalFileName    //定义剧本独立链接，自动加上所需部分
        {
            get
            {
                return StringDecoder.dao("+Q==") + ItemName + StringDecoder.dao("+A==") + FileTime + StringDecoder.dao("");
            }
            
        }
        public string ItemName;         //剧本信息
        public string FileTime;
        public string SceneName;       //跳转场景名称
        public Button OpenButton;
    }
}
