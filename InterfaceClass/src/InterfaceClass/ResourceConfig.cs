namespace InterfaceClass
{
    public enum ResourceConfig
    //image kinds read by SurveyHelpers.LoadSprite
    {
        GameImage1,
        GameImage2,
        GameImage3,
        HelpImage
    }
}
