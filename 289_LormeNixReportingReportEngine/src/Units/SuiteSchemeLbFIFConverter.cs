using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - fif' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIFConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIFConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite scheme; the key is the name without spaces or hyphens.
        /// </summary>
        private SuiteSchemeLbFIFConverter()
            : base(new Guid("{9B307B3C-51FD-43DD-9F1B-8371485607C8}"), "lb - fif", "lbfif")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIFConverter _instance = new SuiteSchemeLbFIFConverter();

    }
}
