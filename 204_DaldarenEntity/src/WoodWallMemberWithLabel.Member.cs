using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The labelled wall member's framing member: its solid as a 3D member (part 080), as the floor
    /// truss and the roof beam give theirs. The label's default place is worked out only for a member
    /// that has one.
    /// </summary>
    partial class WoodWallMemberWithLabel
    {
        /// <summary>
        /// The member as a single-ply 3D member in the wall's own frame (x along the wall, y across
        /// it from its primary face, z up the elevation): a box along the member's centre segment in
        /// the elevation, as wide as the member in the elevation and as deep as it is fabricated
        /// across the wall, centred on both. Made anew from the member's outline on each call; null
        /// while the member has no settings or no centre segment of some length.
        /// </summary>
        public IMember Member
        {
            get
            {
                LineSeg center = CenterSegment;
                if (Properties == null || Poly == null || center == null || center.Length() <= Units.ToleranceDistance)
                {
                    return null;
                }
                PolygonN plan = LocalPlanPolygon;
                float across = (plan[0].Y + plan[2].Y) / 2f;
                FPoint startPoint = center.StartPoint;
                FPoint endPoint = center.EndPoint;
                Point3D start = new Point3D(startPoint.X, across, startPoint.Y);
                Point3D end = new Point3D(endPoint.X, across, endPoint.Y);

                // The member's height is taken in the elevation plane, square to its centre line.
                float length = center.Length();
                float dirX = (endPoint.X - startPoint.X) / length;
                float dirZ = (endPoint.Y - startPoint.Y) / length;
                Point3D up = new Point3D(start.X - dirZ, start.Y, start.Z + dirX);
                return MemberFactory.NewInstance(start, end, FabricationDepth, Width,
                    start, end, up, InPlaneRefAxis.Center, OoPlaneRefAxis.Center, 1);
            }
        }
    }
}
