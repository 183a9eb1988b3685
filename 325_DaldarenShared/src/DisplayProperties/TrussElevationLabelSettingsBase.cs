/*
 * Common base for truss-elevation label settings. Defaults run the LabelSettingsBase defaults
 * first, then the truss-elevation symbol and font. After those come the non-UI defaults: an empty
 * template, labels and leaders shown, not pinned, and narrow-arrow leader ends. A copy reapplies
 * only the non-UI defaults after the base copy, and deserialization applies none.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public abstract class TrussElevationLabelSettingsBase : LabelSettingsBase
{
    protected TrussElevationLabelSettingsBase()
    {
        // This is a virtual call from a constructor, so any subclass override runs before the
        // subclass's own constructor body.
        InitializeDefaultValues();
    }

    protected TrussElevationLabelSettingsBase(TrussElevationLabelSettingsBase settings)
        : base(settings)
    {
        // After the base copy, this resets template, suppression, pinning and leader end style, so
        // copies never keep the source's values for these.
        InitializeNonUIDefaultValues();
    }

    protected virtual void InitializeNonUIDefaultValues()
    {
        Template = string.Empty;
        SuppressLabels = false;
        SuppressLeaders = false;
        IsPinned = false;
        LeaderEndStyle = EndStyles.NarrowArrow;
    }

    public override void InitializeDefaultValues()
    {
        base.InitializeDefaultValues();

        Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.TrussElevation);
        Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.TrussElevation);

        InitializeNonUIDefaultValues();
    }

    protected TrussElevationLabelSettingsBase(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
