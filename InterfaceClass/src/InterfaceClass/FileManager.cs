/*
 * Fills a pop-up list with rows by instantiating one prefab copy per XML entry or saved file under
 * the chosen panel's Mask, passing each copy and its XML node to a row class, and then showing the
 * panel. Built-in lists come from XML text assets in Resources, and file lists parse every file in
 * a folder under Application.persistentDataPath as an XML document.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace InterfaceClass
{
    public static class FileManager
    //fills the contact, help and file lists of the scene's panels (the callers empty them first)
    {
        public enum PanelKind
        {
            ContactItem,
            HelpInstructionsItem,
            OpenFilesItem,
            OpenFilesItemAutoSave
        }

        public static void OpenPanel(PanelKind kind)
        {
            Transform canvas = GameObject.Find("_Canvas").transform;
            Transform list;
            switch (kind)
            {
                case PanelKind.ContactItem:    //contact ways: open, copy or show
                    list = canvas.Find("_HelpPop/Mask");
                    foreach (XmlNode node in LoadList("_Data/Contacts"))
                    {
                        new ActionMenuItem(CreateItem(list, "_Prefab/ContactItem"), node);
                    }
                    break;
                case PanelKind.HelpInstructionsItem:    //help pages and videos
                    list = canvas.Find("_HelpPop/Mask");
                    foreach (XmlNode node in LoadList("_Data/HelpInstructions"))
                    {
                        new LinkMenuItem(CreateItem(list, "_Prefab/HelpItem"), node);
                    }
                    break;
                case PanelKind.OpenFilesItem:    //saved files, newest first
                    list = canvas.Find("_OpenFilePop/Mask");
                    // Both folders go into one list, and every file from the first folder comes
                    // before any file from Saves; the newest-first order holds only within each
                    // folder.
                    foreach (string path in SavedFiles(Application.persistentDataPath + "/_sys_Data/Data/"))
                    {
                        new DownloadMenuItem(CreateItem(list, "_Prefab/FileItem"), LoadRoot(path));
                    }
                    foreach (string path in SavedFiles(Application.persistentDataPath + "/Saves/"))
                    {
                        new NodeSceneMenuItem(CreateItem(list, "_Prefab/FileItem"), LoadRoot(path));
                    }
                    break;
                default:    //this screen's data backups (MenuItem.SaveBackup), newest first
                    list = canvas.Find("_OpenFilePop/Mask");
                    Sprite icon = Resources.Load<Sprite>("_Image/AutoSave");
                    // The folder depends on GameManagerHelper.TypeNumber, so each screen type
                    // lists its own backups, and the auto-save icon marks these rows.
                    foreach (string path in SavedFiles(Application.persistentDataPath + StringDecoder.dga("/") + GameManagerHelper.TypeNumber))
                    {
                        new DownloadMenuItem(CreateItem(list, "_Prefab/FileItem"), LoadRoot(path), icon);
                    }
                    break;
            }
            // The Mask's parent is the pop-up itself, so activating it shows the panel after every
            // row is in place.
            list.parent.gameObject.SetActive(true);
        }

        static XmlNodeList LoadList(string path)
        {
            TextAsset bindData = (TextAsset)Resources.Load(path, typeof(TextAsset));
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(bindData.text));
            return xmlDoc.DocumentElement.ChildNodes;
        }

        static string[] SavedFiles(string directory)
        {
            if (!Directory.Exists(directory))
            {
                // A missing folder lists nothing instead of throwing, so a first run with no saves
                // shows an empty panel.
                return new string[0];
            }
            // Files are sorted by last write time, descending, so a file saved a moment ago comes
            // first.
            return Directory.GetFiles(directory).OrderByDescending(f => File.GetLastWriteTime(f)).ToArray();
        }

        static XmlNode LoadRoot(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Each file is parsed whole just to pass its root element to a row; a file that is not
            // well-formed XML makes Load throw, and the panel is not opened.
            xmlDoc.Load(path);
            return xmlDoc.DocumentElement;
        }

        static GameObject CreateItem(Transform parent, string prefab)
        {
            GameObject newObj = Object.Instantiate((GameObject)Resources.Load(prefab));
            newObj.transform.SetParent(parent, false);
            return newObj;
        }
    }
}
