// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public partial interface IOutputAssemblyObstructionRecord : IOutputAssemblyFeature
    {
        IEnumerable<Point2> Polygon { get; set; }
        ObstructionFunction Function { get; set; }
        ObstructionShape Shape { get; set; }
        ObstructionType ObstructionType { get; set; }
        Point3 CenterPoint { get; set; }
        float Radius { get; set; }
        float ShapeHeight { get; set; }
        float ShapeThickness { get; set; }
        float ShapeWidth { get; set; }
        string Label { get; set; }
        bool IsLiftingPoint { get; set; }
    }
}
