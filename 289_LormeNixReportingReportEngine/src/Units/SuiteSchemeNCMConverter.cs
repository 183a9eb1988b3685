using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'N - cm' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeNCMConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeNCMConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeNCMConverter()
            : base(new Guid("{E8291D84-8881-4A8A-8016-0ED2254DD48B}"), "N - cm", "ncm")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeNCMConverter _instance = new SuiteSchemeNCMConverter();

    }
}
