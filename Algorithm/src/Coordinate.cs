namespace Algorithm
{
    /// <summary>
    /// A plane point (x, y).
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        /// Set when x is the north (vertical) axis; kept for the app's settings, nothing here reads it.
        /// </summary>
        public static bool isXVerticalAxis;

        public double x;
        public double y;

        public Coordinate(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Sum a + b.
        /// </summary>
        public static Coordinate Add(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x + b.x, a.y + b.y);
        }

        /// <summary>
        /// Difference a - b.
        /// </summary>
        public static Coordinate Subtract(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x - b.x, a.y - b.y);
        }

        public static Coordinate Divide(Coordinate a, double divisor)
        {
            return new Coordinate(a.x / divisor, a.y / divisor);
        }
    }
}
