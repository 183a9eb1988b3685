namespace Daldaren.Geometry
{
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
