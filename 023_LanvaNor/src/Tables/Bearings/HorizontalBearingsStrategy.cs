/*
 * Builds the seven-column bearing table for horizontal members, with one or two rows per support
 * in list order. When bearing analysis is allowed, each row pairs Supports[index] with the
 * support, member and uplift controls at the same index, which VerifyControlsSize keeps in step
 * before DisplayTable calls in. Otherwise only hangers get a row, filled with N/A. Rows whose
 * support or member ratio exceeds one turn red, and a large enough uplift adds a second row under
 * its support.
 */
using RenteVio;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Mappers.Enums;
using AlveRen;
using System.Collections.Generic;
using System;

namespace LanvaNor.Tables.Bearings
{
	public class HorizontalBearingsStrategy
		: BearingsStrategy
	{
		public List<SupportSolution> SupportSolutions { get; set; }
		public override bool ReverseResults { get { return false; }}
		public Product Product { get; set; }
		/// <summary>
		/// All three control lists must have one entry per support, since AddBearingRow and
		/// AddHangerUpliftRow index each of them by the support index.
		/// </summary>
		public override bool VerifyControlsSize { get { return Supports.Count == SupportBearingControls.Count &&
													Supports.Count == MemberBearingControls.Count &&
													Supports.Count == SupportBearingUpliftControls.Count; } }

		//Protected because it is extended elsewhere
		protected virtual void AddColumnHeaders(Row row)
		{
			// The first cell spans two columns, so the bearing-support label covers both the name
			// and type cells of the data rows.
			row[0].MergeRight = 1;
			row[0].AddParagraph(Resources.Language.BEARINGSUPPORTS);
			row[2].AddParagraph(Resources.Language.DIMLXW);
			if (ReportGeneralInformation.IsUS == true)
			{
				row[3].AddParagraph(Resources.Language.VALUE);
				row[4].AddParagraph(string.Format("{0} {1}", Resources.Language.ALLOW_REPORT, Resources.Web.SUPPORT));
				row[5].AddParagraph(string.Format("{0} {1}", Resources.Language.ALLOW_REPORT, Resources.Language.MEMBER));
			}
			else
			{
				row[3].AddParagraph(Resources.Web.DEMAND);
				row[4].AddParagraph(string.Format("{0}/ {1} {2}", Resources.Web.DEMAND, Resources.Language.RESISTANCE, Resources.Web.SUPPORT));
				row[5].AddParagraph(string.Format("{0}/ {1} {2}", Resources.Web.DEMAND, Resources.Language.RESISTANCE, Resources.Language.MEMBER));
			}
			row[6].AddParagraph(Resources.Language.MATERIAL);
		}

		protected override void DisplayHeader(Table table)
		{
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 0), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 2), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 3), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 4), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 5), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HorizontalBearingSupports", 6), ParagraphAlignment.Left);

			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, true);

			AddColumnHeaders(row);
		}

		protected override void AddBearingRow(Table table, int index)
		{
			Support support = Supports[index];
			string supportName;
			switch (support.supportType)
			{
				case Support.SupportTypeEnum.BEAM:
					supportName = Resources.Language.BEAM;
					break;
				case Support.SupportTypeEnum.HANGER:
					supportName = Resources.Language.HANGER;
					break;
				case Support.SupportTypeEnum.POST:
					supportName = Resources.Language.COLUMN;
					break;
				case Support.SupportTypeEnum.COLUMN_CAP:
					supportName = Resources.Language.COLUMNCAP;
					break;
				case Support.SupportTypeEnum.WALL:
					supportName = Resources.Language.WALLPLATE;
					break;
				default:
					supportName = "";
					break;
			}

			if (AllowBearingAnalysis)
			{
				Row row = table.AddRow();
				ControlValueDO supportControl = SupportBearingControls[index];
				ControlValueDO memberControl = MemberBearingControls[index];

				row[0].AddParagraph(support.name);
				row[1].AddParagraph(supportName);
				row[2].AddParagraph(GetSupportDimensions(support));
				// The demand shown comes from the member bearing control, not the support control.
				double demand = memberControl.valueSI;
				row[3].AddParagraph(UnitUtils.GetBearingDemand(demand, ReportGeneralInformation.IsMetric));

				// Percentages are turned into ratios for the red check below and multiplied back
				// for display; e.g. 105 percent becomes 1.05, prints as 105 and marks the row red,
				// while exactly 100 does not.
				float supportAllowable = (float)supportControl.percentAllowable / 100f;
				row[4].AddParagraph(LanguageUtils.GetPercentAllowable(supportAllowable*100));
				float memberAllowable = (float)memberControl.percentAllowable / 100f;
				row[5].AddParagraph(LanguageUtils.GetPercentAllowable(memberAllowable*100));

				row[6].AddParagraph(GetMaterialText(index));

				// Infinite ratios are excluded from the red test, so a row is red only for a
				// finite ratio above one on either side.
				if ((!float.IsInfinity(supportAllowable) && supportAllowable > 1) || (!float.IsInfinity(memberAllowable) && memberAllowable > 1))
				{
				    row.Format.Font.Color = Colors.Red;
				}

				// Called after the main row so an uplift row, when added, sits directly below its
				// support.
				AddHangerUpliftRow(table, index);
			} 
			else if (support.supportType == Support.SupportTypeEnum.HANGER)
			{
				Row row = table.AddRow();
				row[0].AddParagraph(support.name);
				row[1].AddParagraph(supportName);
				row[2].AddParagraph(GetSupportDimensions(support));
				row[3].AddParagraph(Resources.Language.NA);
				row[4].AddParagraph(Resources.Language.NA);
				row[5].AddParagraph(Resources.Language.NA);
				row[6].AddParagraph(GetMaterialText(index));
			}
		}

		

		private void AddHangerUpliftRow(Table table, int index)
		{
			var supportUplift = SupportBearingUpliftControls[index];
			// Absolute value, so uplift of either sign is compared and printed as a positive
			// demand.
			var value = Math.Abs(supportUplift.valueSI);
			const double threshold = 331.3925103369072;

			// Uplift at or below the threshold adds no row.
			if (value <= threshold)
			{
				return;
			}

			// Only the name, uplift label and demand are written; the dimension, allowable and
			// material cells stay empty.
			Row row = table.AddRow();
			var support = Supports[index];
			row[0].AddParagraph(support.name);
			row[1].AddParagraph(Resources.Language.UPLIFT);
			row[3].AddParagraph(UnitUtils.GetBearingDemand(value, ReportGeneralInformation.IsMetric));
		}

		/// <summary>
		/// Gets the material text for a specific support
		/// </summary>
		/// <param name="index">The index of the support in Supports</param>
		/// <returns>A string containing the material text of the support</returns>
		private string GetMaterialText(int index)
		{
			string materialText = "";
			
			// Hangers and column caps show their model or cap name when set, else a generic label;
			// other supports show the custom description, falling back to the material type name
			// when it is null or empty.
			if (Supports[index].supportType == Support.SupportTypeEnum.HANGER)
			{
				materialText = Resources.Language.HANGER;
				var hangerInformation = Supports[index].hangerInformation;
				if (hangerInformation != null && !string.IsNullOrEmpty(hangerInformation.model))
				{
					materialText = hangerInformation.model;
				}
			}
			else if (Supports[index].supportType == Support.SupportTypeEnum.COLUMN_CAP)
			{
				materialText = Resources.Language.COLUMNCAP;
				var columnCapModel = Supports[index].columnCapModel;
				if (columnCapModel != null && !string.IsNullOrEmpty(columnCapModel.name))
				{
					materialText = columnCapModel.name;
				}
			}
			else if (string.IsNullOrEmpty(Supports[index].customDescription))
			{
				materialText = LanguageUtils.GetStringFromMaterialType(Supports[index].material);
			}
			else
			{
				materialText = Supports[index].customDescription;
			}

            return materialText;
		}
	}
}
