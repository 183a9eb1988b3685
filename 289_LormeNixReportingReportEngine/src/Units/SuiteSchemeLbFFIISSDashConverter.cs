using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - ff-ii-ss' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFFIISSDashConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFFIISSDashConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeLbFFIISSDashConverter()
            : base(new Guid("{D4AD2D2B-74C5-4E19-A381-22BC8439D5A1}"), "lb - ff-ii-ss", "lbffiiss_d")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFFIISSDashConverter _instance = new SuiteSchemeLbFFIISSDashConverter();

    }
}
