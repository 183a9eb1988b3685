/*
 * Produces the vertical-member summary as a twelve-column table with one caption row. A
 * depth-first walk of ReportGeneralInformation.AnalysisProblems.folderColl follows. Each folder
 * whose subtree holds a vertical member gets a row, followed by rows for its vertical members that
 * have a solution, then its subfolders, each level indented one step deeper. Member rows show the
 * short name, pass or fail, user cautions, product, plies, and the deflection and compression
 * results.
 */
namespace LanvaNor.Tables.SummaryTables {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Tables;

	using static AlveRen.AnalysisProblems;
	using static RenteVio.ControlValueDO;

	using Resources;
	using System.Drawing;

	internal class VerticalSummaryStrategy : SummaryStrategy {
		public override void DisplayTable(Table table) {
			this.DisplayHeader(table);
			this.DisplayRows(table);
		}

		protected override void DisplayHeader(Table table) {
			Int32 curColumn = 0;
			// Column 0 holds the indented names and is left-aligned; columns 1 to 11 are centred,
			// and the widths are read from SummaryReportVertical in order 0..11.
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);
			TableUtils.AddColumn(table, _widths.Get("SummaryReportVertical", curColumn++), ParagraphAlignment.Center);

			var row = table.AddRow();

			TableUtils.InitHeaderRow(row, false);

			// These are set after InitHeaderRow, so they win over any values it applied to the
			// same properties: plain 6 pt captions with 0.5 cm above.
			row.Format.Font.Bold = false;
			row.Format.Font.Size = Unit.FromPoint(6);
			row.Format.SpaceBefore = Unit.FromCentimeter(.5);

			curColumn = 0;
			row[curColumn++].AddParagraph("Designs");
			row[curColumn++].AddParagraph("Result");
			row[curColumn++].AddParagraph("Cautions");
			row[curColumn++].AddParagraph("Product");
			row[curColumn++].AddParagraph("Plies");
			row[curColumn++].AddParagraph("Total Deflection");
			row[curColumn++].AddParagraph("Deflection 2nd Plane");
			row[curColumn++].AddParagraph("Slenderness Ratio");
			row[curColumn++].AddParagraph("Axial Compression");
			row[curColumn++].AddParagraph("Axial Compression + Bending");
			row[curColumn++].AddParagraph("Axial Compresssion + Bending X");
			row[curColumn++].AddParagraph("Axial Compresssion + Bending Y");
		}
				
		private void DisplayRows(Table table) {
			this.DisplayRow(table, 0, ReportGeneralInformation.AnalysisProblems.folderColl);
		}

		/// <summary>
		/// Recursive over folders: indent is the folder's depth, and its members and subfolders go
		/// one level deeper. SubElement checks only for vertical payloads, not solutions, so a
		/// folder row can appear with no member rows under it.
		/// </summary>
		private void DisplayRow(Table table, Int32 indent, List<Folder> folder) {
			foreach(var item in folder) {
				if(SubElement(item)) {
					var row = table.AddRow();

					SetFolder(row, item.name, indent);

					foreach(var member in item.memberPayloadColl) {
						if(member.verticalMemberPayload != null) {
							var solution = GetSolution(member);

							// A member whose GetSolution result is null is skipped and gets no
							// row.
							if(solution != null) {
								var data = new MemberReportData(member, solution, ReportGeneralInformation.IsUS);

								DisplayRow(table, indent + 1, data);
							}
						}
					}

					DisplayRow(table, indent + 1, item.subFolderColl);
				}
			}
		}

		private void DisplayRow(Table table, Int32 indent, MemberReportData data) {
			var solution = data.Solution;

			var row = table.AddRow();

			// Only the last backslash-separated part of memberName is shown, so "Level
			// 2\Columns\C1" gives "C1"; a name without backslashes is shown whole.
			SetName(row, data.Member.memberName.Split(@"\".ToCharArray()).Last(), indent);

			// Cells start at 1 because SetName filled column 0, and their order must match the
			// header captions.
			var curColumn = 1;

			row[curColumn++].AddParagraph(solution.pass ? "Passed" : "Failed");
			// Cautions reads Yes when at least one note has the USER message type.
			row[curColumn++].AddParagraph(solution.noteColl.Any(x => x.messageType == RenteVio.Note.DesignNoteMessageTypeEnum.USER) ? "Yes" : "No");
			row[curColumn++].AddParagraph(data.ProductDisplayString());
			row[curColumn++].AddParagraph($"{data.Member.product.plies}");
			row[curColumn++].AddParagraph(this.Value(solution, ComplianceTypeEnum.TOTALDEFLECTION));
			row[curColumn++].AddParagraph(this.Value(solution, ComplianceTypeEnum.LATERALDEFLECTION));
			row[curColumn++].AddParagraph(this.Percent(solution, ComplianceTypeEnum.SLENDERNESS));
			row[curColumn++].AddParagraph(this.Percent(solution, ComplianceTypeEnum.AXIALCOMPRESSION));
			row[curColumn++].AddParagraph(this.Percent(solution, ComplianceTypeEnum.AXIALCOMPRESSION_BENDING));
			row[curColumn++].AddParagraph(this.Percent(solution, ComplianceTypeEnum.AXIALCOMPRESSION_BENDING_X));
			row[curColumn++].AddParagraph(this.Percent(solution, ComplianceTypeEnum.AXIALCOMPRESSION_BENDING_Y));
		}

		private Boolean SubElement(Folder folder) {
			// True when the folder directly holds a vertical member or any descendant folder does;
			// Any stops at the first match, so the recursion can end early.
			return folder.memberPayloadColl.Any(x => x.verticalMemberPayload != null) || folder.subFolderColl.Any(x => SubElement(x));
		}
	}
}
