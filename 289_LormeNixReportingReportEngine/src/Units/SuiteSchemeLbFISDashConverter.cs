using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - f-i-s' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFISDashConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFISDashConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The dashed name and key must stay separate from 'lb - fis', which has its own
        /// identifier.
        /// </summary>
        private SuiteSchemeLbFISDashConverter()
            : base(new Guid("{C220911D-49C2-470D-AAE3-4560961FE841}"), "lb - f-i-s", "lbfis_d")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFISDashConverter _instance = new SuiteSchemeLbFISDashConverter();

    }
}
