using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'kgs' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeKGSConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeKGSConverter Instance
        {
            get { return _instance; }
        }
        
        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeKGSConverter()
            : base(new Guid("{FAC24376-F02C-4021-B7A5-AD823DE830BE}"), "kgs", "kgs")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeKGSConverter _instance = new SuiteSchemeKGSConverter();
    }
}
