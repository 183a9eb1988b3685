using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - fis' unit scheme (Sapphire name: Default Imperial) for easy access
    /// </summary>
    internal class SuiteSchemeLbFISConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFISConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The identifier stays fixed so that saved choices still map to this scheme.
        /// </summary>
        private SuiteSchemeLbFISConverter()
            : base(new Guid("{8FA7CCB5-D51A-48CF-957C-7A707E8A46B7}"), "lb - fis", "lbfis")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFISConverter _instance = new SuiteSchemeLbFISConverter();

    }
}
