using System;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The settings of the logged-in user: the settings repository's rows owned by the user, read
    /// and written through <see cref="SettingsManagerBC"/> with the serializer of their type.
    /// </summary>
    public static class UserSettingsManagerBC
    {
        /// <summary>
        /// The current user's setting, or null where he has none.
        /// </summary>
        public static object Get(Guid settingsId, XmlSerializer serializer)
        {
            return SettingsManagerBC.Get(settingsId, CurrentUserId, serializer);
        }

        public static void Update(Guid settingsId, object settings, XmlSerializer serializer)
        {
            SettingsManagerBC.Update(settingsId, SettingsOwnerType.User, CurrentUserId, settings, serializer);
        }

        /// <summary>
        /// Removes the current user's setting.
        /// </summary>
        public static void Delete(Guid settingsId)
        {
            SettingsManagerBC.Delete(settingsId, CurrentUserId);
        }

        private static Guid CurrentUserId => LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId;
    }
}
