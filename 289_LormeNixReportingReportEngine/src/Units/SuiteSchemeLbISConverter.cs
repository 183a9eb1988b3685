using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - is' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbISConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbISConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeLbISConverter()
            : base(new Guid("{A6540053-E68E-479B-A695-9044A64AC4DD}"), "lb - is", "lbis")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbISConverter _instance = new SuiteSchemeLbISConverter();
    }
}
