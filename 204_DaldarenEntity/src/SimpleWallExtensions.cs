using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a wall's parts (the truss header) read of any wall: its reference edge, and the
    /// x-extent of its framing as fabricated (without the end gaps a wood wall keeps at its ends).
    /// Written from the truss header's callers.
    /// </summary>
    public static class SimpleWallExtensions
    {
        /// <summary>
        /// The wall's reference segment at its bottom: the structural's own edge where the wall
        /// gives one, else its reference segment laid at its bottom height.
        /// </summary>
        public static LineSeg3D ReferenceEdge(this IWall wall)
        {
            if (wall is IStructural structural && structural.ReferenceEdge != null)
            {
                return structural.ReferenceEdge;
            }
            LineSeg reference = wall.RefSegment;
            if (reference == null)
            {
                return null;
            }
            float bottom = System.Math.Min(wall.BottomHeightLocal(0f), wall.BottomHeightLocal(reference.Length()));
            return new LineSeg3D(new Point3D(reference.StartPoint.X, reference.StartPoint.Y, bottom),
                new Point3D(reference.EndPoint.X, reference.EndPoint.Y, bottom));
        }

        /// <summary>The left end of the wall's framing in its elevation (no start gap).</summary>
        public static float FabricatedStartMostX(this IWall wall)
        {
            WoodWall woodWall = wall as WoodWall;
            return woodWall != null ? woodWall.FabricatedStartMostX : wall.StartMostX;
        }

        /// <summary>The right end of the wall's framing in its elevation (no end gap).</summary>
        public static float FabricatedEndMostX(this IWall wall)
        {
            WoodWall woodWall = wall as WoodWall;
            return woodWall != null ? woodWall.FabricatedEndMostX : wall.EndMostX;
        }
    }
}
