/*
 * Turns one member's payload and solution into an engineering report document. The base class
 * keeps the payload, the solution and a MemberReportData built from them at construction, and
 * answers the bookmark, drawer and pass/fail queries from that data. The horizontal and vertical
 * subclasses differ only in the boolean they pass to the tables and header helpers. Each then
 * hands both engines, the general information and the wall-summary flag to
 * DocumentUtils.CreateDocument. Engineering reports never draw an analysis status and supply no
 * drawer.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using MigraDocCore.DocumentObjectModel;
using AlveRen;

namespace LanvaNor.Report
{
	public abstract class EngineeringReportStrategy : IReportStrategy
	{
		protected MemberPayload MemberPayload;
		protected Solution Solution;
		protected MemberReportData MemberReportData;

		public abstract Document GetDocument();
		public ReportGeneralInformation ReportGeneralInformation { get; set; }
		public bool IsWallSummary { get; set; }

		public EngineeringReportStrategy(ReportGeneralInformation reportGeneralInformation
										, MemberPayload memberPayload
										, Solution solution
										, bool isWallSummary)
		{
			ReportGeneralInformation = reportGeneralInformation;
			MemberPayload = memberPayload;
			Solution = solution;
			// Built after MemberPayload and Solution are assigned because it reads them;
			// ReportGeneralInformation must be non-null here since IsUS is read from it.
			MemberReportData = new MemberReportData(MemberPayload, Solution, ReportGeneralInformation.IsUS);
			IsWallSummary = isWallSummary;
		}

		//Implement IReportStrategy as Engineering has no attachments
		public string GetBookmark()
		{
			// Bookmark text is the member description plus a fixed suffix, e.g. a description 'B1'
			// gives 'B1 Engineering'.
			return MemberReportData.Member.strMemberDescription + " Engineering";
		}
		public IDrawer GetDrawer()
		{
			return null;
		}
		public bool PassesAnalysis()
		{
			return MemberReportData.PassesAnalysis;
		}
		public bool DrawAnalysisStatus()
		{
			return false;
		}
	}

	public class HorizontalEngineeringReportStrategy : EngineeringReportStrategy
	{
		public HorizontalEngineeringReportStrategy(ReportGeneralInformation reportGeneralInformation,
												MemberPayload memberPayload,
												Solution solution, bool isWallSummary = false)
													: base(reportGeneralInformation, memberPayload, solution, isWallSummary)
		{
		}

		public override Document GetDocument()
		{
			var tablesEngine = ReportTablesHelper.GetEngineeringReportTablesEngine(ReportGeneralInformation, MemberReportData, true);
			var headerEngine = HeaderHelper.GetEngineeringHeaderEngine(ReportGeneralInformation, MemberReportData, true);

			// The fourth argument is true when the member has no vertical payload; the remaining
			// arguments are the same constants the vertical strategy passes.
			return DocumentUtils.CreateDocument(tablesEngine, headerEngine, ReportGeneralInformation, MemberReportData.Member.verticalMemberPayload == null, 0, false, null, IsWallSummary, true);
		}
	}

	public class VerticalEngineeringReportStrategy : EngineeringReportStrategy
	{
		public VerticalEngineeringReportStrategy(ReportGeneralInformation reportGeneralInformation,
		  										MemberPayload memberPayload,
		  										Solution solution, bool isWallSummary)
			: base(reportGeneralInformation, memberPayload, solution, isWallSummary)
		{
		}

		public override Document GetDocument()
		{
			var tablesEngine = ReportTablesHelper.GetEngineeringReportTablesEngine(ReportGeneralInformation, MemberReportData, false);
			var headerEngine = HeaderHelper.GetEngineeringHeaderEngine(ReportGeneralInformation, MemberReportData, false);
			return DocumentUtils.CreateDocument(tablesEngine, headerEngine, ReportGeneralInformation, MemberReportData.Member.verticalMemberPayload == null, 0, false, null, IsWallSummary, true);
		}
	}
}
