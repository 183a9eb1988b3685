using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IMember
    {
        int End0Points { get; }
        int EndJoint { get; }
        string ExternalLabel { get; }
        bool HasOddDepth { get; }
        bool HasOddWidth { get; }
        string InternalLabel { get; }
        bool IsStacked { get; }
        int Layer { get; }
        LineSegment2 LeftBevel { get; }
        string Master { get; }
        IMemberMaterial Material { get; }
        string MaterialGrade { get; }
        CutMemberType MemberType { get; }
        OutputMaterialType OutputMaterial { get; }
        int PartId { get; }
        string PartLabel { get; }
        Vector2Collection Points { get; }
        IEnumerable<IReduction> Reductions { get; }
        LineSegment2 RightBevel { get; }
        string Size { get; }
        int StartJoint { get; }
    }
}
