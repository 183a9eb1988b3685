using System.Linq;

using LormeNix.Reporting.BusinessManagers.Settings;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Singleton inherited from the base defaults helper that relates to our Designer.
    /// </summary>
    public class DesignerDefaultsSettings : BaseDefaultsSettings
    {
        private static DesignerDefaultsSettings _instance;

        /// <summary>
        /// Create and fetch initial settings from the DB.
        /// </summary>
        private DesignerDefaultsSettings() : base(ReportingSettingsManagerBC.DesignerDefaultsTargetId)
        {
        }

        /// <summary>
        /// Get the singleton instance for easier & consistent usage.
        /// </summary>
        public static DesignerDefaultsSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DesignerDefaultsSettings();
                }
                return _instance;
            }
        }
    }
}
