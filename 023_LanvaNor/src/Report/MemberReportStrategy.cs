/*
 * Base and concrete strategies for the report of a single member. The base class wraps the payload
 * and solution in a MemberReportData once, at construction, and serves the bookmark and pass
 * status from it. The horizontal and vertical subclasses pick their own table and header engines
 * and their own drawer. GetDocument calls GetDrawer to size the drawing area. Horizontal uses the
 * header drawer's stage height. Vertical estimates a line count from the number of point loads.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Utils;
using AlveRen;
using CSUtil.Logging;
using MigraDocCore.DocumentObjectModel;
using System.Linq;
using core = AlveRen;
using Resources;

namespace LanvaNor.Report
{
    public abstract class MemberReportStrategy : IReportStrategy
    {
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        protected core.MemberPayload MemberPayload;
        protected core.Solution Solution;
        protected MemberReportData MemberReportData;
        public bool IsWallSummary { get; set; }

        public MemberReportStrategy(ReportGeneralInformation reportGeneralInformation, core.MemberPayload memberPayload,
            core.Solution solution, bool isWallSummary)
        {
            ReportGeneralInformation = reportGeneralInformation;
            MemberPayload = memberPayload;
            Solution = solution;
            // Built once here. Later changes to MemberPayload or Solution do not reach
            // MemberReportData.
            MemberReportData = new MemberReportData(MemberPayload, Solution, ReportGeneralInformation.IsUS);
            IsWallSummary = isWallSummary;
        }

        public string GetBookmark()
        {
            return MemberReportData.Member.strMemberDescription;
        }

        public bool PassesAnalysis()
        {
            return MemberReportData.PassesAnalysis;
        }

        public bool DrawAnalysisStatus()
        {
            return true;
        }

        public abstract Document GetDocument();

        public abstract IDrawer GetDrawer();
    }

    public class HorizontalMemberReportStrategy : MemberReportStrategy
    {
        public HorizontalMemberReportStrategy(ReportGeneralInformation reportGeneralInformation, MemberPayload memberPayload,
            Solution solution, bool isWallSummary = false) : base(reportGeneralInformation, memberPayload, solution, isWallSummary) { }

        public override Document GetDocument()
        {
            ReportTablesEngine reportTablesEngine = ReportTablesHelper.GetReportTablesEngine(ReportGeneralInformation, MemberReportData, true);

            // The last two flags tell the header whether the member is a joist or a rafter.
            HeaderEngine headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, MemberReportData, true, MemberPayload.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST, MemberPayload.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_RAFTER);

            // The cast relies on GetDrawer returning a HeaderDrawer; any other drawer type would
            // throw InvalidCastException.
            HeaderDrawer headerDrawer = (HeaderDrawer)GetDrawer();
            // stageHeight is in points and is converted here because the document call takes
            // centimeters.
            Unit stageHeight = Unit.FromPoint(headerDrawer.stageHeight);
            // The first flag is true when the member has no vertical payload.
            return DocumentUtils.CreateDocument(reportTablesEngine, headerEngine, ReportGeneralInformation,
                MemberReportData.Member.verticalMemberPayload == null, stageHeight.Centimeter, isWallSummary: IsWallSummary);
        }

        public override IDrawer GetDrawer()
        {
            try
            {
                return new HeaderDrawer(MemberReportData, ReportGeneralInformation);
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex, "Horizontal -> Get Drawer", LoggingLevel.Error);
                // Rethrows without changing the stack trace, so callers still see the drawer
                // failure after it is logged.
                throw;
            }
        }
    }
    public class VerticalMemberReportStrategy : MemberReportStrategy
    {
        public VerticalMemberReportStrategy(ReportGeneralInformation reportGeneralInformation, MemberPayload memberPayload, Solution solution, bool isWallSummary)
            : base(reportGeneralInformation, memberPayload, solution, isWallSummary) { }

        public override Document GetDocument()
        {
            ReportTablesEngine reportTablesEngine = ReportTablesHelper.GetReportTablesEngine(ReportGeneralInformation, MemberReportData, false);
            HeaderEngine headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, MemberReportData, false);

            // Building a drawer is needed only to count the point loads in the force diagram.
            var numberOfPointLoadsInForceDiagram = ((IMemberDrawer)GetDrawer()).LoadsList.Count();
            // Allows 4.5 lines for up to four loads, then 0.6 more per extra load. Example: 7
            // loads give 3*0.6+4.5 = 6.3, truncated to 6; 2 loads give 4.5, truncated to 4.
            var numberOfLinesDesired = System.Math.Max(numberOfPointLoadsInForceDiagram - 4, 0) * 0.6 + 4.5;
            return DocumentUtils.CreateDocument(reportTablesEngine, headerEngine, ReportGeneralInformation,
                MemberReportData.Member.verticalMemberPayload == null, (int)numberOfLinesDesired, isWallSummary: IsWallSummary);
        }

        public override IDrawer GetDrawer()
        {
            try
            {
                // A vertical member used in a stud wall gets a StudDrawer, any other vertical
                // member a VerticalDrawer. A null verticalMemberPayload throws here and is logged
                // before being rethrown.
                return MemberReportData.Member.verticalMemberPayload.columnUsage == VerticalMemberPayloadDTO.ColumnUsageEnum.kStudWall ?
                    new StudDrawer(MemberReportData, ReportGeneralInformation) :
                    new VerticalDrawer(MemberReportData, ReportGeneralInformation);
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex, "Vertical -> Get Drawer", LoggingLevel.Error);
                throw;
            }
        }
    }
}
