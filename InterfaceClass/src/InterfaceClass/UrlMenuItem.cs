/*
 * Shows a menu entry that logs an analytics event and opens a URL when clicked. One constructor
 * reads a row of string cells and the other reads an XML node. Both set the title, icon and joined
 * content, enlarge the title font for one state value, and store the URL.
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
    public class UrlMenuItem : MenuItemView
    {
        public override void OnItemClicked()
        {
            Umeng.Analytics.TrackEvent(StringDecoder.dai(""));
            Application.OpenURL(Url);
        }
        public UrlMenuItem(GameObject obj,string[] cells) : base(obj)
        {
            this.Title.text = cells[0];
            if(cells[1]!="")
            {
                this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dah("") + cells[1]);
            }
            else
            {
                this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dah(""));
            }
            string[] Finalcontent = cells[2].Split('|');
            for (int i = 0; i < Finalcontent.Length; i++)
            {
                if (i != 0)
                {
                    this.Content.text += StringDecoder.dah("DA==");
                }
                this.Content.text += Finalcontent[i];
            }

            string state = cells[3];
            if (state == StringDecoder.dah("RA=="))
            {
                // resizeTextMaxSize only has an effect when best fit is enabled on the Text.
                this.Title.resizeTextMaxSize = 50;//标题字体变大
            }
            Url = cells[8];
            int index = -1;
            // A non-integer cell leaves the order unchanged, while "0" moves the entry to the top
            // of its siblings.
            if (int.TryParse(cells[4], out index))
            {
                obj.transform.SetSiblingIndex(index);
            }
        }
        public UrlMenuItem(GameObject obj, XmlNode node) : base(obj)
        {
            this.Title.text = node.Attributes["Title"].Value;
            string[] Finalcontent = node.Attributes["Content"].Value.Split('/');

            for(int i=0;i<Finalcontent.Length;i++)
            {
                if(i!=0)
                {
                    this.Content.text += StringDecoder.dag("");
                }
                this.Content.text += Finalcontent[i];
            }
            this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dag("") + node.Attributes["ImgURL"].Value);
            string state = node.Attributes["state"].Value;
            if(state == StringDecoder.dag(""))
            {
                this.Title.resizeTextMaxSize = 50;//标题字体变大
            }
            // When the Down attribute is present it takes precedence, and URL is read only when
            // Down is missing.
            if(node.Attributes["Down"]==null)
            {
                this.Url = node.Attributes["URL"].Value;
            }
            else
            {
                this.Url = node.Attributes["Down"].Value;
            }
        }
        public string Url;
    }
}
