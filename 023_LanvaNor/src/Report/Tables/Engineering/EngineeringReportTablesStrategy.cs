/*
 * Engineering report table set that adds an error table on top of
 * EmptyEngineeringReportTablesStrategy, working from the member data it was built with.
 */
using System.Linq;
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Utils;
using AlveRen;

namespace LanvaNor.Report.Tables.Engineering
{
    public abstract class EngineeringReportTablesStrategy : EmptyEngineeringReportTablesStrategy
    {
        public EngineeringReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData)
            : base(reportGeneralInformation, memberReportData)
        {
            this.MemberReportData = memberReportData;
        }

        /// <summary>
        /// Returns an error table only when the solution has no raw control values and
        /// SolutionUtils reports at least one error; otherwise it returns null. The errors are
        /// fetched a second time to fill the table.
        /// </summary>
        public override TableStrategy AddErrorTable()
        {
            TableStrategy errorTableStrategy = null;

            if (this.MemberReportData.Solution.rawControlValuesColl.Count == 0 &&
                SolutionUtils.GetMemberSolutionErrors(this.MemberReportData.Solution).Any())
            {
                errorTableStrategy = new ValidationErrorsStrategy
                {
                    Errors = SolutionUtils.GetMemberSolutionErrors(this.MemberReportData.Solution),
                };
            }

            return errorTableStrategy;
        }
    }
}
