using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'lb - FID' unit scheme for easy access
    /// </summary>
    internal class SuiteSchemeLbFIDConverter : BaseSuiteSchemeUnitsConverter
    {
        public static SuiteSchemeLbFIDConverter Instance
        {
            get { return _instance; }
        }

        #region Constructor(s)

        /// <summary>
        /// Name and key must match the suite's scheme of the same name.
        /// </summary>
        private SuiteSchemeLbFIDConverter()
            : base(new Guid("{E8EF3DD4-3BC3-4602-A3DC-371F18BFDD4B}"), "lb - FID", "lbFID")
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        private static SuiteSchemeLbFIDConverter _instance = new SuiteSchemeLbFIDConverter();

    }
}
