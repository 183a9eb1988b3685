using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'CA-Metric' unit scheme (Sapphire name: Canadian Metric) for easy access
    /// </summary>
    internal class SuiteCanadianSchemeMetricConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteCanadianSchemeMetricConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Here the short key puts an underscore where the scheme name has a hyphen.
        /// </summary>
        private SuiteCanadianSchemeMetricConverter()
            : base(new Guid("{41e28aa1-d2bc-47d9-981a-b32dbd699a5e}"), "CA-Metric", "CA_Metric")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteCanadianSchemeMetricConverter _instance = new SuiteCanadianSchemeMetricConverter();

    }
}
