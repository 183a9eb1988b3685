using System.ComponentModel;
using System;

// The wrappers the settings grid shows a wood wall component's label settings by, which part 204
// names as its labels' settings types: subassemblies, strip bracing in plan and in the wall's
// elevation (the elevation label is the wall's elevation category, as the other elevation
// labels), bracing sheet zones, custom components, and the strip bracing of FTAO strapping
// (DB-numbered). The settings themselves are in this part (StripBracingLabelSettings.cs, ...);
// written on the pattern of DisplayTiePlateLabelSettings and WallLabelSettings.T.cs.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    [Browsable(false)]
    public class DisplaySubassemblyLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplaySubassemblyLabelSettings()
        {
            ContainedProps = new SubassemblyLabelSettings();
        }

        public DisplaySubassemblyLabelSettings(SubassemblyLabelSettings settings)
        {
            ContainedProps = new SubassemblyLabelSettings(settings);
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
            get { return "Subassembly Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayStripBracingLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayStripBracingLabelSettings()
        {
            ContainedProps = new StripBracingLabelSettings();
        }

        public DisplayStripBracingLabelSettings(StripBracingLabelSettings settings)
        {
            ContainedProps = new StripBracingLabelSettings(settings);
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
            get { return "Strip Bracing Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayElevationStripBracingLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplayElevationStripBracingLabelSettings()
        {
            ContainedProps = new ElevationStripBracingLabelSettings();
        }

        public DisplayElevationStripBracingLabelSettings(ElevationStripBracingLabelSettings settings)
        {
            ContainedProps = new ElevationStripBracingLabelSettings(settings);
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
            get { return "Elevation Strip Bracing Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplaySheetBracingLabelSettings : DisplayWallComponentLabelSettings
    {
        public DisplaySheetBracingLabelSettings()
        {
            ContainedProps = new SheetBracingLabelSettings();
        }

        public DisplaySheetBracingLabelSettings(SheetBracingLabelSettings settings)
        {
            ContainedProps = new SheetBracingLabelSettings(settings);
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
            get { return "Sheet Bracing Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayComponentLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayComponentLabelSettings()
        {
            ContainedProps = new ComponentLabelSettings();
        }

        public DisplayComponentLabelSettings(ComponentLabelSettings settings)
        {
            ContainedProps = new ComponentLabelSettings(settings);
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
            get { return "Component Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class FTAODisplayStripBracingLabelSettings : DisplayWallComponentLabelSettings
    {
        public FTAODisplayStripBracingLabelSettings()
        {
            ContainedProps = new FTAOStripBracingLabelSettings();
        }

        public FTAODisplayStripBracingLabelSettings(FTAOStripBracingLabelSettings settings)
        {
            ContainedProps = new FTAOStripBracingLabelSettings(settings);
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
            get { return "FTAO Strip Bracing Label Settings"; }
        }
    }
}
