namespace Daldaren.Geometry
{
    public partial class FPointArray
    {
        /// <summary>
        /// The convex hull of the points.
        /// </summary>
        public FPointArray ConvexHull(float tol, bool useInteger = false)
        {
            return ConvexHull(this, tol, useInteger);
        }
    }
}
