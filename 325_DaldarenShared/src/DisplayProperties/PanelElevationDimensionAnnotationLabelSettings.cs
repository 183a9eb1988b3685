/*
 * Label settings for panel-elevation dimension annotations. A new instance takes the
 * panel-elevation category's default symbol and font, plus an empty template. A copy is built by
 * the base copy constructor and then has its template cleared. A deserialized instance keeps
 * whatever the base restores, because no defaults are applied on that path.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class PanelElevationDimensionAnnotationLabelSettings : DimensionAnnotationElevationLabelSettings
{
    public PanelElevationDimensionAnnotationLabelSettings()
    {
        InitializeDefaultValues();
    }

    public PanelElevationDimensionAnnotationLabelSettings(PanelElevationDimensionAnnotationLabelSettings settings)
        : base((DimensionAnnotationElevationLabelSettings)settings)
    {
        // Resets Template after the base copy, so a copy always starts with an empty template
        // whatever the source held.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // The base defaults run first, so these category values take precedence over any Symbol or
        // Font the base assigns.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.PanelElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.PanelElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected PanelElevationDimensionAnnotationLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
