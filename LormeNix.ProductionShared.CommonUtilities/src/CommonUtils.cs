// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL, CDT and WUP writers (parts 174, 176,
// 177) with only the members they use.
using LormeNix.ProductionShared.CommonUtilities.Extensions;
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

        /// <summary>
        /// The member's reference line: through the centre of its outline, along its direction at
        /// the angle (radians from x), across its full length, from its smaller to its larger x.
        /// </summary>
        public static LineSeg GetRefSegment(this PolygonN memberPolygon, double angle)
        {
            var forward = new Transform();
            forward.Rotate(memberPolygon.Centre(), (float)-angle);
            PolygonN aligned = forward.TransformPolygon(memberPolygon);
            float centreY = aligned.Centre().Y;
            var backward = new Transform();
            backward.Rotate(memberPolygon.Centre(), (float)angle);
            LineSeg refSegment = backward.TransformLineSeg(new LineSeg(new FPoint(aligned.Left(), centreY), new FPoint(aligned.Right(), centreY)));
            refSegment.SetDirection(LineSeg.Direction.RightToLeft);
            return refSegment;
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

        public static PolygonN GetOpeningHolePolygon(this IOutputOpeningHole openingHole)
        {
            return openingHole.CoordinateList.ToPolygon();
        }

        /// <summary>Whether the polygons overlap or touch.</summary>
        public static bool CheckPolygonTouch(PolygonN polygon1, PolygonN polygon2)
        {
            return polygon1.Intersect(polygon2);
        }
    }
}
