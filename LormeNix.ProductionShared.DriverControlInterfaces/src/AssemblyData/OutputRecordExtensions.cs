// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    /// <summary>Queries over the records that every writer makes.</summary>
    public static partial class OutputRecordExtensions
    {
        /// <summary>The assembly's members followed by those of its sub-assemblies (layers), depth first.</summary>
        public static IEnumerable<IOutputMemberRecord> GetAssemblyAllMemberList(this IOutputAssemblyRecord assembly)
        {
            var members = new List<IOutputMemberRecord>(assembly.MemberList ?? Enumerable.Empty<IOutputMemberRecord>());
            foreach (var subAssembly in assembly.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>())
            {
                members.AddRange(subAssembly.GetAssemblyAllMemberList());
            }

            return members;
        }

        /// <summary>Whether the member is of one of the types.</summary>
        public static bool MemberIsOfType(this IOutputMemberRecord member, IEnumerable<OutputMemberType> memberTypes)
        {
            return memberTypes.Contains(member.MemberType);
        }

        /// <summary>The member's cuts, in the order of its piece features.</summary>
        public static IEnumerable<IOutputCut> GetCutList(this IOutputMemberRecord member)
        {
            return (member.PieceFeatures ?? Enumerable.Empty<IOutputPieceFeature>()).OfType<IOutputCut>();
        }

        /// <summary>The member's side relative to the centre of its assembly; empty where none is recorded.</summary>
        public static string GetRelativeSidePositionToAssembly(this IOutputMemberRecord member)
        {
            return GetRelativeSide(member, PieceCenterRelativePositionType.Assembly);
        }

        /// <summary>The member's side relative to the centre of all the order's assemblies; empty where none is recorded.</summary>
        public static string GetRelativeSidePositionToAllOrderAssemblies(this IOutputMemberRecord member)
        {
            return GetRelativeSide(member, PieceCenterRelativePositionType.AllOrderAssemblies);
        }

        private static string GetRelativeSide(IOutputMemberRecord member, PieceCenterRelativePositionType type)
        {
            var position = (member.RelativeSides ?? Enumerable.Empty<IPieceCenterRelativePosition>()).FirstOrDefault(p => p.RelativePositionType == type);
            return position == null ? string.Empty : position.CenterSide.ToString();
        }
    }
}
