using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'kN - m' unit scheme (Sapphire name: Default Metric) for easy access
    /// </summary>
    internal class SuiteSchemeKNMConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeKNMConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeKNMConverter()
            : base(new Guid("{4935F7ED-C753-4601-98CA-729100742149}"), "kN - m", "knm")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeKNMConverter _instance = new SuiteSchemeKNMConverter();

    }
}
