using System.Linq;

using LormeNix.Reporting.BusinessManagers.Settings;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Singleton inherited from the base defaults helper that relates to our Composer.
    /// </summary>
    public class ComposerDefaultsSettings : BaseDefaultsSettings
    {
        /// <summary>
        /// Created on first access to Instance, which is when the constructor reads the database.
        /// Later accesses reuse that same instance and do not reload.
        /// </summary>
        private static ComposerDefaultsSettings _instance;

        /// <summary>
        /// Create and fetch initial settings from the DB.
        /// </summary>
        private ComposerDefaultsSettings() : base(ReportingSettingsManagerBC.ComposerDefaultsTargetId)
        {
        }

        /// <summary>
        /// Get the singleton instance for easier & consistent usage.
        /// </summary>
        public static ComposerDefaultsSettings Instance
        {
            get
            {
                // The first call pays for the database load in the base constructor. Every later
                // call returns the cached object.
                if (_instance == null)
                {
                    _instance = new ComposerDefaultsSettings();
                }
                return _instance;
            }
        }
    }
}
