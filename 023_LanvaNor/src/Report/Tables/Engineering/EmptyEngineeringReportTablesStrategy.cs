/*
 * Base engineering report table strategy in which all six Add*Table methods are virtual and return
 * null, so a subclass overrides only the tables it provides. The report information and member
 * data passed to the constructor are kept in public properties for those overrides to pass on.
 */
using LanvaNor.Models;
using LanvaNor.Tables;

namespace LanvaNor.Report.Tables.Engineering
{
    public class EmptyEngineeringReportTablesStrategy : IEngineeringReportTablesStrategy
    {
        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        public MemberReportData MemberReportData { get; set; }

        /// <summary>
        /// Both arguments are stored as given, with no null checks.
        /// </summary>
        public EmptyEngineeringReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData)
        {
            ReportGeneralInformation = reportGeneralInformation;
            MemberReportData = memberReportData;
        }

        public virtual TableStrategy AddErrorTable()
        {
            return null;
        }

        public virtual TableStrategy AddModificationFactorsTable()
        {
            return null;
        }
        public virtual TableStrategy AddProductDataTable()
        {
            return null;
        }
        public virtual TableStrategy AddGeneralDataTable()
        {
            return null;
        }
        public virtual TableStrategy AddLoadCasesTable()
        {
            return null;
        }
        public virtual TableStrategy AddMaximumValuesTable()
        {
            return null;
        }
    }
}
