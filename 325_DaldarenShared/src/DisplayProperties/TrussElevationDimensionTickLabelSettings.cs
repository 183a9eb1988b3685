/*
 * Label settings for truss-elevation dimension ticks. Defaults are the base defaults plus the
 * truss-elevation category's symbol and font and an empty template. Copying goes through the base
 * copy constructor and then clears the template. Deserialization is left entirely to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationDimensionTickLabelSettings : DimensionTickElevationLabelSettings
{
    public TrussElevationDimensionTickLabelSettings()
    {
        InitializeDefaultValues();
    }

    public TrussElevationDimensionTickLabelSettings(TrussElevationDimensionTickLabelSettings settings)
        : base((DimensionTickElevationLabelSettings)settings)
    {
        // Clears any copied template, so a copy's Template is empty once construction finishes.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Placed after the base call, so the category values override base ones.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.TrussElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.TrussElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected TrussElevationDimensionTickLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
