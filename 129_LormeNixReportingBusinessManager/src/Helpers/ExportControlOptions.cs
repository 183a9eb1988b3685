/*
 * Holds the export switch for whether reporting settings are processed, which is off by default.
 */
namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public class ExportControlOptions
    {
        private bool _processReportingSettings;

        public bool ProcessReportingSettings
        {
            get { return _processReportingSettings; }
            set { _processReportingSettings = value; }
        }

        public ExportControlOptions()
        {
            _processReportingSettings = false;
        }
    }
}
