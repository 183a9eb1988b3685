using System;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Management.Settings
{
    /// <summary>
    /// Reads and writes Management's per-user settings: one row of the settings repository per user
    /// (owner type User), the settings serialized as XML. A user with no row gets new settings.
    /// The logged-in user's settings are kept once read, until refreshed.
    /// </summary>
    public class ManagementUserSettingsManager
    {
        /// <summary>
        /// The settings repository's id of Management's user settings.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("{5B0E2C6A-3F1D-4C8E-9A27-6D4E8B1F0C93}");

        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ManagementUserSettings));

        private ManagementUserSettings _currentUserSettings;

        /// <summary>
        /// The logged-in user's settings.
        /// </summary>
        public ManagementUserSettings CurrentUserSettings
        {
            get
            {
                if (_currentUserSettings == null)
                {
                    RefreshCurrentUserSettings();
                }

                return _currentUserSettings;
            }
        }

        /// <summary>
        /// Reads the logged-in user's settings again.
        /// </summary>
        public void RefreshCurrentUserSettings()
        {
            _currentUserSettings = GetManagementUserSettings(CurrentUserId);
        }

        /// <summary>
        /// Writes the logged-in user's settings as they are held.
        /// </summary>
        public void UpdateCurrentUserSettings()
        {
            UpdateManagementUserSettings(DataContextBuilder.DefaultContext, CurrentUserId, CurrentUserSettings);
        }

        /// <summary>
        /// The user's settings; new settings where the user has none stored.
        /// </summary>
        public ManagementUserSettings GetManagementUserSettings(Guid userId)
        {
            return SettingsManagerBC.Get(SettingsId, userId, _serializer) as ManagementUserSettings ?? new ManagementUserSettings();
        }

        public void UpdateManagementUserSettings(IDataContext context, Guid userId, ManagementUserSettings settings)
        {
            SettingsManagerBC.Update(context, SettingsId, SettingsOwnerType.User, userId, settings, _serializer);
        }

        private static Guid CurrentUserId => LogonAPI.Instance.CurrentlyLoggedInUserId;
    }
}
