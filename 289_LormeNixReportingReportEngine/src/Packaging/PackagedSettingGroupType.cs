namespace LormeNix.Reporting.ReportEngine.Packaging
{
    /// <summary>
    /// MainReport is 0, so an unset group type reads as a main report.
    /// </summary>
    public enum PackagedSettingGroupType
    {
        /// <summary>
        /// This setting group is a chain picker report.
        /// </summary>
        MainReport,
        /// <summary>
        /// This setting group is a subreport.
        /// </summary>
        Subreport,
        /// <summary>
        /// These settings apply to all the report types in a set of reports.
        /// </summary>
        Shared,
        /// <summary>
        /// This setting describes a report that is a report editor controlled report.
        /// </summary>
        CustomReportItem,
        /// <summary>
        /// This is the type of the command setting group defined for application and management of a system's processing commands.
        /// </summary>
        ProcessingCommand,
    }
}
