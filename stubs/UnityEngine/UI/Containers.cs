// Stand-in for UnityEngine.UI.Dropdown (options and the chosen index; setting a new value fires onValueChanged),
// ScrollRect, Scrollbar and the vertical layout group. Nothing is laid out or drawn here, so scrolling and
// dragging have nothing to move.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int chosen;

        public List<OptionData> options { get; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get { return chosen; }
            set
            {
                // Unity clamps the value to the option indexes; this stub stores any int.
                if (chosen != value)
                {
                    chosen = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition { get; set; }

        public bool horizontal { get; set; } = true;

        public RectTransform content { get; set; }

        public Scrollbar horizontalScrollbar { get; set; }

        /// <summary>
        /// Empty here, while Unity's ScrollRect moves its content on drag.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class Scrollbar : MonoBehaviour
    {
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
