using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public class MemberTypeTextStyle
    {
        public bool HideDuplicateLabels { get; set; }
        public bool IsInside { get; set; }
        public MemberTextLocation Location { get; set; }
        public CutMemberType MemberType { get; set; }
        public MemberTypeSpecialization MemberTypeSpecialization { get; set; }
        public double OffsetInPoints { get; set; }
        public MemberTextOrientation Orientation { get; set; }
        public bool ShowJustDepth { get; set; }
        public bool ShowJustWidth { get; set; }
        public bool ShowMemberGrade { get; set; }
        public bool ShowMemberJoints { get; set; }
        public bool ShowMemberLabel { get; set; }
        public bool ShowMemberLength { get; set; }
        public bool ShowMemberSize { get; set; }
        public bool ShowOddDepth { get; set; }
        public bool ShowOddWidth { get; set; }
        public double TextSizeInPoints { get; set; }
        public double VerticalOffsetInPoints { get; set; }
    }
}
