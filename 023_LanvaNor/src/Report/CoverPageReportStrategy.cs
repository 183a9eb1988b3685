/*
 * Builds the cover-page report for a whole analysis, not for a single member. The constructor
 * walks every folder once and flattens the reportable members and wall components into one
 * MemberReportData list. GetDocument then passes that list and the folder list to the table and
 * header helpers. PassesAnalysis is judged over the same list. Building the list also changes
 * state: the member of each critical wall component is set to CriticalCalculatedMember.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using static AlveRen.AnalysisProblems;
using System.Collections.Generic;
using System.Linq;
using Resources;
using core = AlveRen;
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Report
{
    public class CoverPageReportStrategy : IReportStrategy
    {
        /// <summary>
        /// Built once in the constructor and never rebuilt, so later changes to folders or
        /// solutions do not reach this report.
        /// </summary>
        List<MemberReportData> MemberDataList;
        List<Folder> FolderList;

        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        public bool IsWallSummary { get; set; }

        public CoverPageReportStrategy(ReportGeneralInformation reportGeneralInformation, List<core.Solution> solutionList, bool isWallSummary)
        {
            ReportGeneralInformation = reportGeneralInformation;
            // Holds the same list object as the analysis problems' folderColl, not a copy, so
            // changes to that collection show up here.
            FolderList = reportGeneralInformation.AnalysisProblems.folderColl;

            List<MemberReportData> memberReportDataList = new List<MemberReportData>();
            // Only top-level folders are iterated here; ExploreFolderAndExtractData recurses into
            // their subfolders.
            FolderList.ForEach(x =>
            {
                memberReportDataList.AddRange(ExploreFolderAndExtractData(x, solutionList, reportGeneralInformation));
            });

            MemberDataList = memberReportDataList;
            IsWallSummary = isWallSummary;
        }

        public string GetBookmark()
        {
            return Web.CoverPage;
        }

        public Document GetDocument()
        {
            ReportTablesEngine reportTablesEngine = ReportTablesHelper.GetReportTablesEngine(ReportGeneralInformation, MemberDataList, FolderList);
            HeaderEngine headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, MemberDataList);
            return DocumentUtils.CreateDocument(reportTablesEngine, headerEngine, ReportGeneralInformation);
        }

        public IDrawer GetDrawer()
        {
            // The cover page has no drawing, so there is no drawer to return.
            return null;
        }

        public bool PassesAnalysis()
        {
            // Passes only when no collected member fails. An empty list (no reportable members)
            // passes.
            return !MemberDataList.Any(x => !x.PassesAnalysis);
        }

        public bool DrawAnalysisStatus()
        {
            return true;
        }

        /// <summary>
        /// Depth-first: results from all subfolders are added before this folder's own members and
        /// walls, which sets the order of rows downstream.
        /// </summary>
        private static List<MemberReportData> ExploreFolderAndExtractData(core.AnalysisProblems.Folder folder, List<core.Solution> solutions, ReportGeneralInformation reportGeneralInfo)
        {
            List<MemberReportData> memberReportDataList = new List<MemberReportData>();
            folder.subFolderColl.ForEach(x =>
            {
                memberReportDataList.AddRange(ExploreFolderAndExtractData(x, solutions, reportGeneralInfo));
            });

            foreach (MemberPayload member in folder.memberPayloadColl)
            {
                if (
                     SolutionUtils.ShowMemberInReport(member))
                {
                    memberReportDataList.Add(new MemberReportData(member, SolutionUtils.GetMemberSolution(member, solutions), reportGeneralInfo.IsUS));
                }
            }

            foreach (WallPayload wall in folder.wallPayloadColl)
            {
                // Deferred LINQ query: components come in WallUtils' sorted order, errored members
                // are dropped, and the report-data objects are created when
                // GetCriticalWallComponents enumerates it.
                IEnumerable<WallComponentReportData> wallComponentsReportData = WallUtils.SortWallMemberPayload(wall).Where(x => x.memberPayload.status != MemberPayload.MemberStatus.MS_ERROR)
                    .Select(x => new WallComponentReportData(x.memberPayload, SolutionUtils.GetMemberSolution(x.memberPayload, solutions), x.position, reportGeneralInfo.IsUS));
                List<WallComponentReportData> criticalWallComponents = WallUtils.GetCriticalWallComponents(wall, wallComponentsReportData);
                // Sets the status on the member objects themselves, so the change stays after this
                // method returns.
                criticalWallComponents.ForEach(x => x.Member.status = MemberPayload.MemberStatus.CriticalCalculatedMember);

                // In summary mode the critical components come first, followed by the other shown,
                // non-errored members, with no name repeated. In any other mode every non-errored
                // member of the wall is listed, whether or not it is critical or flagged
                // bShowInReport. Example: wall members A (critical), B, C with C.bShowInReport
                // false gives A, B in summary and A, B, C otherwise.
                bool IncludeAbvLtrl = reportGeneralInfo.WallReportType == WallReportPrintTypeEnum.wrp_Summary;
                // Names are de-duplicated per wall only, so a member name used in two walls
                // appears once for each wall.
                List<string> memberAdded = new List<string>();

                if (IncludeAbvLtrl)
                {
                    foreach (var componentReportData in criticalWallComponents)
                    {
                        if (!memberAdded.Contains(componentReportData.Member.memberName))
                        {
                            memberAdded.Add(componentReportData.Member.memberName);
                            memberReportDataList.Add(new MemberReportData(componentReportData.Member,
                                SolutionUtils.GetMemberSolution(componentReportData.Member, solutions), reportGeneralInfo.IsUS));
                        }
                    }
                    foreach (var designComponent in wall.memberPayloadColl)
                    {
                        // Skips members already added as critical, so a critical member is not
                        // listed twice.
                        if (designComponent.memberPayload.status != MemberPayload.MemberStatus.MS_ERROR &&
                            !memberAdded.Contains(designComponent.memberPayload.memberName) && designComponent.bShowInReport)
                        {
                            memberReportDataList.Add(new MemberReportData(designComponent.memberPayload,
                                SolutionUtils.GetMemberSolution(designComponent.memberPayload, solutions), reportGeneralInfo.IsUS));
                        }
                    }
                }
                else
                {
                    foreach (var designComponent in wall.memberPayloadColl)
                    {
                        if (designComponent.memberPayload.status != MemberPayload.MemberStatus.MS_ERROR)
                        {
                            memberReportDataList.Add(new MemberReportData(designComponent.memberPayload,
                                SolutionUtils.GetMemberSolution(designComponent.memberPayload, solutions), reportGeneralInfo.IsUS));
                        }
                    }
                }
            }

            return memberReportDataList;
        }
    }
}
