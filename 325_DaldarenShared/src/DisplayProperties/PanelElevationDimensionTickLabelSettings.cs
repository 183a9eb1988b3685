/*
 * Label settings for panel-elevation dimension ticks. Defaults combine the base defaults with the
 * panel-elevation category's symbol and font and an empty template. Copying goes through the base
 * copy constructor and then clears the template. Deserialization relies entirely on the base.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class PanelElevationDimensionTickLabelSettings : DimensionTickElevationLabelSettings
{
    public PanelElevationDimensionTickLabelSettings()
    {
        InitializeDefaultValues();
    }

    public PanelElevationDimensionTickLabelSettings(PanelElevationDimensionTickLabelSettings settings)
        : base((DimensionTickElevationLabelSettings)settings)
    {
        // Clears any template copied from the source, so a copy's Template is always empty after
        // construction.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // The order matters: these lines follow the base call, so the category-specific symbol and
        // font override base values.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.PanelElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.PanelElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected PanelElevationDimensionTickLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
