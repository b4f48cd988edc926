// Stand-in for UnityEngine.UI.InputField: an editable text. Setting text keeps only the characters its content
// type allows and fires onValueChanged when the text changes; onEndEdit fires when editing ends (the host).
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// Unity's ContentType also has Alphanumeric, Name, EmailAddress, Password, Pin and Custom;
        /// this stub has only these three.
        /// </summary>
        public enum ContentType
        {
            Standard,
            IntegerNumber,
            DecimalNumber
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string value = "";

        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        public ContentType contentType { get; set; }

        public TouchScreenKeyboardType keyboardType { get; set; }

        public bool shouldHideMobileInput { get; set; }

        public string text
        {
            get { return value; }
            set
            {
                string allowed = Allowed(value ?? "");
                if (allowed != this.value)
                {
                    this.value = allowed;
                    onValueChanged.Invoke(allowed);
                }
            }
        }

        private string Allowed(string input)
        {
            if (contentType == ContentType.Standard)
            {
                return input;
            }
            StringBuilder kept = new StringBuilder();
            foreach (char c in input)
            {
                bool sign = c == '-' && kept.Length == 0;
                bool point = c == '.' && contentType == ContentType.DecimalNumber && kept.ToString().IndexOf('.') < 0;
                if (char.IsDigit(c) || sign || point)
                {
                    kept.Append(c);
                }
            }
            return kept.ToString();
        }
    }
}
