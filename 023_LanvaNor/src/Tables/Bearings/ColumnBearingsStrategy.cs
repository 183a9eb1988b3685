/*
 * Column variant of the horizontal bearing table, with six columns and a single support-bearing
 * control per support. It reuses the inherited DisplayTable flow in forward order but replaces the
 * header, the row and the count check. Every row's dimensions are reported as Depth by MemberWidth
 * rather than taken from the support itself.
 */
using RenteVio;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Mappers.Enums;
using AlveRen;
using System;

namespace LanvaNor.Tables.Bearings
{
	public class ColumnBearingsStrategy
		: HorizontalBearingsStrategy
	{
		public double Depth { get; set; }
		/// <summary>
		/// Only the support bearing controls must match the support count, unlike the three-list
		/// check of the parent.
		/// </summary>
		public override bool VerifyControlsSize
		{
			get { return Supports.Count == SupportBearingControls.Count; }
		}


		protected override void DisplayHeader(Table table)
		{
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 0), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 2), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 3), ParagraphAlignment.Right);
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 4), ParagraphAlignment.Right);
			TableUtils.AddColumn(table, _widths.Get("ColumnBearingSupports", 5), ParagraphAlignment.Left);

			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, true);

			AddColumnHeaders(row);
		}

		/// <summary>
		/// Overrides the parent header so only cells 0 to 5 are filled, matching the six columns
		/// added in DisplayHeader; the US branch labels value and allowable, the other branch
		/// demand and demand/resistance.
		/// </summary>
		protected override void AddColumnHeaders(Row row)
		{			
			row[0].AddParagraph(Resources.Language.BEARINGSUPPORTS);
			row[1].AddParagraph(Resources.Language.DIMLXW);
			row[2].AddParagraph(ReportGeneralInformation.IsUS ? Resources.Language.VALUE : Resources.Web.DEMAND);
			if (ReportGeneralInformation.IsUS)
			{
				row[3].AddParagraph(Resources.Language.ALLOWABLE_BCCALC);
			}
			else
			{
				row[3].AddParagraph(String.Format("{0}/ {1}", Resources.Web.DEMAND, Resources.Language.RESISTANCE));
			}
			row[4].AddParagraph(Resources.Language.DURATION);
			row[5].AddParagraph(Resources.Language.MATERIAL);
		}

		protected override void AddBearingRow(Table table, int index)
		{
			// Supports beyond the number of support bearing controls get no row; a control and a
			// support at the same index are paired.
			if (index >= SupportBearingControls.Count)
				return;

			Row row = table.AddRow();
			ControlValueDO control = SupportBearingControls[index];

			string supportName = "";
			// Hangers and column caps match no case and leave the type cell empty.
			switch (Supports[index].supportType)
			{
				case Support.SupportTypeEnum.WALL:
					supportName = Resources.Web.WALL;
					break;
				case Support.SupportTypeEnum.BEAM:
					supportName = Resources.Language.BEAM;
					break;
				case Support.SupportTypeEnum.POST:
					supportName = Resources.Language.COLUMN;
					break;
			}

			row[0].AddParagraph(supportName);
			row[1].AddParagraph(GetColSupportDimensions());
			row[2].AddParagraph(UnitUtils.GetBearingDemand(control.valueSI, ReportGeneralInformation.IsMetric));
			row[3].AddParagraph(LanguageUtils.GetPercentAllowable(control.percentAllowable));
			row[4].AddParagraph(UnitUtils.GetLocalizedDuration(control.duration, ReportGeneralInformation.IsUS));
			row[5].AddParagraph(LanguageUtils.GetStringFromMaterialType(Supports[index].material));
		}

		/// <summary>
		/// Gives the same text for every row, built from Depth and MemberWidth only; values print
		/// with 0 decimals in metric and 4 otherwise.
		/// </summary>
		private string GetColSupportDimensions()
		{
			bool metric = ReportGeneralInformation.IsMetric;
			int decimals = (metric ? 0 : 4);

			var memberWidth = MemberWidth;
			
			var result = UnitUtils.GetLength(Depth, metric, decimals) + " x " + UnitUtils.GetLength(memberWidth, metric, decimals);
			return result;
		}
	}
}
