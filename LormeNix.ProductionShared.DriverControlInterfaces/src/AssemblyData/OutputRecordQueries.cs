// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    /// <summary>Queries over a panel's components (its sub-assemblies) and their features.</summary>
    public static class OutputRecordQueries
    {
        /// <summary>The panel's own components, the first tier of its sub-assemblies.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetWallTierOneComponentList(this IOutputWallPanelRecord panel)
        {
            return panel.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>();
        }

        /// <summary>All the panel's components and theirs, depth first.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetWallAllTiersComponentList(this IOutputWallPanelRecord panel)
        {
            return AllTiers(panel);
        }

        /// <summary>The panel's layers of the given types, at any tier (a sheathing layer holds the layers of its sheets).</summary>
        public static IEnumerable<IOutputAssemblyLayerRecord> GetWallLayerComponents(this IOutputWallPanelRecord panel, params OutputAssemblyType[] layerTypes)
        {
            return AllTiers(panel).OfType<IOutputAssemblyLayerRecord>().Where(layer => layerTypes.Contains(layer.AssemblyType));
        }

        /// <summary>The components that a layer holds.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetLayerChildComponent(this IOutputAssemblyRecord layer)
        {
            return layer.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>();
        }

        public static IEnumerable<IOutputNailingLineRecord> GetNailingLineList(this IHasAssemblyFeatures record)
        {
            return Features(record).OfType<IOutputNailingLineRecord>();
        }

        public static IEnumerable<IOutputOpeningHole> GetOpeningHoleList(this IHasAssemblyFeatures record)
        {
            return Features(record).OfType<IOutputOpeningHole>();
        }

        /// <summary>The outlines to rout around: the obstructions whose function is routing.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetPerimeterRoutList(this IHasAssemblyFeatures record)
        {
            return Features(record).OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Function == ObstructionFunction.Routing);
        }

        /// <summary>The obstructions labelled as beampocket holes.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetBeampocketHoleList(this IHasAssemblyFeatures record)
        {
            return Labelled(record, "Beampocket");
        }

        /// <summary>The obstructions labelled as holdown holes.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetHoldownHoleList(this IHasAssemblyFeatures record)
        {
            return Labelled(record, "Holdown");
        }

        private static IEnumerable<IOutputAssemblyObstructionRecord> Labelled(IHasAssemblyFeatures record, string label)
        {
            return Features(record).OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Label != null && o.Label.IndexOf(label, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static IEnumerable<IOutputAssemblyFeature> Features(IHasAssemblyFeatures record)
        {
            return record.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>();
        }

        private static IEnumerable<IOutputAssemblyRecord> AllTiers(IOutputAssemblyRecord assembly)
        {
            foreach (IOutputAssemblyRecord component in assembly.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>())
            {
                yield return component;
                foreach (IOutputAssemblyRecord inner in AllTiers(component))
                {
                    yield return inner;
                }
            }
        }
    }
}
