namespace Daldaren.ServiceInterfaces.SettingsUpdate
{
    #region Usings

    using LormeNix.DisplayProperties;

    #endregion Usings

    /// <summary>
    /// Custom interface that is used as a supplement to the <see cref="IDaldarenChangedApplicationSetting" />
    /// interface.  This interface orchestrates manager-level detection of all the updated properties.
    /// </summary>
    public interface IManagePropertiesChanged : IManagePropertiesUpdate
    {
        /// <summary>
        /// Called by the manager instance when the manager type in and of itself is being properly
        /// notified by the application settings service.
        /// </summary>
        void DisplayPropertiesChanged(IDisplayProperties updatedProperties);

        /// <summary>
        /// Called by the manager when all applications are notified and the entire system
        /// has appropriate support to refresh the caches or update the UI.  This is called
        /// reguardless of whether the associated application setting member got called.
        /// </summary>
        void ChangesNotificationsComplete();
    }

    /// <summary>
    /// Interface that can be asserted to objects that was previously registered as
    /// a <see cref="IDaldarenChangedApplicationSetting" />
    /// </summary>
    public interface IManagePropertiesUpdateComplete : IManagePropertiesUpdate
    {
        /// <summary>
        /// Called when all properties have been modified to the service manager
        /// </summary>
        void PropertyUpdatesComplete();
    }
}
