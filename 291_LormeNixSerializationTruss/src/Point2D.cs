/*
 * Mutable single-precision point in two coordinates; the parameterless constructor yields (0, 0)
 * because float properties default to zero.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Point2D
    {
        public Point2D()
        {
        }

        public Point2D(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
