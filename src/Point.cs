namespace JalneTec
{
    /// <summary>
    /// One position of a pointer or touch path, with its time and pressure when the data has them.
    /// </summary>
    internal class Point
    {
        internal double x;
        internal double y;
        internal long time;
        internal double pressure;

        internal Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal Point(double x, double y, long time) : this(x, y)
        {
            this.time = time;
        }

        internal Point(double x, double y, long time, double pressure) : this(x, y, time)
        {
            this.pressure = pressure;
        }

        internal double euclidianDistance(Point other)
        {
            return BehavioMath.euclidianDistance(other.x - x, other.y - y);
        }
    }
}
