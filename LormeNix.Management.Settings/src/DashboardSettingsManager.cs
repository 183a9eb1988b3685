using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// The signed-in user's dashboard settings in the settings repository, one row per user (no
    /// stored id can be had: a GUID of its own).
    /// </summary>
    public class DashboardSettingsManager
    {
        public static readonly Guid DashboardSettingsId = new Guid("{4E1F6B27-9C3A-4D85-B0E2-7A6C5D3F1948}");

        /// <summary>
        /// The user's settings; new ones where none are stored.
        /// </summary>
        public DashboardUserSettings GetSettings()
        {
            return SettingsManagerBC.Get<DashboardUserSettings>(DashboardSettingsId, LogonAPI.Instance.CurrentlyLoggedInUserId) ?? new DashboardUserSettings();
        }

        public void SaveSettings(DashboardUserSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            SettingsManagerBC.Update(DashboardSettingsId, SettingsOwnerType.User, LogonAPI.Instance.CurrentlyLoggedInUserId, settings);
        }
    }
}
