using LormeNix.Infrastructure.Entity;
using LormeNix.Settings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Base class for editing the display settings of the system
    /// </summary>
    public abstract class DisplaySettingsPlugin : DisplaySettingsPluginBase, ICommonJobSettings, IModelInstantiatedSettings
    {
    }

    /// <summary>
    /// Base class for editing facility specific settings
    /// </summary>
    /// <remarks>
    /// Settings should be added to your constructor
    /// <code>
    /// public YourClass()
    ///   :base()
    /// {
    ///   DisplaySettings.Add(YourSettingsEntity.Settings, YourUISetting);
    /// }
    /// </code>
    /// After this base will handle the settings being displayed in the property grid and saving back
    /// the settings
    /// The design time of UI system settings should:
    /// * Set the new settings and all UI elements that directly interact with it to read-only and disabled
    /// * Determine an anti-corrosion layer (e.g. formed by UI with UIController) that sits between the UI and system facing side of the UI settings object
    ///   * This anti-corrosion will directly interact with the system version (if applicable)
    ///   
    /// UI wrapper settings should never interact directly with the system settings. This is because the wrapper, through IDisplaySettingProxy
    /// will displayed in the property grid, with its components displayed recursively (e.g. own properties with the components properties below it)
    /// Having a direct reference would result in the direct reference displayed as well
    /// </remarks>
    public abstract class DisplayFacilitySettingsPlugin : DisplaySettingsPluginBase, ICommonFacilitySettings
    {
    }
}
