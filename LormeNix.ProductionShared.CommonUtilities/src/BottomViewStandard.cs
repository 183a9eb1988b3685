// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using System.Linq;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>
    /// Which side a member's plan (side view 1) is seen from: BottomPage looks at the underside of
    /// the timber, R1 at its top.
    /// </summary>
    public enum BottomViewStandard
    {
        BottomPage,
        R1,
    }

    public static partial class MemberUtils
    {
        /// <summary>
        /// The cutting member with its plan seen by the other standard: a copy whose plan is
        /// mirrored across its middle, as seen from the other side; the member itself when both
        /// standards are one.
        /// </summary>
        public static IOutputCuttingMember ConvertCuttingMemberBottomViewStandard(this IOutputCuttingMember member, BottomViewStandard from, BottomViewStandard to)
        {
            if (from == to || member.MemberRecord == null)
            {
                return member;
            }

            var converted = member.Clone();
            var record = converted.MemberRecord;
            record.SideViews = record.SideViews.Select(view =>
            {
                var copy = view.Clone();
                if (copy.Face == 1 && copy.PointList != null && copy.PointList.Any())
                {
                    double middle = (copy.PointList.Min(point => point.Y) + copy.PointList.Max(point => point.Y)) / 2.0;
                    copy.PointList = copy.PointList.Select(point => new Point2(point.X, (2.0 * middle) - point.Y)).ToList();
                }

                return copy;
            }).ToList();
            return converted;
        }
    }
}
