using System.Collections.Generic;

// The member report contracts that part 087's solids implement and part 186's member problem query
// reads (no part declares them): written from those callers, with only the members they name.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of member report an entity's design goes into.
    /// </summary>
    public enum MemberProblemReportType
    {
        Horizontal,
        Sloped,
        Pitched,
        Vertical,
        Wall,
        Header
    }

    /// <summary>
    /// What a member report is made with (the job and its debug setting).
    /// </summary>
    public interface IMemberReportArgs
    {
    }

    /// <summary>
    /// The report tables of one entity's report (a CollectionBase: part 186's report queries walk it
    /// as one).
    /// </summary>
    public partial class ReportTableCollection : System.Collections.CollectionBase, IEnumerable<IReportTable>
    {
    }

    /// <summary>
    /// An entity whose design has a member report.
    /// </summary>
    public partial interface IMemberReportable : IEntity, IDesignTag
    {
        MemberProblemReportType MemberProblemReportType { get; }

        /// <summary>
        /// The report tables of the entity's design, under the report id.
        /// </summary>
        ReportTableCollection GetMemberReportData(string id, IMemberReportArgs memberReportArgs);

        /// <summary>
        /// The messages the report prints, or null.
        /// </summary>
        string[] GetReportMessages();
    }
}
