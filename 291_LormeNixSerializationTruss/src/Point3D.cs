/*
 * Mutable single-precision point in three coordinates, starting at (0, 0, 0) when built without
 * arguments and at (x, y, z) otherwise.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Point3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Point3D()
        {
        }

        public Point3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
