namespace InterfaceClass
{
    /// <summary>
    /// Settings of a calculation mode (LevelStation.Mode 5 and any mode without a calculator of its own),
    /// read by MenuItem for the reading unit: 1 mm, 2 cm, 3 m, as on the levelling calculators.
    /// </summary>
    public static class CalculationConfig
    {
        public static int ReadingUnit = 1;
    }
}
