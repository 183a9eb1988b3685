using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'kN - mm' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeKNMMConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeKNMMConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeKNMMConverter()
            : base(new Guid("{B31262E1-E47A-46B7-8345-D44D3E0E8C19}"), "kN - mm", "knmm")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeKNMMConverter _instance = new SuiteSchemeKNMMConverter();

    }
}
