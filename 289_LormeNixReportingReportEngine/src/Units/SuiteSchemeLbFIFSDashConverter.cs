using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - f-i-fs' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIFSDashConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIFSDashConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The "_d" key keeps this scheme separate from the tick variant, which uses "_t".
        /// </summary>
        private SuiteSchemeLbFIFSDashConverter()
            : base(new Guid("{61A38ACC-D6C2-48D8-AF98-DD799432A2D7}"), "lb - f-i-fs", "lbfifs_d")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIFSDashConverter _instance = new SuiteSchemeLbFIFSDashConverter();

    }
}
