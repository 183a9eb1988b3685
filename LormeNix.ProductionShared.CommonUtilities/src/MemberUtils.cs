// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the callers in the BTL and CDT writers (parts 174, 176) with
// only the members they use.
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>The member's elevation or plan outline, clockwise; empty where the member has no such view.</summary>
        public static PolygonN GetMemberPolygon(this IOutputMemberRecord member, bool elevationView = true)
        {
            var sideView = member.SideViews.FirstOrDefault(view => view.Face == (elevationView ? 0 : 1));
            var polygon = new PolygonN(sideView == null ? Enumerable.Empty<FPoint>() : sideView.PointList.Select(point => new FPoint((float)point.X, (float)point.Y)));
            polygon.MakeClockwiseOrAntiClockwise(true);
            return polygon;
        }

        public static double GetMemberMinX(IOutputMemberRecord member) => member.GetMemberPolygon(true).Left();

        public static double GetMemberMaxX(IOutputMemberRecord member) => member.GetMemberPolygon(true).Right();

        public static double GetMemberMinY(IOutputMemberRecord member) => member.GetMemberPolygon(true).Bottom();

        public static double GetMemberMaxY(IOutputMemberRecord member) => member.GetMemberPolygon(true).Top();

        public static double GetMemberMinZ(IOutputMemberRecord member) => member.GetMemberPolygon(false).Bottom();

        public static double GetMemberMaxZ(IOutputMemberRecord member) => member.GetMemberPolygon(false).Top();

        public static double GetMembersMinX(IEnumerable<IOutputMemberRecord> members) => members.Min(GetMemberMinX);

        public static double GetMembersMaxX(IEnumerable<IOutputMemberRecord> members) => members.Max(GetMemberMaxX);

        public static double GetMembersMinY(IEnumerable<IOutputMemberRecord> members) => members.Min(GetMemberMinY);

        public static double GetMembersMaxY(IEnumerable<IOutputMemberRecord> members) => members.Max(GetMemberMaxY);

        public static double GetMembersMinZ(IEnumerable<IOutputMemberRecord> members) => members.Min(GetMemberMinZ);

        public static double GetMembersMaxZ(IEnumerable<IOutputMemberRecord> members) => members.Max(GetMemberMaxZ);

        /// <summary>Whether the member is a stud of a component: one that a sub-assembly of the wall, not the wall itself, holds.</summary>
        public static bool IsComponentStud(OutputMemberType memberType, IOutputAssemblyRecord parentAssembly)
        {
            return memberType == OutputMemberType.Stud && parentAssembly != null && !(parentAssembly is IOutputWallPanelRecord);
        }
    }
}
