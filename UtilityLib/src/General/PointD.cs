namespace UtilityLib.General
{
    /// <summary>
    /// Geographic point: X is the latitude and Y the longitude, in degrees.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double aX, double aY)
        {
            X = aX;
            Y = aY;
        }
    }
}
