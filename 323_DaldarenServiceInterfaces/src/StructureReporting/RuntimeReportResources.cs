using System.Collections.Generic;
using System.Linq;

// The report resources the program offers at run time (part 332's report data validation lists
// them): written from their callers; no part declares them.
namespace Daldaren.Shared.Reports
{
    /// <summary>
    /// The kinds of report resource: the ActiveX query reports that part 332's report data
    /// validation skips, and the reporting engine's schemes and report definitions that part 172's
    /// launcher offers (its ReportItem.Type). One enum, in the namespace both parts import.
    /// </summary>
    public enum ReportResourceType
    {
        ActiveXQueryReport,
        SCHEME,
        REPORTDEFINITION
    }
}

namespace Daldaren.ServiceManager.Reporting
{
    using Daldaren.Shared.Reports;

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
