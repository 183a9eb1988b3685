/*
 * Label settings for truss-elevation dimension offsets. A new instance gets the category's default
 * symbol and font and an empty template. A copy reuses the base copy and then clears its template.
 * A deserialized instance keeps the stored values as the base restores them.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationDimensionOffsetLabelSettings : DimensionOffsetElevationLabelSettings
{
    public TrussElevationDimensionOffsetLabelSettings()
    {
        InitializeDefaultValues();
    }

    public TrussElevationDimensionOffsetLabelSettings(TrussElevationDimensionOffsetLabelSettings settings)
        : base((DimensionOffsetElevationLabelSettings)settings)
    {
        // Only Template is re-defaulted here; the rest keeps the values the base copy constructor
        // produced.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Runs after the base defaults so the truss-elevation symbol and font replace any the base
        // set.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.TrussElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.TrussElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected TrussElevationDimensionOffsetLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
