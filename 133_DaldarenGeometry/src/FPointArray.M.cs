namespace Daldaren.Geometry
{
    public partial class FPointArray
    {
        /// <summary>
        /// The ring with its straight runs' middle points dropped (consecutive collinear points only),
        /// as PolygonN's one-tolerance form does; null when fewer than three points are left.
        /// </summary>
        public FPointArray RemoveCollinearPoints(float tol)
        {
            return RemoveCollinearPoints(tol, true);
        }
    }
}
