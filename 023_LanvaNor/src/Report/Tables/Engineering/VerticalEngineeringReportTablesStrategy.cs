/*
 * Supplies vertical-member table strategies for general data, product data, modification factors,
 * load cases and maximum values. The error table comes from EngineeringReportTablesStrategy. Each
 * override returns a new strategy filled with this object's member data and report information.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.EngineeringTables;

namespace LanvaNor.Report.Tables.Engineering
{
    public class VerticalEngineeringReportTablesStrategy : EngineeringReportTablesStrategy
    {
        /// <summary>
        /// Both arguments go straight to the base constructor, which sets the properties the
        /// overrides copy.
        /// </summary>
        public VerticalEngineeringReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData)
            : base(reportGeneralInformation, memberReportData) { }

        /// <summary>
        /// General data uses the shared GeneralDataStrategy. The other four tables here use
        /// vertical-specific strategy classes.
        /// </summary>
        public override TableStrategy AddGeneralDataTable()
        {
            return new GeneralDataStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        public override TableStrategy AddProductDataTable()
        {
            return new VerticalProductDataStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        /// <summary>
        /// Unlike the horizontal strategy, which uses the shared ModificationFactorsStrategy, this
        /// one returns a vertical-specific strategy.
        /// </summary>
        public override TableStrategy AddModificationFactorsTable()
        {
            return new VerticalModificationFactorsStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        /// <summary>
        /// Load cases and maximum values likewise use vertical variants rather than the shared
        /// strategies used for horizontal members.
        /// </summary>
        public override TableStrategy AddLoadCasesTable()
        {
            return new VerticalLoadCasesStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        public override TableStrategy AddMaximumValuesTable()
        {
            return new VerticalMaximumValuesStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }
    }
}
