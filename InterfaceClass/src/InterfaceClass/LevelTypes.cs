namespace InterfaceClass
{
    public static class LevelTypes
    //kinds of a level point (SightRow.PointKind): slots and labels follow SightRow's cases 1 to 5
    {
        public const int OneSight = 1;           //height and back sights
        public const int TwoSight = 2;           //back and fore sights
        public const int DifferenceHeight = 3;   //fore sights
        public const int PointConnect = 4;       //fore sights, named point
        public const int OneSiteElevation = 5;   //height and fore sights
    }
}
