// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public interface IOutputMark : IOutputPieceFeature
    {
        OutputMarkCategory MarkCategory { get; set; }
        PieceFace Face { get; set; }
        PieceFeatureAlignment AttachedMemberAlignment { get; set; }
        bool AttachedMemberIsFlat { get; set; }
        bool AttachedMemberIsPost { get; set; }
        bool AttachedMemberIsRaked { get; set; }
        bool AttachedMemberIsStaggered { get; set; }
        bool MarkAttachedMemberExtents { get; set; }
        double EdgeDistance { get; set; }
        double Width { get; set; }
        int MatchingId { get; set; }
        string AttachedMemberType { get; set; }
        string Text { get; set; }
        bool Ignore { get; set; }
        double LocationX { get; set; }
    }
}
