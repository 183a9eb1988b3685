/*
 * Label settings for truss-elevation dimensions. Defaults are the base defaults, then the
 * truss-elevation symbol and font, then an empty template. Copies clear the template after the
 * base copy. DynamicToSpan is fixed, not configurable.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationDimensionLabelSettings : DimensionElevationLabelSettings
{
    /// <summary>
    /// Always returns true, and it has no setter or backing field, so it is neither stored by
    /// serialization nor changeable per instance.
    /// </summary>
    public bool DynamicToSpan
    {
        get
        {
            return true;
        }
    }

    public TrussElevationDimensionLabelSettings()
    {
        InitializeDefaultValues();
    }

    public TrussElevationDimensionLabelSettings(TrussElevationDimensionLabelSettings settings)
        : base((DimensionElevationLabelSettings)settings)
    {
        // Empties the template copied by the base, so copying never preserves it.
        InitializeNonUIDefaultValues();
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        // Follows the base call, so the truss-elevation values take precedence.
        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.TrussElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.TrussElevation);

        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
    }

    protected TrussElevationDimensionLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
