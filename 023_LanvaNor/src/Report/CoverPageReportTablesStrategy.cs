/*
 * Supplies the cover page's four tables: construction details, disclosure, member summary and
 * cover errors. Every other table hook is inherited from EmptyReportTablesStrategy and returns
 * null. The member and folder lists are the ones collected by CoverPageReportStrategy and are
 * passed through without change.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.CoverTables;
using LanvaNor.Utils;
using System.Collections.Generic;
using System.Linq;
using core = AlveRen;

namespace LanvaNor.Report
{
    public class CoverPageReportTablesStrategy : EmptyReportTablesStrategy
    {
        public List<MemberReportData> MemberReports { get; set; }
        public List<core.AnalysisProblems.Folder> FolderList { get; set; }

        public CoverPageReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, List<MemberReportData> memberReports,
            List<core.AnalysisProblems.Folder> folderList) : base(reportGeneralInformation)
        {
            MemberReports = memberReports;
            FolderList = folderList;
        }

        /// <summary>
        /// Gathers the construction details of every member and keeps one entry per image file
        /// name, the first one met. It then sorts them by that name, so order does not depend on
        /// member order. Example: details x.png, a.png, x.png become a.png, x.png.
        /// </summary>
        public override TableStrategy AddConstructionDetailsTable()
        {
            List<core.ConstructionDetails> constructionDetailsList = new List<core.ConstructionDetails>();

            foreach (MemberReportData memberData in MemberReports)
            {
                foreach (core.ConstructionDetails detail in memberData.Member.constructiondetailsColl)
                {
                    if (!constructionDetailsList.Select(x => x.imageFileName).Contains(detail.imageFileName))
                    {
                        constructionDetailsList.Add(detail);
                    }
                }
            }

            return new CoverConstructionDetailsStrategy()
            {
                ReportGeneralInformation = base.ReportGeneralInformation,
                Details = constructionDetailsList.OrderBy(x => x.imageFileName).ToList()
            };
        }

        public override TableStrategy AddDisclosureTable()
        {
            return new CoverPageDisclosureStrategy()
            {
                ReportGeneralInformation = base.ReportGeneralInformation
            };
        }

        /// <summary>
        /// Gets both the folders and the flattened members, so the summary can group members by
        /// folder.
        /// </summary>
        public override TableStrategy AddMemberSummaryTable()
        {
            return new MemberSummaryStrategy()
            {
                ReportGeneralInformation = base.ReportGeneralInformation,
                Folders = FolderList,
                MemberReports = MemberReports
            };
        }

        /// <summary>
        /// Built from the folders only, not from MemberReports, so errored members that were
        /// filtered out of the member list can still be reported here.
        /// </summary>
        public override TableStrategy AddCoverErrorTable()
        {
            return new CoverErrorStrategy()
            {
                ReportGeneralInformation = base.ReportGeneralInformation,
                Folders = FolderList
            };
        }
    }
}
