// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public interface IOutputPosiStrutRecord : IOutputAssemblyFeature
    {
        List<Point2> Points { get; set; }
        List<double> ZPositions { get; set; }
        double Angle { get; set; }
        int MatchingId { get; set; }
        long Id { get; set; }
        string Type { get; set; }
    }
}
