// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Queries over an assembly record.</summary>
    public static class AssemblyUtilities
    {
        /// <summary>The assembly's members followed by those of its sub-assemblies (layers).</summary>
        public static IEnumerable<IOutputMemberRecord> GetAssemblyAllMemberList(IOutputAssemblyRecord assembly)
        {
            return assembly.GetAssemblyAllMemberList();
        }
    }
}
