/*
 * Base for member table strategies. It adds the error table, which is shown only when the member's
 * solution is missing or has no raw control values. Subclasses add the other tables from
 * MemberReportData and the wind-calculation properties.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Utils;
using AlveRen;
using System.Collections.Generic;
using System.Linq;
using core = AlveRen;
using Resources;

namespace LanvaNor.Report
{
    public abstract class MemberReportTablesStrategy : EmptyReportTablesStrategy
    {
        public MemberReportData MemberReportData { get; set; }
        public core.WallFrontBackPressureCalculationNBCC WindCalculation { get; set; }
        public core.WallFrontBackPressureCalculationUS WindCalculationUS { get; set; }

        public MemberReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData) : base(reportGeneralInformation)
        {
            this.MemberReportData = memberReportData;
        }

        public override TableStrategy AddErrorTable()
        {
            // A solution with control values counts as analysed, so no error table is shown even
            // if errors are present.
            if (this.MemberReportData.Solution is not null && this.MemberReportData.Solution.rawControlValuesColl.Count != 0)
            {
                return null;
            }
            TableStrategy strategy = null;
            List<string> errors = new List<string>();
            if (MemberReportData.Solution is not null)
            {
                // A solution with no control values is expected to explain why through its error
                // list.
                errors = SolutionUtils.GetMemberSolutionErrors(MemberReportData.Solution);
            }
            else
            {
                // With no solution at all there are no errors to read, so a generic message from
                // the resource string is used.
                errors.Add(string.Format(Web.SorryThereWasAnError, "(555)555-0100", "support@vendor.example"));
            }
            // An empty error list gives null, so no error table is added.
            if (errors.Any())
            {
                strategy = new ValidationErrorsStrategy()
                {
                    Errors = errors
                };
            }

            return strategy;
        }
    }
}
