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
        public MemberTypeTextStyle()
        {
        }

        /// <summary>The text style of members of the type and specialization.</summary>
        public MemberTypeTextStyle(CutMemberType memberType, MemberTypeSpecialization memberTypeSpecialization)
        {
            MemberType = memberType;
            MemberTypeSpecialization = memberTypeSpecialization;
        }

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

        /// <summary>The offsets and text size as invariant-culture size texts in points ("4pt").</summary>
        public string Offset { get => ToPoints(OffsetInPoints); set => OffsetInPoints = FromPoints(value); }

        public string VerticalOffset { get => ToPoints(VerticalOffsetInPoints); set => VerticalOffsetInPoints = FromPoints(value); }

        public string TextSize { get => ToPoints(TextSizeInPoints); set => TextSizeInPoints = FromPoints(value); }

        public MemberTypeTextStyle Clone() => (MemberTypeTextStyle)MemberwiseClone();

        private static string ToPoints(double points) => points.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt";

        /// <summary>A size text in points; a size in mm, cm or inches is converted, a bare number read as points.</summary>
        private static double FromPoints(string size)
        {
            var match = System.Text.RegularExpressions.Regex.Match(size ?? string.Empty, @"^\s*([-+]?[0-9]*\.?[0-9]+)\s*(pt|mm|cm|in)?\s*$");
            if (!match.Success) return 0.0;
            double value = double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            switch (match.Groups[2].Value)
            {
                case "mm": return value * 72.0 / 25.4;
                case "cm": return value * 72.0 / 2.54;
                case "in": return value * 72.0;
                default: return value;
            }
        }
    }
}
