/*
 * Chooses the tables strategy that fits the report's subject and wraps it in a ReportTablesEngine.
 * Member reports are split two ways, by the IsCoverPage flag on the report information and by the
 * caller's isHorizontal argument. Wall reports are split only by IsCoverPage. Floor, cover-page
 * list and summary reports each have a single strategy. Every overload returns a new engine. The
 * engineering overload uses the engineering-strategy constructor, so only
 * GetEngineeringReportTables can be called on its result.
 */
using LanvaNor.Report;
using LanvaNor.Report.Tables;
using LanvaNor.Report.Tables.Engineering;
using AlveRen;
using System.Collections.Generic;

namespace LanvaNor
{
    public class ReportTablesHelper
    {
        /// <summary>
        /// isHorizontal comes from the caller and is not checked against memberReportData.
        /// IsCoverPage is read first, so a null reportGeneralInformation throws here.
        /// </summary>
        public static ReportTablesEngine GetReportTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData, bool isHorizontal)
        {
            ReportTablesEngine engine = null;
            // Cover-page strategies replace the normal per-member strategies rather than adding to
            // them.
            if (reportGeneralInformation.IsCoverPage)
            {
                if (isHorizontal)
                {
                    engine = new ReportTablesEngine(new CoverHorizontalMemberReportTablesStrategy(reportGeneralInformation, memberReportData));
                }
                else
                {
                    engine = new ReportTablesEngine(new CoverVerticalMemberReportTablesStrategy(reportGeneralInformation, memberReportData));
                }
            }
            else
            {
                if (isHorizontal)
                {
                    engine = new ReportTablesEngine(new HorizontalMemberReportTablesStrategy(reportGeneralInformation, memberReportData));
                }
                else
                {
                    engine = new ReportTablesEngine(new VerticalMemberReportTablesStrategy(reportGeneralInformation, memberReportData));
                }
            }
            return engine;
        }

        /// <summary>
        /// The wall's components are passed as a list of report data already built by the caller,
        /// each with its position.
        /// </summary>
        public static ReportTablesEngine GetReportTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, WallPayload wallPayload, List<WallComponentReportData> components)
        {
            ReportTablesEngine engine = null;
            if (reportGeneralInformation.IsCoverPage)
            {
                engine = new ReportTablesEngine(new CoverWallReportTablesStrategy(reportGeneralInformation, wallPayload, components));
            }
            else
            {
                engine = new ReportTablesEngine(new WallReportTablesStrategy(reportGeneralInformation, wallPayload, components));
            }

            return engine;
        }

        public static ReportTablesEngine GetReportTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, FloorPayload floorPayload, List<FloorComponentReportData> components)
        {
            return new ReportTablesEngine(new FloorReportTablesStrategy(reportGeneralInformation, floorPayload, components));
        }

        /// <summary>
        /// The folders are passed through unchanged to the cover-page strategy together with every
        /// member's report data.
        /// </summary>
        public static ReportTablesEngine GetReportTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, List<MemberReportData> memberReports, List<AnalysisProblems.Folder> folders)
        {
            return new ReportTablesEngine(new CoverPageReportTablesStrategy(reportGeneralInformation, memberReports, folders));
        }

        public static ReportTablesEngine GetSummaryTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, SolutionHeader sh)
        {
            return new ReportTablesEngine(new SummaryReportTablesStrategy(reportGeneralInformation, sh));
        }

        /// <summary>
        /// Unlike the member overload above, the cover-page flag is not consulted here. Only
        /// isHorizontal picks the strategy.
        /// </summary>
        public static ReportTablesEngine GetEngineeringReportTablesEngine(Models.ReportGeneralInformation reportGeneralInformation, MemberReportData memberReportData, bool isHorizontal)
        {
            ReportTablesEngine engine = null;
            if (isHorizontal)
            {
                engine = new ReportTablesEngine(new HorizontalEngineeringReportTablesStrategy(reportGeneralInformation, memberReportData));
            }
            else
            {
                engine = new ReportTablesEngine(new VerticalEngineeringReportTablesStrategy(reportGeneralInformation, memberReportData));
            }
            return engine;
        }
    }
}
