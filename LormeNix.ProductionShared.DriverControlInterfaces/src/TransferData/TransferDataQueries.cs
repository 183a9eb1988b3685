// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.TransferData
{
    /// <summary>The panels and trusses among the assemblies handed to a writer.</summary>
    public static class TransferDataQueries
    {
        public static IEnumerable<IOutputWallPanelRecord> GetWallPanelRecords(this IOutputAssemblyTransferData transferData)
        {
            return (transferData.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>()).OfType<IOutputWallPanelRecord>();
        }

        public static IEnumerable<IOutputFloorPanelRecord> GetFloorPanelRecords(this IOutputAssemblyTransferData transferData)
        {
            return (transferData.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>()).OfType<IOutputFloorPanelRecord>();
        }

        public static IEnumerable<IOutputTrussRecord> GetTrussRecords(this IOutputAssemblyTransferData transferData)
        {
            return (transferData.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>()).OfType<IOutputTrussRecord>();
        }
    }
}
