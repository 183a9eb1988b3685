/*
 * Supplies horizontal-member table strategies for modification factors, product data, load cases
 * and maximum values. The general data and error tables come from EngineeringReportTablesStrategy.
 * Each override builds a new strategy per call, filled with this object's member data and report
 * information.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.EngineeringTables;

namespace LanvaNor.Report.Tables.Engineering
{
    public class HorizontalEngineeringReportTablesStrategy : EngineeringReportTablesStrategy
    {
        /// <summary>
        /// Both arguments go straight to the base constructor, which sets the properties the
        /// overrides copy.
        /// </summary>
        public HorizontalEngineeringReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData)
            : base(reportGeneralInformation, memberReportData) { }

        public override TableStrategy AddModificationFactorsTable()
        {
            return new ModificationFactorsStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        /// <summary>
        /// Product data is the one table here with a horizontal-specific strategy. The other three
        /// use shared strategy classes.
        /// </summary>
        public override TableStrategy AddProductDataTable()
        {
            return new HorizontalProductDataStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        public override TableStrategy AddLoadCasesTable()
        {
            return new LoadCasesStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

        public override TableStrategy AddMaximumValuesTable()
        {
            return new MaximumValuesStrategy
            {
                MemberReportData = MemberReportData,
                ReportGeneralInformation = ReportGeneralInformation
            };
        }

    }
}
