using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.SortEngine.Logging;
using System;
using System.Xml.Serialization;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Manages the saving and loading of the sort sheme log settings.
    /// </summary>
    public class SortSchemeLogSettingsManager : ISortSchemeLogSettingsManager
    {
        #region Fields

        /// <summary>
        /// Holds the unique identifier of the sort sheme log settings.
        /// </summary>
        private readonly static Guid _sortSchemeLogSettingsId = new Guid("6CC8972D-2674-4525-9CAE-8656D3A1C854");

        #endregion Fields

        #region Events

        /// <summary>
        /// event indicating from and external source that there has been a change.
        /// </summary>
        public event EventHandler ChangeEvent;

        #endregion Events

        #region Methods

        /// <summary>
        /// Gets the settings.
        /// Returns new empty settings if there are no settings.
        /// </summary>
        public SortSchemeSettings Get()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SortSchemeSettings));
            // Settings are stored per user under the fixed identifier above.
            SortSchemeSettings loadedSettings = (SortSchemeSettings)UserSettingsManagerBC.Get(_sortSchemeLogSettingsId, serializer);
            if (loadedSettings == null)
            {
                // A null result is replaced with new empty settings, so callers never receive
                // null.
                loadedSettings = new SortSchemeSettings();
            }
            return loadedSettings;
        }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        public void Update(SortSchemeSettings settings)
        {
            // A null or empty Settings collection counts as no settings, so the stored entry is
            // deleted instead of saved empty.
            if (settings.Settings?.Count > 0)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SortSchemeSettings));
                UserSettingsManagerBC.Update(_sortSchemeLogSettingsId, settings, serializer);
            }
            else
            {
                // Delete the settings if there are no settings
                UserSettingsManagerBC.Delete(_sortSchemeLogSettingsId);
            }

            // Tell the listeners that the settings were changed
            if (ChangeEvent != null)
            {
                // Raised after both update and delete with a null sender; listeners should re-read
                // the settings through Get.
                ChangeEvent(null, new EventArgs());
            }
        }

        #endregion Methods
    }
}
