/*
 * Turns an XML node into a clickable menu entry by filling its title, multi-line content, icon and
 * target from the node's attributes. On click it records an analytics event, then compares the
 * target with two encoded values. One value shows a hidden child of a named scene object, the
 * other copies text to the clipboard and shows a toast, and any other target is opened as a URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using InterfaceClass;

namespace InterfaceClass
{
    public class ActionMenuItem : MenuItemView
    {
        public string Target;//存储了url

        /// <summary>
        /// Each special case returns early, so Application.OpenURL only sees a target that matches
        /// neither value.
        /// </summary>
        public override void OnItemClicked()//重写这个方法
        {
            Umeng.Analytics.TrackEvent(StringDecoder.dak(""));
            if (Target == StringDecoder.dak("ww=="))
            {
                GameObject.Find(StringDecoder.dak("sWFudmFz")).transform.Find(StringDecoder.dak("")).gameObject.SetActive(true);
                return;
            }
            if (Target == StringDecoder.dak("wA=="))
            {
                GUIUtility.systemCopyBuffer = StringDecoder.dak("");
                new ToastMessage(StringDecoder.dak(""), false);
                return;
            }
            Application.OpenURL(Target);
        }
        public ActionMenuItem(GameObject obj, XmlNode node) : base(obj)//构造函数
        {
            this.Title.text = node.Attributes["Title"].Value;
            string[] Finalcontent = node.Attributes["Content"].Value.Split('/');//因为xml不支持文字上的换行，所以每次换行加一个/
            for (int i = 0; i < Finalcontent.Length; i++)
            {
                // The separator goes only between pieces: "a/b" splits into two pieces and gets
                // one separator, with none at the end.
                if (i != 0)
                {
                    this.Content.text += StringDecoder.daj("cw==");
                }
                this.Content.text += Finalcontent[i];
            }
            this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.daj("") + node.Attributes["ImgURL"].Value);//加载图片
            Target = node.Attributes[StringDecoder.daj("LHJs")].Value;//获得url
        }
    }
}
