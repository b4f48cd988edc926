namespace InterfaceClass
{
    public enum ScreenState
    //what a calculation screen shows
    {
        InputData,
        SmallResultOutput,
        BigResultOutput
    }
}
