// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public interface IOutputWallSheetZoneRecord : IOutputAssemblyRecord
    {
        float BottomEdgeHoldBack { get; set; }
        float CourtesyCutDiameter { get; set; }
        float CourtesyCutLengthSize { get; set; }
        float CourtesyCutOffset { get; set; }
        float CourtesyCutWidthSize { get; set; }
        float LeftEdgeHoldBack { get; set; }
        float RightEdgeHoldBack { get; set; }
        float SafetyCutBottomHeight { get; set; }
        float TopEdgeHoldBack { get; set; }
        int CourtesyCut { get; set; }
        int SheetOpenings { get; set; }
    }
}
