/*
 * Adds an extension on wall panel records that returns only the assembly entries that are layer
 * records, giving an empty sequence rather than null when the panel has no assemblies.
 */
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using System.Linq;
namespace LormeNix.Production.Output.EvsaDex.Utilities
{
    public static class CDTWallPanelExtension
    {
        public static IEnumerable<IOutputAssemblyLayerRecord> GetAllWallLayerComponents(this IOutputWallPanelRecord wallRecord)
        {
            if ((wallRecord.AssemblyList != null) && (wallRecord.AssemblyList.Any()))
            {
                return wallRecord.AssemblyList.OfType<IOutputAssemblyLayerRecord>();
            }

            return Enumerable.Empty<IOutputAssemblyLayerRecord>();
        }
    }
}
