using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'N - mm' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeNMMConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeNMMConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeNMMConverter()
            : base(new Guid("{EF62BBFA-8AE7-4FE6-95C6-FC4079CC2C84}"), "N - mm", "nmm")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeNMMConverter _instance = new SuiteSchemeNMMConverter();

    }
}
