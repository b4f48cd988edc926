namespace InterfaceClass
{
    public interface AutoSaveItem
    //a screen that writes its autosave when the app goes to the background
    {
        void SaveRecordFile();
    }
}
