/*
 * Contract for producing the tables of a member report. Each Add method builds one table and
 * returns it as a TableStrategy. The Cover region groups the summary and error tables meant for a
 * cover page.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using AlveRen;

namespace LanvaNor
{
    public interface IReportTablesStrategy
    {
        #region fields & properties

        /// <summary>
        /// Shared context for every Add method, since none of them takes report data as a
        /// parameter.
        /// </summary>
        ReportGeneralInformation ReportGeneralInformation { get; set; }

        #endregion

        #region public methods

        TableStrategy AddErrorTable();

        TableStrategy AddHipOrValleyInputTable();

        /// <summary>
        /// Unlike most Add methods, the reaction tables take the design-engine member type as an
        /// argument instead of reading it from the shared context.
        /// </summary>
        TableStrategy AddHorizontalReactionsTable(MemberPayload.DesignEngineMemberTypeEnum memberType);

        TableStrategy AddLateralReactionsTable(MemberPayload.DesignEngineMemberTypeEnum memberType);

        TableStrategy AddLoadsTable();

        TableStrategy AddEquivalentLoadTable();

        TableStrategy AddBracingsTable();

        TableStrategy AddControlsTable();

        TableStrategy AddLocationAnalysesTable();

        TableStrategy AddHolesTable();

        TableStrategy AddBearingsTable();

        TableStrategy AddOpeningsTable();

        TableStrategy AddBeamPocketsTable();

        TableStrategy AddMembersTable();

        TableStrategy AddFloorVibrationTable();

        TableStrategy AddSlopeTable();

        TableStrategy AddProductListTable();

        /// <summary>
        /// The connector vendor is chosen by the caller, so the vendor does not come from the
        /// shared context.
        /// </summary>
        TableStrategy AddConnectorListTable(ConnectorVendorEnum vendor);

        TableStrategy AddCautionsTable();

        TableStrategy AddNotesTable();

        TableStrategy AddUserNotesTable();
        
        TableStrategy AddNotchTable();

        TableStrategy AddConnectionsTable();

        TableStrategy AddSideLoadConnectionsTable();

        TableStrategy AddRepairFlangeDetailsTable();

        TableStrategy AddDisclosureTable();

        TableStrategy AddConstructionDetailsTable();

        #region Cover

        /// <summary>
        /// Kept apart from AddErrorTable above; the two are separate members of the interface.
        /// </summary>
        TableStrategy AddCoverErrorTable();

        TableStrategy AddMemberSummaryTable();

        TableStrategy AddHorizontalSummaryTable();

        TableStrategy AddVerticalSummaryTable();

        TableStrategy AddNotchSummaryTable();

        TableStrategy AddRepairHoleDetailsTable();

        #endregion

        #endregion
    }
}
