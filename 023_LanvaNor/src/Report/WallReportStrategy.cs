/*
 * Produces the wall report. The constructor turns the payload's components into report data.
 * GetDocument builds one MigraDoc document in two passes: a landscape pass with an empty table
 * set, then a portrait pass with the wall tables. The bookmark is the wall name, drawing is
 * handled by WallDrawer, and the pass/fail verdict combines every included component.
 */
using System.Linq;
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.Bearings;
using LanvaNor.Tables.WallTables;
using LanvaNor.Utils;
using MigraDocCore.DocumentObjectModel;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using LanvaNor.DrawUtils;

namespace LanvaNor.Report
{
    public class WallReportStrategy : IReportStrategy
    {
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        public bool IsWallSummary { get; set; }

        private AlveRen.WallPayload WallPayload;
        private List<AlveRen.Solution> Solutions;
        /// <summary>
        /// Holds the deferred LINQ query from GetWallComponentsReportData. Each enumeration
        /// (FirstOrDefault, ToList, All) re-runs it and builds new WallComponentReportData objects.
        /// </summary>
        private IEnumerable<WallComponentReportData> Components;

        public WallReportStrategy(ReportGeneralInformation reportGeneralInformation,
            AlveRen.WallPayload wallPayload, List<AlveRen.Solution> solutions, bool isWallSummary)
        {
            this.ReportGeneralInformation = reportGeneralInformation;
            this.WallPayload = wallPayload;
            this.Solutions = solutions;
            Components = GetWallComponentsReportData(Solutions, WallPayload.memberPayloadColl, ReportGeneralInformation.IsUS);
            IsWallSummary = isWallSummary;
        }

        public string GetBookmark()
        {
            return WallPayload.name;
        }

        public Document GetDocument()
        {
            Document document = new Document();
            int buildNumber = 0;
            string codeReport = "";

            // The build number and product code come from the first jack, cripple or king stud. If
            // no such stud exists, or that stud has no solution, the header shows 0 and an empty
            // code; later studs are not tried.
            var firstComponent = Components.FirstOrDefault(c => c.Position.status ==
                                                       AlveRen.PositionMemberTypeEnum.STUD_POS_TYPE_JACK_STUD ||
                                                   c.Position.status == AlveRen.PositionMemberTypeEnum.STUD_POS_TYPE_CRIPPLE_STUD ||
                                                   c.Position.status == AlveRen.PositionMemberTypeEnum.STUD_POS_TYPE_KING_STUD);

            if (firstComponent != null && firstComponent.Solution != null)
            {
                buildNumber = firstComponent.Solution.buildNumber;
                codeReport = firstComponent.ProductCodeName();
            }

            var headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, this.WallPayload, buildNumber, codeReport, Orientation.Landscape);
            // The same document object goes into and comes back from both CreateDocument calls, so
            // the landscape pass precedes the portrait tables pass.
            document = DocumentUtils.CreateDocument(new ReportTablesEngine(new EmptyReportTablesStrategy(this.ReportGeneralInformation)), headerEngine, ReportGeneralInformation, false, 0, true, document, true, false);

            HeaderEngine headerEngineSteel = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, WallPayload, buildNumber, codeReport, Orientation.Portrait);
            document = DocumentUtils.CreateDocument(ReportTablesHelper.GetReportTablesEngine(ReportGeneralInformation, this.WallPayload, Components.ToList()), headerEngineSteel, ReportGeneralInformation, false, 0, false, document, true, false);

            return document;
        }

        public IDrawer GetDrawer()
        {
            return new WallDrawer(WallPayload, new Point(0, 200), ReportGeneralInformation);
        }

        /// <summary>
        /// All returns true on an empty sequence, so a wall whose components are all ignored counts
        /// as passing.
        /// </summary>
        public bool PassesAnalysis()
        {
            return Components.All(c => c.PassesAnalysis);
        }

        public bool DrawAnalysisStatus()
        {
            return true;
        }

        /// <summary>
        /// Only components whose ignoredComponent status is CAS_NORMAL are kept. Each is paired
        /// with its solution from the list, its position and the US flag.
        /// </summary>
        private IEnumerable<WallComponentReportData> GetWallComponentsReportData(List<AlveRen.Solution> solutions, List<AlveRen.DesignComponent> components, bool bIsUS)
        {
            return components
                    .Where(x => x.memberPayload.ignoredComponent == AlveRen.MemberPayload.ComponentAnalysisStatus.CAS_NORMAL)
                    .Select(x => new WallComponentReportData(x.memberPayload, SolutionUtils.GetMemberSolution(x.memberPayload, solutions), x.position, bIsUS));
        }
    }
}
