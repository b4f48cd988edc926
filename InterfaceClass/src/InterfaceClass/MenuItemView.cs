/*
 * Base class for menu entries: it wraps a GameObject and routes that object's Button click to the
 * virtual OnItemClicked, so a subclass only overrides that method. It also exposes child widgets
 * that are looked up by name on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using InterfaceClass;

namespace InterfaceClass
{
    public class MenuItemView
    {
        public MenuItemView(GameObject obj)
        {
            // Root must carry a Button component. Because the call is virtual, a subclass override
            // runs on click even though it is registered from this base constructor.
            Root = obj;
            //设置点击事件
            Root.GetComponent<Button>().onClick.AddListener(OnItemClicked);
            
        }

        public virtual void OnItemClicked()
        {

        }

        public GameObject Root;
        /// <summary>
        /// There is no caching, so each read of Icon, Title or Content searches the children again;
        /// "Content.text +=" in a loop searches twice per step.
        /// </summary>
        public Image Icon
        {
            get
            {
                return Root.transform.Find(StringDecoder.dad("")).GetComponent<Image>();
            }
        }
        public Text Title
        {
            get
            {
                return Root.transform.Find(StringDecoder.dae("tWl0bGVMYg==")).GetComponent<Text>();
            }
        }
        public Button ActionButton
        {
            get
            {
                return Root.GetComponent<Button>();
            }
        }
        public Text Content
        {
            get
            {
                return Root.transform.Find(StringDecoder.daf("BG9udGVudExi")).GetComponent<Text>();
            }
        }
    }
}
