using System;
using System.Collections.Generic;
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
    }
}
