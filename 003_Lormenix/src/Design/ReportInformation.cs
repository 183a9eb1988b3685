using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// What a member's report prints besides its design: the project file and job, and the member's
    /// label, tag, level and product.
    /// </summary>
    public interface IReportInformation
    {
        ReportFileInformation ReportInfo { get; }

        MemberReportInformation MemberInfo { get; }
    }

    /// <summary>
    /// The project file a report comes from, and its job information by field name ("Job Name",
    /// "Job Address", "City", …).
    /// </summary>
    public sealed class ReportFileInformation
    {
        public string FileName { get; set; }

        public string FileLocation { get; set; }

        public IDictionary<string, string> JobInfoCollection { get; set; }
    }

    /// <summary>
    /// The member a report is for.
    /// </summary>
    public sealed class MemberReportInformation
    {
        public string Label { get; set; }

        public string DesignTag { get; set; }

        public string Level { get; set; }

        public string SelectedProductName { get; set; }
    }

    /// <summary>
    /// The report information of a member, with the loads consolidated on it.
    /// </summary>
    public sealed class ReportInformation : IReportInformation
    {
        public ReportInformation(ReportFileInformation reportInfo, MemberReportInformation memberInfo, IEnumerable<ConsolidatedLoadInformation> consolidatedLoads)
        {
            ReportInfo = reportInfo;
            MemberInfo = memberInfo;
            ConsolidatedLoadCollection = new List<ConsolidatedLoadInformation>(consolidatedLoads);
        }

        public ReportFileInformation ReportInfo { get; private set; }

        public MemberReportInformation MemberInfo { get; private set; }

        public IEnumerable<ConsolidatedLoadInformation> ConsolidatedLoadCollection { get; private set; }
    }

    /// <summary>
    /// A member's design solution with what its report prints.
    /// </summary>
    public sealed class ReportDetails
    {
        public ReportDetails(IDesignSolution solution, IReportInformation reportInfo)
        {
            Solution = solution;
            ReportInfo = reportInfo;
        }

        public IDesignSolution Solution { get; private set; }

        public IReportInformation ReportInfo { get; private set; }
    }
}
