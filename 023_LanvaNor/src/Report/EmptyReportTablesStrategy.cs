/*
 * Base table strategy in which every table hook is virtual and returns null by default. A concrete
 * report strategy derives from it and overrides only the tables its report contains, so adding a
 * hook here leaves existing subclasses working unchanged. The only state held is the shared
 * ReportGeneralInformation, which subclasses reach through base.ReportGeneralInformation when they
 * build their TableStrategy objects.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using core = AlveRen;

namespace LanvaNor.Report
{
    public class EmptyReportTablesStrategy : IReportTablesStrategy
    {
        /// <summary>
        /// Public setter, so this can be replaced after construction. Subclasses read it when each
        /// table is requested, not when they are constructed.
        /// </summary>
        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        /// <summary>
        /// Subclasses pass the report information through this constructor instead of setting the
        /// property themselves.
        /// </summary>
        public EmptyReportTablesStrategy(ReportGeneralInformation reportGeneralInformation)
        {
            ReportGeneralInformation = reportGeneralInformation;
        }

        /// <summary>
        /// Every hook from here on returns null unless a subclass overrides it.
        /// </summary>
        public virtual TableStrategy AddBearingsTable()
        {
            return null;
        }

        public virtual TableStrategy AddBracingsTable()
        {
            return null;
        }

        public virtual TableStrategy AddCautionsTable()
        {
            return null;
        }

        public virtual TableStrategy AddConnectionsTable()
        {
            return null;
        }

        public virtual TableStrategy AddSideLoadConnectionsTable()
        {
            return null;
        }

        public virtual TableStrategy AddRepairFlangeDetailsTable()
        {
            return null;
        }

        public virtual TableStrategy AddConstructionDetailsTable()
        {
            return null;
        }

        public virtual TableStrategy AddControlsTable()
        {
            return null;
        }

        public virtual TableStrategy AddLocationAnalysesTable()
        {
            return null;
        }

        public virtual TableStrategy AddDisclosureTable()
        {
            return null;
        }

        public virtual TableStrategy AddErrorTable()
        {
            return null;
        }

        public virtual TableStrategy AddFloorVibrationTable()
        {
            return null;
        }

        public virtual TableStrategy AddHolesTable()
        {
            return null;
        }

        public virtual TableStrategy AddLoadsTable()
        {
            return null;
        }

        public virtual TableStrategy AddMembersTable()
        {
            return null;
        }

        public virtual TableStrategy AddNotchTable()
        {
            return null;
        }

        public virtual TableStrategy AddNotesTable()
        {
            return null;
        }

        public virtual TableStrategy AddOpeningsTable()
        {
            return null;
        }

        public virtual TableStrategy AddSlopeTable()
        {
            return null;
        }

        public virtual TableStrategy AddUserNotesTable()
        {
            return null;
        }

        /// <summary>
        /// The member type is ignored here. An override can use it to choose the reactions layout.
        /// </summary>
        public virtual TableStrategy AddHorizontalReactionsTable(core.MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            return null;
        }

        /// <summary>
        /// As with horizontal reactions, the member type is only used by overrides.
        /// </summary>
        public virtual TableStrategy AddLateralReactionsTable(core.MemberPayload.DesignEngineMemberTypeEnum memberType)
        {
            return null;
        }

        public virtual TableStrategy AddCoverErrorTable()
        {
            return null;
        }

        public virtual TableStrategy AddMemberSummaryTable()
        {
            return null;
        }

        public virtual TableStrategy AddBeamPocketsTable()
        {
            return null;
        }

        public virtual TableStrategy AddProductListTable()
        {
            return null;
        }

        /// <summary>
        /// The vendor argument is unused in this default. An override can use it to build a
        /// separate list for each vendor.
        /// </summary>
        public virtual TableStrategy AddConnectorListTable(core.ConnectorVendorEnum vendor)
        {
            return null;
        }

        public virtual TableStrategy AddHorizontalSummaryTable()
        {
            return null;
        }
        /// <summary>
        /// Summary hooks also default to null, so only report strategies that override them produce
        /// summary tables.
        /// </summary>
        public virtual TableStrategy AddVerticalSummaryTable()
        {
            return null;
        }

        public virtual TableStrategy AddNotchSummaryTable()
        {
            return null;
        }

        public virtual TableStrategy AddRepairHoleDetailsTable()
        {
            return null;
        }

        public virtual TableStrategy AddHipOrValleyInputTable()
        {
            return null;
        }

        public virtual TableStrategy AddEquivalentLoadTable()
        {
            return null;
        }
    }
}
