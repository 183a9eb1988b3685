using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'kN - cm' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeKNCMConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeKNCMConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeKNCMConverter()
            : base(new Guid("{5A78BAEA-EABC-4E4C-8628-9D2D27BC9EBA}"), "kN - cm", "kncm")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeKNCMConverter _instance = new SuiteSchemeKNCMConverter();

    }
}
