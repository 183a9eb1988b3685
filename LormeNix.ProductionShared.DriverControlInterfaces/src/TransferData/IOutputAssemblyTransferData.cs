// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.TransferData
{
    public interface IOutputAssemblyTransferData
    {
        IEnumerable<IOutputAssemblyRecord> AssemblyList { get; set; }
        string DesignSoftware { get; set; }
        string FileDateTime { get; set; }
        string DesignFile { get; set; }
        string JobName { get; set; }
        string OutputFile { get; set; }
        string JobId { get; set; }
    }
}
