using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'f i &quot; s' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFISTickConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFISTickConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The escaped quote marks make the name lb - f'i''s, which must match the suite's name
        /// exactly.
        /// </summary>
        private SuiteSchemeLbFISTickConverter()
            : base(new Guid("{9ABDF696-1A35-4707-A5DE-A9B9E0CD2A13}"), "lb - f\'i\'\'s", "lbfis_t")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFISTickConverter _instance = new SuiteSchemeLbFISTickConverter();

    }
}
