/*
 * Holds a mutable two-dimensional point as double x and y coordinates, settable after
 * construction.
 */
namespace LanvaNor.Utils
{
    public class Point
    {
        public double x { get; set; }
        public double y { get; set; }

        public Point() { }
        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
