using System.Collections.Generic;
using System.Linq;

// The report resources the program offers at run time (part 332's report data validation lists
// them): written from their callers; no part declares them.
namespace Daldaren.ServiceManager.Reporting
{
    /// <summary>
    /// The kinds of report resource.
    /// </summary>
    public enum ReportResourceType
    {
        ActiveXQueryReport
    }

    /// <summary>
    /// What a report command does with the report.
    /// </summary>
    public enum ReportCommandTypeEnum
    {
        Preview
    }

    /// <summary>
    /// A report (or report scheme) the program can run.
    /// </summary>
    public class RuntimeReportResourceData
    {
        public string Name { get; set; }

        public ReportResourceType ResourceType { get; set; }

        public ReportCommandTypeEnum CommandType { get; set; }

        /// <summary>
        /// Whether running the report opens its preview window.
        /// </summary>
        public bool LaunchPreview { get; set; }
    }

    /// <summary>
    /// A category of the program's reports.
    /// </summary>
    public class RuntimeCategoryResourceData
    {
        public string Name { get; set; }

        public List<RuntimeReportResourceData> ContainedReports { get; } = new List<RuntimeReportResourceData>();

        public bool ContainsSchemes => ContainedReports.Any();
    }
}
