using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'kN - m BRAVERIA' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeKNMBCFConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeKNMBCFConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeKNMBCFConverter()
            : base(new Guid("{9EFDE30B-9664-4DE3-A93B-61ED5DF34550}"), "kN - m BRAVERIA", "knmbcf")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeKNMBCFConverter _instance = new SuiteSchemeKNMBCFConverter();
    }
}
