// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    /// <summary>Queries over a wall panel's layers and features (the panel's sub-assemblies are in OutputRecordExtensions).</summary>
    public static partial class OutputWallPanelExtension
    {
        /// <summary>The panel's layers of the given types.</summary>
        public static IEnumerable<IOutputAssemblyLayerRecord> GetWallLayerComponents(this IOutputWallPanelRecord wallPanel, params OutputAssemblyType[] layerTypes)
        {
            return wallPanel.GetWallTierOneComponentList().OfType<IOutputAssemblyLayerRecord>().Where(l => layerTypes.Contains(l.AssemblyType));
        }

        /// <summary>The assemblies that a layer holds.</summary>
        public static IEnumerable<IOutputAssemblyRecord> GetLayerChildComponent(this IOutputAssemblyLayerRecord layer)
        {
            return layer.AssemblyList ?? Enumerable.Empty<IOutputAssemblyRecord>();
        }

        /// <summary>The opening holes among a layer's features.</summary>
        public static IEnumerable<IOutputOpeningHole> GetOpeningHoleList(this IOutputAssemblyLayerRecord layer)
        {
            return (layer.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>()).OfType<IOutputOpeningHole>();
        }

        /// <summary>The receptacles among the panel's features.</summary>
        public static IEnumerable<IOutputReceptacleRecord> GetReceptacleList(this IOutputWallPanelRecord wallPanel)
        {
            return (wallPanel.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>()).OfType<IOutputReceptacleRecord>();
        }

        /// <summary>The beam-pocket holes given on the panel: its obstruction features of the hole type.</summary>
        public static IEnumerable<IOutputAssemblyObstructionRecord> GetBeampocketHoleList(this IOutputWallPanelRecord wallPanel)
        {
            return (wallPanel.AssemblyFeatures ?? Enumerable.Empty<IOutputAssemblyFeature>()).OfType<IOutputAssemblyObstructionRecord>()
                .Where(o => !(o is IOutputReceptacleRecord) && o.ObstructionType == ObstructionType.Hole);
        }

        /// <summary>The corners of a rectangular receptacle's rout: its polygon.</summary>
        public static IEnumerable<Point2> GetRectangleReceptacleRoutHole(this IOutputReceptacleRecord receptacle)
        {
            return receptacle.Polygon ?? Enumerable.Empty<Point2>();
        }

        /// <summary>The centre (in plan) and radius of a round receptacle's rout.</summary>
        public static void GetCircleReceptacleRoutHole(this IOutputReceptacleRecord receptacle, out Point2 center, out float radius)
        {
            center = new Point2(receptacle.CenterPoint.X, receptacle.CenterPoint.Y);
            radius = receptacle.Radius;
        }
    }
}
