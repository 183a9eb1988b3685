using System;
using System.ComponentModel;
using System.Runtime.Serialization;

// The label settings of a wood wall's parts in its elevation (part 204's WoodWall reads them from
// its level, or takes new ones when it has no level; its dimension spacing follows their font
// size). Written from that caller on the pattern of the other label settings; the per-kind member
// label settings (GetMbrLabelProperties) come with MemberTypeLabelProperties.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public partial class PartLabelSettings : LabelSettingsBase
    {
        public PartLabelSettings()
        {
            InitializeDefaultValues();
        }

        public PartLabelSettings(PartLabelSettings settings) : base(settings)
        {
        }

        protected PartLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayPartLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayPartLabelSettings()
        {
            ContainedProps = new PartLabelSettings();
        }

        public DisplayPartLabelSettings(PartLabelSettings settings)
        {
            ContainedProps = new PartLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Part Label Settings"; }
        }
    }
}
