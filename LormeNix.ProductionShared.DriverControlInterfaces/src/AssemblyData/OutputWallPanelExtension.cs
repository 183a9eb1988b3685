// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    /// <summary>Queries over a panel's layers and features (the panel's sub-assemblies are in OutputRecordExtensions).</summary>
    public static partial class OutputWallPanelExtension
    {
        /// <summary>The panel's layers of the given types, at any tier (a sheathing layer holds the layers of its sheets).</summary>
        public static IEnumerable<IOutputAssemblyLayerRecord> GetWallLayerComponents(this IOutputWallPanelRecord wallPanel, params OutputAssemblyType[] layerTypes)
        {
            return wallPanel.GetWallAllTiersComponentList().OfType<IOutputAssemblyLayerRecord>().Where(l => layerTypes.Contains(l.AssemblyType));
        }

        /// <summary>The assemblies that a layer holds.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetLayerChildComponent(this IOutputAssemblyRecord layer)
        {
            return layer.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>();
        }

        /// <summary>The opening holes among the features.</summary>
        public static IEnumerable<IOutputOpeningHole> GetOpeningHoleList(this IHasAssemblyFeatures record)
        {
            return Features(record).OfType<IOutputOpeningHole>();
        }

        /// <summary>The receptacles among the panel's features.</summary>
        public static IEnumerable<IOutputReceptacleRecord> GetReceptacleList(this IOutputWallPanelRecord wallPanel)
        {
            return Features(wallPanel).OfType<IOutputReceptacleRecord>();
        }

        /// <summary>The beam-pocket holes given on the record: its obstruction features of the hole type.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetBeampocketHoleList(this IHasAssemblyFeatures record)
        {
            return Obstructions(record, ObstructionType.Hole);
        }

        /// <summary>The holdown holes given on the record: its obstruction features of the holddown type.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetHoldownHoleList(this IHasAssemblyFeatures record)
        {
            return Obstructions(record, ObstructionType.Holddown);
        }

        /// <summary>The outlines to rout around: the obstructions whose function is routing.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetPerimeterRoutList(this IHasAssemblyFeatures record)
        {
            return Features(record).OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Function == ObstructionFunction.Routing);
        }

        private static IEnumerable<IOutputAssemblyObstructionRecord> Obstructions(IHasAssemblyFeatures record, ObstructionType type)
        {
            return Features(record).OfType<IOutputAssemblyObstructionRecord>().Where(o => !(o is IOutputReceptacleRecord) && o.ObstructionType == type);
        }

        private static IEnumerable<IOutputAssemblyFeature> Features(IHasAssemblyFeatures record)
        {
            return record.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>();
        }
    }
}
