// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public interface IOutputWallPanelRecord : IOutputAssemblyRecord
    {
        double LeftEdgeHoldBack { get; set; }
        double RightEdgeHoldBack { get; set; }
        Guid? PanelId { get; set; }
        IEnumerable<IOutputAssemblyFeature> AssemblyFeatures { get; set; }
        double BottomEdgeHoldBack { get; set; }
        double TopEdgeHoldBack { get; set; }
        double StudSpacing { get; set; }
        bool IsExterior { get; set; }
    }
}
