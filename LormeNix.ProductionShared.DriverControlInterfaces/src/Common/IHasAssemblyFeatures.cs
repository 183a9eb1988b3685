// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>A record that carries assembly features: nailing lines, obstructions, reductions and the like.</summary>
    public interface IHasAssemblyFeatures
    {
        IEnumerable<IOutputAssemblyFeature> AssemblyFeatures { get; set; }
    }
}
