/*
 * Assembles the list of report tables for one report from a tables strategy. Each constructor sets
 * only its own strategy field, so GetReportTables needs an engine built with the standard strategy
 * and GetEngineeringReportTables one built with the engineering strategy; the other field stays
 * null. Both methods ask for an error table first. If it is non-null, it alone makes up the
 * report. Otherwise every table method is called in a fixed sequence and each result is handed to
 * AddTable.
 */
using LanvaNor.Report;
using LanvaNor.Report.Tables.Engineering;
using LanvaNor.Tables;
using AlveRen;
using LanvaNor.Models;

namespace LanvaNor
{
    public class ReportTablesEngine
    {
        private IReportTablesStrategy strategy;
        private IEngineeringReportTablesStrategy engineeringStrategy;

        public ReportTablesEngine(IReportTablesStrategy pStrategy)
        {
            this.strategy = pStrategy;
        }

        public ReportTablesEngine(IEngineeringReportTablesStrategy pEngineeringStrategy)
        {
            this.engineeringStrategy = pEngineeringStrategy;
        }

        public ReportTables GetReportTables()
        {
            // The report information comes from the strategy itself, so the same strategy must
            // serve both the header data and every table.
            var t = new ReportTables(this.strategy.ReportGeneralInformation);

            // Asked for before anything else, because a non-null error table decides that none of
            // the other tables is built.
            var errorTable = strategy.AddErrorTable();
            if (errorTable == null)
            {
                t.AddTable(strategy.AddCoverErrorTable());
                t.AddTable(strategy.AddMemberSummaryTable());
                t.AddTable(strategy.AddHipOrValleyInputTable());
                // These two calls pass kUnknown. The same two table methods run again further down
                // with kSolidColumn, so reactions can appear at two separate places in the
                // sequence depending on member type.
                t.AddTable(strategy.AddHorizontalReactionsTable(MemberPayload.DesignEngineMemberTypeEnum.kUnknown));
                t.AddTable(strategy.AddLateralReactionsTable((MemberPayload.DesignEngineMemberTypeEnum.kUnknown)));
                t.AddTable(strategy.AddLoadsTable());
                t.AddTable(strategy.AddEquivalentLoadTable());
                t.AddTable(strategy.AddHolesTable());
                t.AddTable(strategy.AddBracingsTable());
                t.AddTable(strategy.AddHorizontalReactionsTable(MemberPayload.DesignEngineMemberTypeEnum.kSolidColumn));
                t.AddTable(strategy.AddLateralReactionsTable(MemberPayload.DesignEngineMemberTypeEnum.kSolidColumn));
                // The calls in this block run one after another in source order. Moving a call
                // changes where its table sits in the sequence given to AddTable.
                t.AddTable(strategy.AddControlsTable());
                t.AddTable(strategy.AddLocationAnalysesTable());
                t.AddTable(strategy.AddNotchSummaryTable());
                t.AddTable(strategy.AddBearingsTable());
                t.AddTable(strategy.AddOpeningsTable());
                t.AddTable(strategy.AddBeamPocketsTable());
                t.AddTable(strategy.AddMembersTable());
                t.AddTable(strategy.AddFloorVibrationTable());
                t.AddTable(strategy.AddSlopeTable());
                t.AddTable(strategy.AddProductListTable());
                // The connector list is requested once per vendor value, giving one connector
                // table call for each of the two vendors.
                t.AddTable(strategy.AddConnectorListTable(AlveRen.ConnectorVendorEnum.kSimpsonStrongTie));
                t.AddTable(strategy.AddConnectorListTable(AlveRen.ConnectorVendorEnum.kUSPStructuralConnectors));
                t.AddTable(strategy.AddCautionsTable());
                t.AddTable(strategy.AddNotesTable());
                t.AddTable(strategy.AddUserNotesTable());
                t.AddTable(strategy.AddNotchTable());
                t.AddTable(strategy.AddConnectionsTable());
                t.AddTable(strategy.AddSideLoadConnectionsTable());
                t.AddTable(strategy.AddRepairFlangeDetailsTable());
                t.AddTable(strategy.AddRepairHoleDetailsTable());
                t.AddTable(strategy.AddConstructionDetailsTable());
                t.AddTable(strategy.AddHorizontalSummaryTable());
                t.AddTable(strategy.AddVerticalSummaryTable());
                t.AddTable(strategy.AddDisclosureTable());

            } 
            else 
            {
                // The error table is added on its own, with none of the normal tables.
                t.AddTable(errorTable);
            }

            return t;
        }

        /// <summary>
        /// Uses only engineeringStrategy, so it is valid only on an engine made with the
        /// engineering constructor.
        /// </summary>
        public ReportTables GetEngineeringReportTables()
        {
            ReportTables tables = new ReportTables(this.engineeringStrategy.ReportGeneralInformation);

            var errorTable = engineeringStrategy.AddErrorTable();
            // As in the standard report, an error table replaces the whole report.
            if (errorTable == null)
            {
                // Five tables make up the engineering report, added in this order: general data,
                // product data, modification factors, maximum values, then load cases.
                tables.AddTable(engineeringStrategy.AddGeneralDataTable());
                tables.AddTable(engineeringStrategy.AddProductDataTable());
                tables.AddTable(engineeringStrategy.AddModificationFactorsTable());
                tables.AddTable(engineeringStrategy.AddMaximumValuesTable());
                tables.AddTable(engineeringStrategy.AddLoadCasesTable());
            }
            else
            {
                tables.AddTable(errorTable);
            }

            return tables;
        }
    }
}
