// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL and CDT writers (parts 174, 176) with
// only the members they use.
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Polygons and lines of the records, as the writers draw them.</summary>
    public static partial class CommonUtils
    {
        /// <summary>The member's elevation or plan outline (see <see cref="MemberUtils.GetMemberPolygon"/>).</summary>
        public static PolygonN GetMemberPolygon(IOutputMemberRecord member, bool elevationView = true)
        {
            return MemberUtils.GetMemberPolygon(member, elevationView);
        }

        /// <summary>A copy of the polygon turned about the origin by the angle in radians, anticlockwise.</summary>
        public static PolygonN GetRotatedPolygon(PolygonN polygon, double angle)
        {
            var transform = new Transform();
            transform.Rotate((float)angle);
            return transform.TransformPolygon(polygon);
        }

        /// <summary>A clockwise copy of the polygon.</summary>
        public static PolygonN MakeClockwise(PolygonN polygon)
        {
            var clockwise = new PolygonN(polygon);
            clockwise.MakeClockwiseOrAntiClockwise(true);
            return clockwise;
        }

        /// <summary>A counter-clockwise copy of the polygon.</summary>
        public static PolygonN MakeCounterClockwise(PolygonN polygon)
        {
            return new PolygonN(polygon).MakeCounterClockwise();
        }

        /// <summary>The polygon's side that starts at the point with the given index.</summary>
        public static LineSeg GetRefSegment(PolygonN polygon, int index)
        {
            return polygon.Side(index);
        }

        /// <summary>
        /// Whether the member lies flat: so recorded, or its elevation, turned back by its angle in
        /// the assembly, is as high as the member is wide.
        /// </summary>
        public static bool IsFlat(IOutputMemberRecord member)
        {
            var elevation = GetRotatedPolygon(GetMemberPolygon(member, true), -member.AssemblyPositionAngle);
            return member.IsFlat || ((double)(elevation.Top() - elevation.Bottom())).IsEqual(member.Width, Tolerance.Distance);
        }

        /// <summary>The nailing line in plan.</summary>
        public static LineSeg GetNailingLine(this IOutputNailingLineRecord nailingLine)
        {
            return new LineSeg(new FPoint((float)nailingLine.NailLine.StartPoint.X, (float)nailingLine.NailLine.StartPoint.Y),
                new FPoint((float)nailingLine.NailLine.EndPoint.X, (float)nailingLine.NailLine.EndPoint.Y));
        }

        /// <summary>Whether the polygons overlap or touch.</summary>
        public static bool CheckPolygonTouch(PolygonN polygon1, PolygonN polygon2)
        {
            return polygon1.Intersect(polygon2);
        }
    }
}
