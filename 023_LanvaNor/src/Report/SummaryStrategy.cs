/*
 * Produces the summary document for a whole solution. SummaryReportStrategy gives no bookmark and
 * no drawer, always reports a passing analysis and draws no status. Its GetDocument builds a
 * tables engine and a header engine from the same report information and SolutionHeader and passes
 * both to DocumentUtils.CreateDocument. SummaryReportTablesStrategy adds only the horizontal and
 * vertical summary tables, each one only when some member anywhere in the folder tree has that
 * kind of payload.
 */
using LanvaNor.Tables;
using LanvaNor.Tables.SummaryTables;

namespace LanvaNor.Report
{
    public class SummaryReportStrategy : IReportStrategy
    {
        public LanvaNor.Models.ReportGeneralInformation ReportGeneralInformation { get; set; }
        private AlveRen.SolutionHeader Solution { get; set; }
        public bool IsWallSummary { get; set; }

        public SummaryReportStrategy(LanvaNor.Models.ReportGeneralInformation reportGeneralInformation, AlveRen.SolutionHeader sh)
        {
            ReportGeneralInformation = reportGeneralInformation;
            Solution = sh;
        }

        public string GetBookmark()
        {
            return null;
        }

        public MigraDocCore.DocumentObjectModel.Document GetDocument()
        {
            var tablesEngine = ReportTablesHelper.GetSummaryTablesEngine(ReportGeneralInformation, Solution);
            var headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, Solution);
            return DocumentUtils.CreateDocument(tablesEngine, headerEngine, ReportGeneralInformation);
        }

        public LanvaNor.DrawUtils.IDrawer GetDrawer()
        {
            return null;
        }

        /// <summary>
        /// Always true, so the summary is never shown as a failing analysis.
        /// </summary>
        public bool PassesAnalysis()
        {
            return true;
        }

        public bool DrawAnalysisStatus()
        {
            return false;
        }
    }

    public class SummaryReportTablesStrategy : EmptyReportTablesStrategy
    {
        private AlveRen.SolutionHeader Solution { get; set; }

        public SummaryReportTablesStrategy(LanvaNor.Models.ReportGeneralInformation reportGeneralInformation, AlveRen.SolutionHeader sh) : base(reportGeneralInformation)
        {
            Solution = sh;
        }

        public override LanvaNor.Tables.TableStrategy AddHorizontalSummaryTable()
        {
            TableStrategy t = null;
            // The horizontal summary is built only if some member in the folder tree has a
            // horizontal payload. Otherwise null is returned.
            if (DesignActive(true, ReportGeneralInformation.AnalysisProblems.folderColl))
            {
                t = new HorizontalSummaryStrategy
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    Solution = Solution
                };
            }
            return t;
        }

        public override LanvaNor.Tables.TableStrategy AddVerticalSummaryTable()
        {
            TableStrategy t = null;
            // The vertical summary is built the same way, for members with a vertical payload.
            if (DesignActive(false, ReportGeneralInformation.AnalysisProblems.folderColl))
            {
                t = new VerticalSummaryStrategy
                {
                    ReportGeneralInformation = ReportGeneralInformation,
                    Solution = Solution
                };
            }
            return t;
        }

        /// <summary>
        /// Checks each folder's members, then recurses into its subfolders, and returns at the
        /// first match. An empty folder list gives false. A member with both payloads counts for
        /// both summaries, and a member found only in a nested subfolder still turns its summary
        /// on.
        /// </summary>
        private bool DesignActive(bool horizontal, System.Collections.Generic.List<AlveRen.AnalysisProblems.Folder> folder)
        {
            foreach (var item in folder)
            {
                foreach (var payload in item.memberPayloadColl)
                {
                    if (horizontal)
                    {
                        if (payload.horizontalMemberPayload != null)
                            return true;
                    }
                    else
                    {
                        if (payload.verticalMemberPayload != null)
                            return true;
                    }
                }
                if (DesignActive(horizontal, item.subFolderColl))
                    return true;
            }
            return false;
        }
    }
}
