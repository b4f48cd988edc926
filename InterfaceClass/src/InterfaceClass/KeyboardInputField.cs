using UnityEngine;

namespace InterfaceClass
{
    public class KeyboardInputField : MonoBehaviour
    //a value field typed on the built-in keypad (KeyboardManager); its text is shown by the Text beside it
    {
        public enum ContentType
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

        public ContentType y;   //what the field takes

        public bool AcceptsIntegers   //takes integers
        {
            // Standard takes both integers and decimals, and negatives as well.
            get { return y == ContentType.Standard || y == ContentType.PositiveIntegerNumber || y == ContentType.IntegerNumber; }
        }

        public bool AcceptsDecimals   //takes decimals
        {
            get { return y == ContentType.Standard || y == ContentType.PositiveDecimalNumber || y == ContentType.DecimalNumber; }
        }

        public bool IsPositiveOnly   //takes no negative number
        {
            get { return y == ContentType.PositiveIntegerNumber || y == ContentType.PositiveDecimalNumber; }
        }

        public string Text
        {
            // Reads the Text component on this same object at each access.
            get { return GetComponent<UnityEngine.UI.Text>().text; }
            set { GetComponent<UnityEngine.UI.Text>().text = value; }
        }

        public void DisableForText()   //the row takes text: its own input field is typed, not the keypad
        {
            // Deactivating the object hides this keypad field for the row.
            gameObject.SetActive(false);
        }
    }
}
