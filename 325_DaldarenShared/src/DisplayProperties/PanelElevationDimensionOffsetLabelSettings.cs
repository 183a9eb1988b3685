/*
 * Label settings for panel-elevation dimension offsets. A new instance gets the category's default
 * symbol and font and an empty template. A copy reuses the base copy and then empties its
 * template. A deserialized instance keeps the stored values untouched.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class PanelElevationDimensionOffsetLabelSettings : DimensionOffsetElevationLabelSettings
{
    public PanelElevationDimensionOffsetLabelSettings()
    {
        InitializeDefaultValues();
    }

    public PanelElevationDimensionOffsetLabelSettings(PanelElevationDimensionOffsetLabelSettings settings)
        : base((DimensionOffsetElevationLabelSettings)settings)
    {
        // Only Template is re-defaulted on copy; everything else stays as the base copy
        // constructor set it.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Placed after the base defaults so the panel-elevation symbol and font replace any the
        // base chose.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.PanelElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.PanelElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected PanelElevationDimensionOffsetLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
