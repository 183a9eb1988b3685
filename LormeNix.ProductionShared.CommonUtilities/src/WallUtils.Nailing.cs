// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part holds; written from the callers in the CDT and WUP writers (parts 176, 177).
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.CommonUtilities
{
    public static partial class WallUtils
    {
        /// <summary>The nailing lines that lie on one of the members.</summary>
        public static IEnumerable<IOutputNailingLineRecord> FilterNailingLines(this IEnumerable<IOutputNailingLineRecord> nailingLines, IEnumerable<IOutputMemberRecord> members)
        {
            var memberList = members.ToList();
            return nailingLines.Where(line => memberList.Any(m => IsMemberContainsNailingLine(m, line))).ToList();
        }

        /// <summary>Whether both ends of the nailing line lie on the member's elevation (inside or on its outline).</summary>
        public static bool IsMemberContainsNailingLine(IOutputMemberRecord member, IOutputNailingLineRecord nailingLine)
        {
            var polygon = member.GetMemberPolygon(true);
            var line = nailingLine.GetNailingLine();
            return polygon.IsPointInside(line.StartPoint) && polygon.IsPointInside(line.EndPoint);
        }

        /// <summary>Whether the assembly is a void tee whose tailing members stand at its right end.</summary>
        public static bool IsRightVoidTee(IOutputAssemblyRecord assembly)
        {
            var members = assembly.GetAssemblyAllMemberList().ToList();
            var tailing = members.Where(m => m.MemberType == OutputMemberType.TailingOnVoidTee).ToList();
            return tailing.Any() && tailing.Max(m => MemberUtils.GetMemberMaxX(m)) >= members.Max(m => MemberUtils.GetMemberMaxX(m)) - 0.001;
        }
    }
}
