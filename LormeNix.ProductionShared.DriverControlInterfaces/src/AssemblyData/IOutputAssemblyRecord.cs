// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public partial interface IOutputAssemblyRecord : IHasAssemblyFeatures
    {
        IOutputAssemblyRecord Clone();
        IEnumerable<IOutputMemberRecord> MemberList { get; set; }
        IEnumerable<IOutputPlateCommon> PlateList { get; set; }
        IOutputOrderRecord OrderRecord { get; set; }
        long AssemblyId { get; set; }
        string NameExternal { get; set; }
        string Workstation { get; set; }
        string Level { get; set; }
        IEnumerable<IOutputAssemblyRecord> AssemblyList { get; set; }
        OutputAssemblyType AssemblyType { get; set; }
        double Span { get; set; }
        double Height { get; set; }
        int LevelNumber { get; set; }
        Point3 CenterOfGravity { get; set; }
    }
}
