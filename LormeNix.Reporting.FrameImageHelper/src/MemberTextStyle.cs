using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>The member text style: a default text style and one for each member type specialisation.</summary>
    public class MemberTextStyle : SettingEntity
    {
        public MemberTextStyle(ISettingsDatabase owner)
            : base(owner)
        {
            DefaultStyle = new MemberTypeTextStyle();
            MemberTypeSpecializations = new List<MemberTypeTextStyle>();
            DisplayName = nameof(MemberTextStyle);
            IsUserDefined = false;
        }

        public MemberTypeTextStyle DefaultStyle { get; set; }
        public IList<MemberTypeTextStyle> MemberTypeSpecializations { get; set; }

        /// <summary>Keeps the given member type styles in place of those the style had.</summary>
        public void UpdateSpecialisationStyles(IEnumerable<MemberTypeTextStyle> specialisations)
        {
            MemberTypeSpecializations = new List<MemberTypeTextStyle>(specialisations);
        }

        public override SettingEntity Clone()
        {
            var clone = (MemberTextStyle)base.Clone();
            clone.DefaultStyle = DefaultStyle?.Clone();
            clone.MemberTypeSpecializations = MemberTypeSpecializations?.Select(style => style.Clone()).ToList();
            return clone;
        }
    }
}
