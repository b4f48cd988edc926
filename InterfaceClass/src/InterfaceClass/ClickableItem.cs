namespace InterfaceClass
{
    public interface ClickableItem
    //a screen that the back key and the right swipe take back
    {
        void OnBackClicked();
    }
}
