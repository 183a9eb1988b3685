/*
 * Builds a ReportEngine around the report strategy that fits the data passed in, choosing among
 * overloads by argument type. Member requests can return null: no engine is made when the member
 * is hidden from the report or has neither a vertical nor a horizontal payload, so callers must
 * check the result. Wall, floor, cover-page and summary requests always return a new engine. The
 * engineering variant also returns null when no solution is given.
 */
using LanvaNor.Models;
using LanvaNor.Report;
using AlveRen;
using CSUtil.Logging;
using System.Collections.Generic;

namespace LanvaNor
{
    public class ReportHelper
    {
        public static ReportEngine GetReportEngine(ReportGeneralInformation reportGeneralInformation, MemberPayload memberPayload, Solution solution, bool isWallSummary = false)
        {
            // Stays null unless one of the branches below assigns it, and that null is what the
            // caller gets.
            ReportEngine engine = null;

            if (Utils.SolutionUtils.ShowMemberInReport(memberPayload))
            {
                // The vertical payload is checked first, so a member carrying both payloads gets
                // the vertical strategy.
                if (memberPayload.verticalMemberPayload != null)
                {
                    engine = new ReportEngine(new VerticalMemberReportStrategy(reportGeneralInformation, memberPayload, solution, isWallSummary));
                }
                else if (memberPayload.horizontalMemberPayload != null)
                {
                    engine = new ReportEngine(new HorizontalMemberReportStrategy(reportGeneralInformation, memberPayload, solution, isWallSummary));
                }
            }
            return engine;
        }

        /// <summary>
        /// Wall and floor overloads take every solution in the list, not one per member.
        /// </summary>
        public static ReportEngine GetReportEngine(ReportGeneralInformation reportGeneralInformation, WallPayload wallPayload, List<Solution> solutions, bool IsWallSummary = false)
        {
            return new ReportEngine(new WallReportStrategy(reportGeneralInformation, wallPayload, solutions, IsWallSummary));
        }

        public static ReportEngine GetReportEngine(ReportGeneralInformation reportGeneralInformation, FloorPayload floorPayload, List<Solution> solutions, bool IsWallSummary = false)
        {
            return new ReportEngine(new FloorReportStrategy(reportGeneralInformation, floorPayload, solutions, IsWallSummary));
        }

        /// <summary>
        /// The cover page has no payload of its own and is built only from the report information
        /// and the solution list.
        /// </summary>
        public static ReportEngine GetReportEngine(ReportGeneralInformation reportGeneralInformation, List<Solution> solutionList, bool IsWallSummary = false)
        {
            return new ReportEngine(new CoverPageReportStrategy(reportGeneralInformation, solutionList, IsWallSummary));
        }

        public static ReportEngine GetSummaryReportEngine(ReportGeneralInformation reportGeneralInformation, SolutionHeader sh)
        {
            return new ReportEngine(new SummaryReportStrategy(reportGeneralInformation, sh));
        }

        public static ReportEngine GetEngineeringReportEngine(ReportGeneralInformation reportGeneralInformation, MemberPayload memberPayload, Solution solution, bool isWallSummary = false)
        {
            ReportEngine engine = null;

            // The null check on solution runs first and short-circuits, so ShowMemberInReport is
            // never called for a member without a solution.
            if (solution != null && Utils.SolutionUtils.ShowMemberInReport(memberPayload))
            {
                if (memberPayload.verticalMemberPayload != null)
                {
                    engine = new ReportEngine(new VerticalEngineeringReportStrategy(reportGeneralInformation, memberPayload, solution, isWallSummary));
                }
                else if (memberPayload.horizontalMemberPayload != null)
                {
                    engine = new ReportEngine(new HorizontalEngineeringReportStrategy(reportGeneralInformation, memberPayload, solution, isWallSummary));
                }
            }
            return engine;
        }
    }
}
