/*
 * Label settings for truss-elevation dimension annotations. A new instance takes the
 * truss-elevation category's default symbol and font and an empty template. A copy is built by the
 * base copy constructor and then has its template cleared. A deserialized instance keeps whatever
 * the base restores, since no defaults run on that path.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationDimensionAnnotationLabelSettings : DimensionAnnotationElevationLabelSettings
{
    public TrussElevationDimensionAnnotationLabelSettings()
    {
        InitializeDefaultValues();
    }

    public TrussElevationDimensionAnnotationLabelSettings(TrussElevationDimensionAnnotationLabelSettings settings)
        : base((DimensionAnnotationElevationLabelSettings)settings)
    {
        // Resets Template after the base copy, so copies never inherit the source template.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Set after the base defaults so the truss-elevation category overrides any symbol or font
        // the base assigned.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.TrussElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.TrussElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected TrussElevationDimensionAnnotationLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
