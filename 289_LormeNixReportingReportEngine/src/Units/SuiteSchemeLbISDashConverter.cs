using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - i-s' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbISDashConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbISDashConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Its identifier is separate from the plain 'lb - is' scheme.
        /// </summary>
        private SuiteSchemeLbISDashConverter()
            : base(new Guid("{AA94C7A6-5A3E-41A0-847F-5412AA5166BB}"), "lb - i-s", "lbis_d")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbISDashConverter _instance = new SuiteSchemeLbISDashConverter();

    }
}
