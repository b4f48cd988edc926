using UnityEngine;

namespace InterfaceClass
{
    public class KeyboardInputField : MonoBehaviour
    //a value field typed on the built-in keypad (KeyboardManager); its text is shown by the Text beside it
    {
        public enum b
        {
            Standard,
            PositiveIntegerNumber,
            IntegerNumber,
            PositiveDecimalNumber,
            DecimalNumber
        }

        public static bool isEnabled { get; set; }   //built-in keypad on (Preferences.isBuiltInKeyboardEnabled)

        public static int Decimal
        {
            get { return Algorithm.AngleMath.Decimal; }   //the app's decimals setting (Preferences.Decimal)
        }

        public b y;   //what the field takes

        public bool bw   //takes integers
        {
            get { return y == b.Standard || y == b.PositiveIntegerNumber || y == b.IntegerNumber; }
        }

        public bool bx   //takes decimals
        {
            get { return y == b.Standard || y == b.PositiveDecimalNumber || y == b.DecimalNumber; }
        }

        public bool bv   //takes no negative number
        {
            get { return y == b.PositiveIntegerNumber || y == b.PositiveDecimalNumber; }
        }

        public string Text
        {
            get { return GetComponent<UnityEngine.UI.Text>().text; }
            set { GetComponent<UnityEngine.UI.Text>().text = value; }
        }

        public void vz()   //the row takes text: its own input field is typed, not the keypad
        {
            gameObject.SetActive(false);
        }
    }
}
