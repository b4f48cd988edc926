namespace InterfaceClass
{
    //Interfaces of the calculation screens (GameManager61-65, 73, 74). Only members that some caller calls.

    public interface ActionMarker
    {
    }

    public interface ILevelDataProvider
    {
    }

    public interface ILevelOptionHost
    {
    }

    public interface ILevelResultHost
    {
    }

    public interface IDecimalSettings
    {
    }

    public interface ILabelHost
    {
    }

    public interface IAutoSaveHandler
    //the screen of the station pages (MenuItem.Progress)
    {
        void setHierarchy();      //a page was rebuilt: order its reading rows

        void ScheduleRefresh();   //a station name or type changed: refresh the stations shortly
    }

    public interface ILevelSettingsHost
    {
        void RemoveSelectedStation();
    }
}
