namespace Daldaren.Geometry
{
    public partial class LineSeg3D
    {
        /// <summary>
        /// The segment seen in plan (parts 195 and 204 read a hit test's 3D segment as a plan one).
        /// </summary>
        public static implicit operator LineSeg(LineSeg3D segment)
        {
            return segment?.LineSeg2D();
        }
    }

    public partial class Point3D
    {
        /// <summary>
        /// Whether the point lies on the plan point, within the tolerance on each axis (its height
        /// aside).
        /// </summary>
        public bool Equal(FPoint point, float tolerance)
        {
            return System.Math.Abs(x - point.X) < tolerance && System.Math.Abs(y - point.Y) < tolerance;
        }
    }
}
