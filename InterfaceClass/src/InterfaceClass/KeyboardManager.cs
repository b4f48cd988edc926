using UnityEngine;
using InterfaceClass;

public class KeyboardManager : MonoBehaviour
//the built-in keypad; NumberEntry holds the number being typed and checks it against currentInput
{
    public static KeyboardManager keyboardManager;

    public KeyboardInputField currentInput;   //field being typed

    void Awake()
    {
        keyboardManager = this;
    }

    public void createSelectedTransforms()   //a page was rebuilt: its fields are new and none is being typed
    {
        currentInput = null;
    }
}
