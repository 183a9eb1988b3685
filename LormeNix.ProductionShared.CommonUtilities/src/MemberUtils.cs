// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL, CDT and WUP writers (parts 174, 176,
// 177) with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>
    /// A member's outlines and extents. The elevation is the member's side view 0 (x along the
    /// assembly, y up it); the plan is side view 1, whose y runs through the assembly's depth (z).
    /// </summary>
    public static partial class MemberUtils
    {
        /// <summary>
        /// The member's elevation or plan outline, clockwise; empty where the member has no such view.
        /// With notches, the elevation is the member's own outline points where it has them.
        /// </summary>
        public static PolygonN GetMemberPolygon(this IOutputMemberRecord member, bool elevationView = true, bool includeNotches = false)
        {
            PolygonN polygon;
            if (elevationView && includeNotches && member.Points != null && member.Points.Any())
            {
                polygon = member.Points.ToPolygon();
            }
            else
            {
                var sideView = member.SideViews.FirstOrDefault(view => view.Face == (elevationView ? 0 : 1));
                polygon = new PolygonN(sideView == null ? Enumerable.Empty<FPoint>() : sideView.PointList.Select(point => new FPoint((float)point.X, (float)point.Y)));
            }

            polygon.MakeClockwiseOrAntiClockwise(true);
            return polygon;
        }

        public static double GetMemberMinX(this IOutputMemberRecord member) => member.GetMemberPolygon(true).Left();

        public static double GetMemberMaxX(this IOutputMemberRecord member) => member.GetMemberPolygon(true).Right();

        public static double GetMemberMinY(this IOutputMemberRecord member) => member.GetMemberPolygon(true).Bottom();

        public static double GetMemberMaxY(this IOutputMemberRecord member) => member.GetMemberPolygon(true).Top();

        public static double GetMemberMinZ(this IOutputMemberRecord member) => member.GetMemberPolygon(false).Bottom();

        public static double GetMemberMaxZ(this IOutputMemberRecord member) => member.GetMemberPolygon(false).Top();

        /// <summary>The least x of the members, leaving out those of the excluded types.</summary>
        public static double GetMembersMinX(this IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes = null) => Kept(members, excludedTypes).Min(GetMemberMinX);

        public static double GetMembersMaxX(this IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes = null) => Kept(members, excludedTypes).Max(GetMemberMaxX);

        public static double GetMembersMinY(this IEnumerable<IOutputMemberRecord> members) => members.Min(GetMemberMinY);

        public static double GetMembersMaxY(this IEnumerable<IOutputMemberRecord> members) => members.Max(GetMemberMaxY);

        public static double GetMembersMinZ(this IEnumerable<IOutputMemberRecord> members) => members.Min(GetMemberMinZ);

        public static double GetMembersMaxZ(this IEnumerable<IOutputMemberRecord> members) => members.Max(GetMemberMaxZ);

        /// <summary>Whether the member is a stud of a component: one that a sub-assembly of the wall, not the wall itself, holds.</summary>
        public static bool IsComponentStud(OutputMemberType memberType, IOutputAssemblyRecord parentAssembly)
        {
            return memberType == OutputMemberType.Stud && parentAssembly != null && !(parentAssembly is IOutputWallPanelRecord);
        }

        private static IEnumerable<IOutputMemberRecord> Kept(IEnumerable<IOutputMemberRecord> members, IEnumerable<OutputMemberType> excludedTypes)
        {
            return excludedTypes == null ? members : members.Where(m => !excludedTypes.Contains(m.MemberType));
        }
    }
}
