using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - FT' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFTConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFTConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeLbFTConverter()
            : base(new Guid("{68AA6BA7-A2DF-4A06-9418-2164679C9F31}"), "lb - FT", "lbFT")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFTConverter _instance = new SuiteSchemeLbFTConverter();

    }
}
