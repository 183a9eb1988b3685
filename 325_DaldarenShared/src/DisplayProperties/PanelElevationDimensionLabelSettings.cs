/*
 * Label settings for panel-elevation dimensions. Defaults are the panel-elevation category's
 * symbol and font with an empty template. Copies come from the base copy constructor and then get
 * their template cleared. Deserialization restores state only through the base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class PanelElevationDimensionLabelSettings : DimensionElevationLabelSettings
{
    public PanelElevationDimensionLabelSettings()
    {
        InitializeDefaultValues();
    }

    public PanelElevationDimensionLabelSettings(PanelElevationDimensionLabelSettings settings)
        : base((DimensionElevationLabelSettings)settings)
    {
        // Copying never carries the source template over, because it is blanked here after the
        // base copy.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Assigned after base.InitializeDefaultValues, so the panel-elevation category wins over
        // any base-level symbol or font.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.PanelElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.PanelElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected PanelElevationDimensionLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
