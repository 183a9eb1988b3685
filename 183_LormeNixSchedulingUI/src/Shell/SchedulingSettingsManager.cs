using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Scheduling.UI.Shell
{
    /// <summary>
    /// The signed-in user's scheduling shell layout in the settings repository, one row per user
    /// (no stored id can be had: a GUID of its own), as the dashboard's settings are kept.
    /// </summary>
    public class SchedulingSettingsManager
    {
        public static readonly Guid SchedulingSettingsId = new Guid("{9B2D4C71-3E58-4A6F-8C19-5F0E7D2A6B43}");

        /// <summary>
        /// The user's settings; new ones (no layout) where none are stored.
        /// </summary>
        public DockingUserSettings GetSettings()
        {
            return SettingsManagerBC.Get<DockingUserSettings>(SchedulingSettingsId, LogonAPI.Instance.CurrentlyLoggedInUserId) ?? new DockingUserSettings();
        }

        public void SaveSettings(DockingUserSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            SettingsManagerBC.Update(SchedulingSettingsId, SettingsOwnerType.User, LogonAPI.Instance.CurrentlyLoggedInUserId, settings);
        }
    }
}
