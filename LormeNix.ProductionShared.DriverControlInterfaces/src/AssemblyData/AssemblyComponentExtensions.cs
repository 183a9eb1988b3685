// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public static partial class OutputRecordExtensions
    {
        /// <summary>The wall's components: its own sub-assemblies (openings, ladders, corners and the like).</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetWallTierOneComponentList(this IOutputWallPanelRecord wallPanel)
        {
            return wallPanel.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>();
        }

        /// <summary>The wall's components and, depth first, the components within them.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetWallAllTiersComponentList(this IOutputWallPanelRecord wallPanel)
        {
            return GetAllSubAssemblies(wallPanel);
        }

        private static IEnumerable<IOutputAssemblyRecord> GetAllSubAssemblies(IOutputAssemblyRecord assembly)
        {
            foreach (var subAssembly in assembly.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>())
            {
                yield return subAssembly;
                foreach (var component in GetAllSubAssemblies(subAssembly))
                {
                    yield return component;
                }
            }
        }

        /// <summary>The assembly's nailing lines, among its features.</summary>
        public static IEnumerable<IOutputNailingLineRecord> GetNailingLineList(this IOutputAssemblyRecord assembly)
        {
            return (assembly.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>()).OfType<IOutputNailingLineRecord>();
        }

        /// <summary>
        /// The assembly that holds the member in its own member list: the given assembly or one of
        /// its sub-assemblies at any depth; the given assembly where none does.
        /// </summary>
        public static IOutputAssemblyRecord GetSubassemblyParent(this IOutputMemberRecord member, IOutputAssemblyRecord assembly)
        {
            return new[] { assembly }.Concat(GetAllSubAssemblies(assembly))
                .FirstOrDefault(a => (a.MemberList ?? Enumerable.Empty<IOutputMemberRecord>()).Any(m => m.MemberRecordId == member.MemberRecordId))
                ?? assembly;
        }
    }
}
