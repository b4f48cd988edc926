/*
 * Fades a label's alpha to zero over 0.8 seconds with DOTween, then either hides the object or
 * empties the text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace InterfaceClass
{
    public class LabelCtrl : MonoBehaviour
    //fades out the Text it sits on
    {
        public void FadeAndHide()
        {
            Text label = GetComponent<Text>();
            Color color = label.color;
            label.DOFade(0, 0.8f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                // Restoring the saved color lets the label show fully opaque again the next time.
                label.color = color;
            });
        }

        public void FadeAndClear()
        {
            Text label = GetComponent<Text>();
            Color color = label.color;
            label.DOFade(0, 0.8f).OnComplete(() =>
            {
                label.text = "";
                label.color = color;
            });
        }
    }
}
