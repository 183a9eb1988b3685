/*
 * Reads the feature-suppression settings for an owner and returns the result of Clone on them. If
 * the owner has no settings yet, a default FeatureSuppressionSettings is written and then read
 * back. HandleSuppressionSettingCheckboxes turns a checkbox state into the SuppressionTypes flags:
 * an inactive feature gets its suppression bits set, and an active feature gets them cleared.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;

namespace LormeNix.Admin.UI.Shared
{
    public class FeatureSuppressionUIHelper
    {
        public static FeatureSuppressionSettings GetFeatureSuppressionSetting(Guid ownerId, SettingsOwnerType ownerType)
        {
            FeatureSuppressionSettings settings = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, ownerId, true);
            if (settings == null)
            {
                // Stores new default settings under the given owner type and id, then fetches them
                // again so the returned object comes from the settings store.
                SettingsManagerBC.Update<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, ownerType, ownerId, new FeatureSuppressionSettings());
                settings = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, ownerId, true).Clone() as FeatureSuppressionSettings;
            }
            return settings.Clone() as FeatureSuppressionSettings;
        }

        public static void HandleSuppressionSettingCheckboxes(bool isActive, FeatureSuppressionTypes suppressionTypes, FeatureSuppressionSettings setting)
        {
            // Each branch runs only when the flags are not already in the wanted state, so calling
            // this again with the same arguments changes nothing.
            if (!isActive && !setting.SuppressionTypes.HasFlag(suppressionTypes))
            {
                setting.SuppressionTypes = setting.SuppressionTypes | suppressionTypes;
            }
            else if (isActive && setting.SuppressionTypes.HasFlag(suppressionTypes))
            {
                // XOR clears the bits here because HasFlag has just confirmed that all of them are
                // set. For example, 0110 with type 0010 becomes 0100.
                setting.SuppressionTypes = setting.SuppressionTypes ^ suppressionTypes;
            }
        }
    }
}
