using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPosiMember
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_End0Points End0Points { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_ExternalLabel ExternalLabel { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_InternalLabel InternalLabel { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_Layer Layer { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_MemberType MemberType { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_PartId PartId { get; }
        Vector2Collection Points { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPosiMember_Size Size { get; }
    }
}
