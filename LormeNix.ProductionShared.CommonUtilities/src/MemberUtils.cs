// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>
    /// A member's geometry. Its first side view (face 0) is its elevation, x along the assembly and
    /// y up; its second (face 1) gives its depth, read as z.
    /// </summary>
    public static partial class MemberUtils
    {
        /// <summary>
        /// The member's elevation outline, clockwise: its face 0 side view, or with notches its
        /// own outline points where it has them.
        /// </summary>
        public static PolygonN GetMemberPolygon(this IOutputMemberRecord member, bool includeNotches = false)
        {
            IEnumerable<Point2> points = includeNotches && member.Points != null && member.Points.Any() ? member.Points : Face(member, 0);
            PolygonN polygon = points.ToPolygon();
            polygon.MakeClockwiseOrAntiClockwise(true);
            return polygon;
        }

        public static double GetMemberMinX(this IOutputMemberRecord member) => Face(member, 0).Min(p => p.X);

        public static double GetMemberMaxX(this IOutputMemberRecord member) => Face(member, 0).Max(p => p.X);

        public static double GetMemberMinY(this IOutputMemberRecord member) => Face(member, 0).Min(p => p.Y);

        public static double GetMemberMaxY(this IOutputMemberRecord member) => Face(member, 0).Max(p => p.Y);

        public static double GetMemberMinZ(this IOutputMemberRecord member) => Face(member, 1).Min(p => p.Y);

        public static double GetMemberMaxZ(this IOutputMemberRecord member) => Face(member, 1).Max(p => p.Y);

        /// <summary>The least x of the members, leaving out those of the excluded types.</summary>
        public static double GetMembersMinX(this IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes = null) => Kept(members, excludedTypes).Min(m => m.GetMemberMinX());

        public static double GetMembersMaxX(this IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes = null) => Kept(members, excludedTypes).Max(m => m.GetMemberMaxX());

        public static double GetMembersMinY(this IEnumerable<IOutputMemberRecord> members) => members.Min(m => m.GetMemberMinY());

        public static double GetMembersMinZ(this IEnumerable<IOutputMemberRecord> members) => members.Min(m => m.GetMemberMinZ());

        public static double GetMembersMaxZ(this IEnumerable<IOutputMemberRecord> members) => members.Max(m => m.GetMemberMaxZ());

        /// <summary>The nailing lines that run on one of the members: both their ends on or inside its outline.</summary>
        public static IEnumerable<IOutputNailingLineRecord> FilterNailingLines(this IEnumerable<IOutputNailingLineRecord> nailingLines, IEnumerable<IOutputMemberRecord> members)
        {
            List<PolygonN> outlines = members.Select(m => m.GetMemberPolygon()).ToList();
            return nailingLines.Where(line => line.NailLine != null && outlines.Any(outline =>
                outline.IsPointInside(new FPoint((float)line.NailLine.StartPoint.X, (float)line.NailLine.StartPoint.Y), true)
                && outline.IsPointInside(new FPoint((float)line.NailLine.EndPoint.X, (float)line.NailLine.EndPoint.Y), true)));
        }

        private static IEnumerable<Point2> Face(IOutputMemberRecord member, int face)
        {
            ISideView view = (member.SideViews ?? Enumerable.Empty<ISideView>()).FirstOrDefault(v => v.Face == face);
            return view?.PointList ?? Enumerable.Empty<Point2>();
        }

        private static IEnumerable<IOutputMemberRecord> Kept(IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes)
        {
            return excludedTypes == null ? members : members.Where(m => !excludedTypes.Contains(m.MemberType));
        }
    }
}
