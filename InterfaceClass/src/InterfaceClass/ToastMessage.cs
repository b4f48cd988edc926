/*
 * Shows a short-lived message. The constructor instantiates a prefab under a named object, finds
 * its label, and shows the text in white for info or red for error. Both paths wait, then fade the
 * background image and the label to zero over the same duration. When the background fade
 * completes it destroys the root, so each toast removes itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class ToastMessage
    //提示小动画类
    {
        public GameObject Root;   //动画结点
        public DOTweenAnimation Animation;    //异色特效的
        public Text Label;        //提示信息显示


        private static GameObject CreateRoot(Transform root)
        {
            GameObject item = UnityEngine.Object.Instantiate((GameObject)Resources.Load(StringDecoder.daz("")));
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            item.transform.SetParent(root, false);//也可以不设置父对象
            return item;
        }

        void DestroyRoot()   //销毁结点
        {
            UnityEngine.Object.Destroy(Root);
        }

        public ToastMessage(string str, bool isError = false)    //默认是初始化为false的
        {
            Transform root = GameObject.Find(StringDecoder.day("i2FudmFz")).transform;      //找到画布
            Root = CreateRoot(root);      //实例化弹框


            Transform t = Root.transform;     //通过结点取得提示信息框的子物体text，然后通过组件类获取显示内容
            Label = t.Find(StringDecoder.day("")).GetComponent<Text>();
            Animation = t.GetComponent<DOTweenAnimation>();       //特效用的
            if (isError)
            {
                ShowError(str);
            }
            else
            {
                ShowInfo(str);
            }

        }


        public void ShowInfo(string str)   //正常的提示框
        {


            Label.color = UnityEngine.Color.white;

            Root.SetActive(true);
            Label.text = str;
            // A 10-character message waits 0.8 s and fades for 0.8 s, so it is gone at 1.6 s;
            // above 15 characters, 1.5 + 1.5 gives 3 s.
            float duration = 0.8f;
            if (str.Length > 15)
            {
                duration = 1.5f;
            }
            Root.GetComponent<Image>().DOFade(0, duration).SetDelay(duration).SetEase(Ease.InQuart).OnComplete(DestroyRoot);
            // The label tween has no completion callback of its own; it ends together with the
            // image tween, which destroys the whole root.
            Label.DOFade(0, duration).SetDelay(duration).SetEase(Ease.InQuart);
        }

        public void ShowError(string str)   //红色的提示框
        {
            Label.color = UnityEngine.Color.red;

            Root.SetActive(true);
            Label.text = str;
            float duration = 0.8f;
            if (str.Length > 15)
            {
                duration = 1.5f;
            }
            Root.GetComponent<Image>().DOFade(0, duration).SetDelay(duration).SetEase(Ease.InQuart).OnComplete(DestroyRoot);
            Label.DOFade(0, duration).SetDelay(duration).SetEase(Ease.InQuart);
        }
    }
}
