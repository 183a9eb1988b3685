using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'f i &quot; fs' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIFSTickConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIFSTickConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The escaped quote marks make the name lb - f'i''fs, which has to match the suite's name
        /// exactly.
        /// </summary>
        private SuiteSchemeLbFIFSTickConverter()
            : base(new Guid("{53FEEE3F-9A3B-45A1-A6D6-8D84B98CBB8F}"), "lb - f\'i\'\'fs", "lbfifs_t")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIFSTickConverter _instance = new SuiteSchemeLbFIFSTickConverter();

    }
}
