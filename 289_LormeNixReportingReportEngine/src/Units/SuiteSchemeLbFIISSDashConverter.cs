using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - f-ii-ss' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIISSDashConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIISSDashConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeLbFIISSDashConverter()
            : base(new Guid("{7C7965A9-BDDF-4228-8BE4-7E1B1608A6F6}"), "lb - f-ii-ss", "lbfiiss_d")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIISSDashConverter _instance = new SuiteSchemeLbFIISSDashConverter();

    }
}
