// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public partial interface IOutputMemberRecord : IHasPieceMaterial
    {
        IOutputMemberRecord Clone();
        IEnumerable<IOutputPieceFeature> PieceFeatures { get; set; }
        IEnumerable<ISideView> SideViews { get; set; }
        IEnumerable<Point2> Points { get; set; }
        OutputMemberType MemberType { get; set; }
        double AssemblyPositionAngle { get; set; }
        double OverallLength { get; set; }
        long MemberRecordId { get; set; }
        string Crown { get; set; }
        string Grade { get; set; }
        string MemberTypeDisplayName { get; set; }
        string NameExternal { get; set; }
        string Species { get; set; }
        string Treatment { get; set; }
        IEnumerable<IPieceCenterRelativePosition> RelativeSides { get; set; }
        bool InWall { get; set; }
        bool IsFlat { get; set; }
        double ThinnedDepth { get; set; }
        double ThinnedWidth { get; set; }
        bool IsLoose { get; set; }
        bool IsFullSheet { get; set; }
    }
}
