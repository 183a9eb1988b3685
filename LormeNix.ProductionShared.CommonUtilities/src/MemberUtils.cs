// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT writer (part 176).
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>The extents of a member's outline (its points).</summary>
    public static partial class MemberUtils
    {
        public static double GetMemberMinX(IOutputMemberRecord member)
        {
            return member.Points.Min(p => p.X);
        }

        public static double GetMemberMaxX(IOutputMemberRecord member)
        {
            return member.Points.Max(p => p.X);
        }

        public static double GetMemberMinY(IOutputMemberRecord member)
        {
            return member.Points.Min(p => p.Y);
        }

        public static double GetMemberMaxY(IOutputMemberRecord member)
        {
            return member.Points.Max(p => p.Y);
        }

        public static PolygonN GetMemberPolygon(IOutputMemberRecord member, bool isElevationView)
        {
            return CommonUtils.GetMemberPolygon(member, isElevationView);
        }
    }
}
