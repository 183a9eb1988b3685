namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum TitlePositionEnum
    {
        // should retain the order of the elements as is, since RDL class uses index of the enum
        Center,
        /// <summary>
        /// Center is 0, Near is 1 and Far is 2, and these indices are what the RDL class reads.
        /// </summary>
        Near,
        Far
    }
}
