namespace Daldaren.ServiceInterfaces.SettingsUpdate
{
    using Interfaces;

    /// <summary>
    /// The base structure of an object that registers with the application 
    /// relative parameters service to aid in notifying objects of when properties are updated.
    /// 
    /// </summary>
    public interface IManagePropertiesUpdate
    {
        /// <summary>
        /// Called when an update has been received and an action must be taken
        /// </summary>
        /// <param name="setting">The update to operate on</param>
        void ApplicationSettingChanged(IDaldarenChangedApplicationSetting setting);

        /// <summary>
        /// Called with display properties that were updated and are this object's (see IsMyDisplayProperties).
        /// </summary>
        void DisplayPropertiesUpdated(LormeNix.DisplayProperties.IDisplayProperties updatedProperties);

        /// <summary>
        /// Whether the display properties are this object's (parts 020, 088, 210).
        /// </summary>
        bool IsMyDisplayProperties(LormeNix.DisplayProperties.IDisplayProperties properties);
    }
}
