using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'CA-Imperial' unit scheme (Sapphire name: Canadian Imperial) for easy access
    /// </summary>
    internal class SuiteCanadianSchemeImperialConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteCanadianSchemeImperialConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Here the short key puts an underscore where the scheme name has a hyphen.
        /// </summary>
        private SuiteCanadianSchemeImperialConverter()
            : base(new Guid("{89412b63-1773-4c5b-ac23-66baa248c06b}"), "CA-Imperial", "CA_Imperial")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteCanadianSchemeImperialConverter _instance = new SuiteCanadianSchemeImperialConverter();

    }
}
