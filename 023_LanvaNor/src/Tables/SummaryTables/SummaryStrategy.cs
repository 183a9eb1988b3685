/*
 * Shared helpers for summary tables: they indent row names and turn a member solution's control
 * values into cell text. Each lookup filters sol.rawControlValuesColl by compliance type and
 * returns "-" when nothing matches, so a missing check shows a dash instead of failing. Solution
 * must be set before GetSolution is called, because it supplies the collection that member
 * solutions are looked up in.
 */
#region Using Directives

using System.Linq;

using LanvaNor.Themes;
using LanvaNor.Utils;

using AlveRen;
using RenteVio;

using MigraDocCore.DocumentObjectModel.Tables;

using Resources;

#endregion

namespace LanvaNor.Tables.SummaryTables
{
    public abstract class SummaryStrategy : TableStrategy
    {
        /// <summary>
        /// Holds the solutionColl that GetSolution searches. It is used without a null check.
        /// </summary>
        public SolutionHeader Solution { get; set; }

        #region Help Functions

        /// <summary>
        /// The 6-point size is applied to the whole row, not just cell 0. The indent counts
        /// millimetres, so depth 3 gives a 3 mm left indent.
        /// </summary>
        protected void SetName(Row row, string value, int indent)
        {
            row.Format.Font.Size = MigraDocCore.DocumentObjectModel.Unit.FromPoint(6);
            row[0].AddParagraph(value).Format.LeftIndent = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(indent);
        }

        protected void SetFolder(Row row, string value, int indent)
        {
            SetName(row, value, indent);
            // Merging four cells to the right makes the folder name span five columns.
            row[0].MergeRight = 4;
        }

        protected string Percent(Solution sol, ControlValueDO.ComplianceTypeEnum controlType)
        {
            // Find returns only the first matching control. Any later controls of the same type
            // are ignored here, unlike in GetWorstCase, which considers them all.
            var control = sol.rawControlValuesColl.Find(x => x.complianceType == controlType);
            if (control == null)
            {
                return "-";
            }

            return LanguageUtils.GetPercentAllowable(control.percentAllowable).Replace(" ", string.Empty);
        }

        protected string Value(Solution sol, ControlValueDO.ComplianceTypeEnum controlType)
        {
            var control = sol.rawControlValuesColl.Find(x => x.complianceType == controlType);
            if (control == null)
            {
                return "-";
            }

            return UnitUtils.GetControlValue(control, ReportGeneralInformation.IsMetric, false);
        }

        /// <summary>
        /// Examples: bearing controls at 40 and 75 percent give 75. Uplift values of -2.5 and -1.0
        /// give -2.5, because the minimum is taken. A minimum of exactly 0 and any other compliance
        /// type both give "-".
        /// </summary>
        protected string GetWorstCase(Solution sol, ControlValueDO.ComplianceTypeEnum controlType)
        {
            var valueWhenEmpty = "-";
            var usefulControls = sol.rawControlValuesColl.Where(x => x.complianceType == controlType).ToList();
            if (usefulControls == null || usefulControls.Count == 0)
            {
                return valueWhenEmpty;
            }

            if (controlType == ControlValueDO.ComplianceTypeEnum.BearingFbperp)
            {
                return LanguageUtils.GetPercentAllowable(usefulControls.Max(x => x.percentAllowable)).Replace(
                    " ", string.Empty);
            }

            if (controlType == ControlValueDO.ComplianceTypeEnum.UpliftPanel)
            {
                var worstCaseValue = usefulControls.Min(x => x.valueSI);
                if (worstCaseValue == 0)
                {
                    return valueWhenEmpty;
                }

                // The uplift value is always formatted with the kImpFtWInchesFmt units type,
                // whatever IsMetric says, and spaces are stripped.
                return BCUnits.BCUnitTool.GetString(worstCaseValue, BCUnits.BCUnitTool.UnitsType.kImpFtWInchesFmt)
                    .Replace(" ", string.Empty);
            }

            return valueWhenEmpty;
        }

        /// <summary>
        /// Example: with pass false, a DLLimitExceeded control present and every percentAllowable
        /// at or below 100, the result is "Passed". If any one control reaches 101, the result is
        /// "Failed".
        /// </summary>
        protected string CheckIfMemberPassed(Solution sol)
        {
            var overloadedCheck = false;

            var overload = sol.rawControlValuesColl.Any(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.DLLimitExceeded || x.complianceType == ControlValueDO.ComplianceTypeEnum.KmyMposLimitExceeded);
            if (overload)
            {
                overloadedCheck = sol.rawControlValuesColl.All(x => x.percentAllowable <= 100);
            }

            var result = (sol.pass || overloadedCheck) ? "Passed" : "Failed";

            return result;
        }

        /// <summary>
        /// A percentAllowable of exactly 100 passes and 100.5 fails. For any other control type, a
        /// found control still yields "-".
        /// </summary>
        protected string CheckIfHoleValidationPassed(Solution sol, ControlValueDO.ComplianceTypeEnum controlType)
        {
            var valueWhenEmpty = "-";
            var control = sol.rawControlValuesColl.Find(x => x.complianceType == controlType);
            if (control != null)
            {
                if (control.complianceType == ControlValueDO.ComplianceTypeEnum.VvHDLimitExceeded)
                {
                    if (control.percentAllowable > 100)
                    {
                        return "Failed";
                    }

                    return "Passed";
                }
            }
            return valueWhenEmpty;
        }

        /// <summary>
        /// Matching of the member to its solution is done entirely by SolutionUtils against the
        /// solutions held in Solution.
        /// </summary>
        protected Solution GetSolution(MemberPayload design)
        {
            return SolutionUtils.GetMemberSolution(design, Solution.solutionColl);
        }

        #endregion
    }
}
