/*
 * Shows a menu entry whose title, content and icon come from XML attributes; clicking it logs an
 * analytics event and opens the stored link.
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
    public class LinkMenuItem : MenuItemView
    {
        public LinkMenuItem(GameObject obj, XmlNode node) : base(obj)
        {
            this.Title.text = node.Attributes["Title"].Value;
            // "a/b/c" gives three pieces, which are joined with two separators and no trailing
            // one.
            string[] Finalcontent = node.Attributes["Content"].Value.Split('/');
            for (int i = 0; i < Finalcontent.Length; i++)
            {
                if (i != 0)
                {
                    this.Content.text += StringDecoder.dal("Pg==");
                }
                this.Content.text += Finalcontent[i];
            }
            this.Icon.sprite = SurveyHelpers.LoadPlainSprite(StringDecoder.dal("") + node.Attributes["ImgURL"].Value);
            Link = node.Attributes[StringDecoder.dal("YXJs")].Value;
        }
        public override void OnItemClicked()
        {
            Umeng.Analytics.TrackEvent(StringDecoder.dam(""));
            Application.OpenURL(Link);
        }
        public string Link;
    }
}
