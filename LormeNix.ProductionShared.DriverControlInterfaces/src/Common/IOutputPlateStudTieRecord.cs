// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public interface IOutputPlateStudTieRecord : IOutputAssemblyFeature
    {
        bool IsOnTop { get; set; }
        List<Point2> ElevationPolygon { get; set; }
        Point3 StartPoint { get; set; }
        string Material { get; set; }
    }
}
