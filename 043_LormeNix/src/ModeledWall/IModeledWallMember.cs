using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Collections.Generic;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Represents the individual interface for a wall member.
    /// </summary>
    public interface IModeledWallMember:IMemberPiece
    {
        /// <summary>
        /// A single wall member with the geometry and cut data that design needs.
        /// </summary>
        IConsiderList ConsiderList { get; }
        float OffsetFromFront { get; }
        bool IsThinned { get; }
        /// <summary>
        /// Boolean attribute for checking if the wall member Is on flat or on edge
        /// </summary>
        bool IsOnFlat { get; }
        /// <summary>
        /// Polygon and FullPolygon are separate members; thinning cuts are listed apart in
        /// ThinningCutList.
        /// </summary>
        Polygon2D Polygon { get; }
        IEnumerable<IThinningCut> ThinningCutList { get; }
        string DesignTag { get; }
        string SubComponentLabel { get; }
        float Slope { get; }
        float Thickness { get; }
        float Depth { get; }
        Ring ElevationRing { get; }
        Polygon2D FullPolygon { get; }
        IEnumerable<Point3D> Vertices { get; }
        /// <summary>
        /// Start and end cuts are each a set of planes, so an end can have several cut faces.
        /// </summary>
        IEnumerable<Plane> StartCutPlanes { get; }
        IEnumerable<Plane> EndCutPlanes { get; }
        /// <summary>
        /// list of panel obstruction holes
        /// </summary>
        IEnumerable<IModeledWallObstructionHoles> PanelObstructionHoles { get; }

    }
}
