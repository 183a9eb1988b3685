using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'f i &quot; f' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIFTickConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIFTickConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// The escaped quote marks make the name lb - f'i''f, which has to match the suite's name
        /// exactly.
        /// </summary>
        private SuiteSchemeLbFIFTickConverter()
            : base(new Guid("{32B941A1-2888-4E8B-8974-796F97E475C5}"), "lb - f\'i\'\'f", "lbfif_t")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIFTickConverter _instance = new SuiteSchemeLbFIFTickConverter();

    }
}
