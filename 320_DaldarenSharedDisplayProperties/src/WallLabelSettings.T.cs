using System;
using System.ComponentModel;
using System.Runtime.Serialization;

// The label settings of a wood wall and of its headers and rough openings (in plan and in the
// wall's elevation), with the wrappers the settings grid shows them by. Part 204's walls, headers,
// openings and custom component templates name these wrappers as their labels' settings types.
// Written on the pattern of the other label settings (PartLabelSettings, SheetZoneLabelSettings):
// the settings take their base's defaults.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    [Browsable(false)]
    public class DisplayWoodWallLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayWoodWallLabelSettings()
        {
            ContainedProps = new WoodWallLabelSettings();
        }

        public DisplayWoodWallLabelSettings(WoodWallLabelSettings settings)
        {
            ContainedProps = new WoodWallLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.Wall; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Wood Wall Label Settings"; }
        }
    }

    /// <summary>The wall label settings of a multi-family job's wood walls.</summary>
    [Serializable]
    [Browsable(false)]
    public class DisplayWoodWallMultiFamilyLabelSettings : DisplayWoodWallLabelSettings
    {
        public DisplayWoodWallMultiFamilyLabelSettings()
        {
            ContainedProps = new WoodWallMultiFamilyLabelSettings();
        }

        public DisplayWoodWallMultiFamilyLabelSettings(WoodWallMultiFamilyLabelSettings settings)
        {
            ContainedProps = new WoodWallMultiFamilyLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Wood Wall Multi-Family Label Settings"; }
        }
    }

    /// <summary>The label settings of a wall's headers in plan.</summary>
    [Serializable]
    public class HeaderLabelSettings : WallComponentLabelSettings
    {
        public HeaderLabelSettings()
        {
            InitializeDefaultValues();
        }

        public HeaderLabelSettings(HeaderLabelSettings settings) : base(settings)
        {
        }

        protected HeaderLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayHeaderLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayHeaderLabelSettings()
        {
            ContainedProps = new HeaderLabelSettings();
        }

        public DisplayHeaderLabelSettings(HeaderLabelSettings settings)
        {
            ContainedProps = new HeaderLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.WallComponent; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Header Label Settings"; }
        }
    }

    /// <summary>The label settings of a wall's headers in the wall's elevation.</summary>
    [Serializable]
    public class HeaderElevationLabelSettings : WallComponentLabelSettings
    {
        public HeaderElevationLabelSettings()
        {
            InitializeDefaultValues();
        }

        public HeaderElevationLabelSettings(HeaderElevationLabelSettings settings) : base(settings)
        {
        }

        protected HeaderElevationLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayHeaderElevationLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayHeaderElevationLabelSettings()
        {
            ContainedProps = new HeaderElevationLabelSettings();
        }

        public DisplayHeaderElevationLabelSettings(HeaderElevationLabelSettings settings)
        {
            ContainedProps = new HeaderElevationLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.PanelElevation; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Header Elevation Label Settings"; }
        }
    }

    /// <summary>The label settings of a wall's rough openings in plan.</summary>
    [Serializable]
    public class RoughOpeningLabelSettings : WallComponentLabelSettings
    {
        public RoughOpeningLabelSettings()
        {
            InitializeDefaultValues();
        }

        public RoughOpeningLabelSettings(RoughOpeningLabelSettings settings) : base(settings)
        {
        }

        protected RoughOpeningLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayRoughOpeningLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayRoughOpeningLabelSettings()
        {
            ContainedProps = new RoughOpeningLabelSettings();
        }

        public DisplayRoughOpeningLabelSettings(RoughOpeningLabelSettings settings)
        {
            ContainedProps = new RoughOpeningLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.WallComponent; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Rough Opening Label Settings"; }
        }
    }

    /// <summary>The label settings of a wall's rough openings in the wall's elevation.</summary>
    [Serializable]
    public class ElevationROLabelSettings : WallComponentLabelSettings
    {
        public ElevationROLabelSettings()
        {
            InitializeDefaultValues();
        }

        public ElevationROLabelSettings(ElevationROLabelSettings settings) : base(settings)
        {
        }

        protected ElevationROLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayElevationROLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayElevationROLabelSettings()
        {
            ContainedProps = new ElevationROLabelSettings();
        }

        public DisplayElevationROLabelSettings(ElevationROLabelSettings settings)
        {
            ContainedProps = new ElevationROLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.PanelElevation; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Rough Opening Elevation Label Settings"; }
        }
    }
}
