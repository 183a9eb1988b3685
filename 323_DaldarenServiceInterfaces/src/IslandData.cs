using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// One island of a connection that a structural breaks into pieces (no part declares it;
    /// written from parts 087, 195 and 204): the outline of the piece.
    /// </summary>
    public class IslandData
    {
        private readonly Point3D[] _polygon;

        public IslandData(Point3D[] polygon)
        {
            _polygon = polygon;
        }
    }
}
