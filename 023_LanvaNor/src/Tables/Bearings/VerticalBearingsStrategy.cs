/*
 * Builds the six-column plate bearing table for vertical members, where each row is a top or
 * bottom plate. DisplayTable walks the indices from last to first because ReverseResults is true.
 * Each index selects a control from the name-sorted support bearing controls, so the final row
 * order is reverse alphabetical by control name. A bottom plate row can take its values and
 * supports from the separate bottom-plate properties when they are set.
 */
using AlveRen;
using RenteVio;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Mappers.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables.Bearings
{
	public class VerticalBearingsStrategy
		: BearingsStrategy
	{
		public List<Support> BottomPlateSupports { get; set; }
		public ControlValueDO BottomPlateControl { get; set; }

		public override bool ReverseResults
		{
			get { return true; }
		}

		public override bool VerifyControlsSize
		{
			get { return Supports.Count == SupportBearingControls.Count; }
		}

		protected override void DisplayHeader(Table table)
		{
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 0), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 2), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 3), ParagraphAlignment.Right);
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 4), ParagraphAlignment.Right);
			TableUtils.AddColumn(table, _widths.Get("BearingSupports", 5), ParagraphAlignment.Left);

			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, false);
			row[0].AddParagraph(Resources.Language.BEARINGSUPPORTS);
			row[1].AddParagraph(Resources.Language.SIZE);
			row[2].AddParagraph(Resources.Language.VALUE);
			row[3].AddParagraph(Resources.Language.ALLOWABLE);
			row[4].AddParagraph(Resources.Language.DURATION);
			row[5].AddParagraph(Resources.Language.MATERIAL);
		}

		protected override void AddBearingRow(Table table, int index)
		{
			// Indices past the control count add no row, so extra supports are skipped.
			if (index >= SupportBearingControls.Count)
				return;

			Row row = table.AddRow();
			// The controls are sorted by name, so the row at a given index is picked
			// alphabetically rather than by list order. The support list is indexed by the
			// control's position in the unsorted list.
			ControlValueDO control = SupportBearingControls.OrderBy(x => x.controlDesc.strName).ToList()[index];
			// Example: controls [Top Plate, Bottom Plate] sort to [Bottom Plate, Top Plate]; the
			// reversed loop asks for index 1 first, gets Top Plate and supportIndex 0, then index
			// 0 gives Bottom Plate and supportIndex 1.
			int supportIndex = SupportBearingControls.IndexOf(control);

			ControlValueDO targetControl;
			List<Support> targetSupports;

			// The substitution needs BottomPlateSupports set; supportIndex, taken from
			// SupportBearingControls, then indexes BottomPlateSupports too.
			if (BottomPlateSupports != null &&
			    control.controlDesc.strName == "Bottom Plate")
			{
				targetControl = BottomPlateControl;
				targetSupports = BottomPlateSupports;
			}
			else
			{
				targetControl = control;
				targetSupports = Supports;
			}

			// Other control names leave the first cell empty.
			switch (control.controlDesc.strName)
			{
				case "Top Plate":
					row[0].AddParagraph(Resources.Web.TOPPLATE);
					break;
				case "Bottom Plate":
					row[0].AddParagraph(Resources.Web.BOTTOMPLATE);
					break;
			}

			switch (targetSupports[supportIndex].plateSize)
			{
				case Support.PlateSizeEnum.PLATE_TWO_BY_EACH:
					row[1].AddParagraph("2x");
					break;
				case Support.PlateSizeEnum.PLATE_DOUBLE_TWO_BY_EACH:
					row[1].AddParagraph("Double 2x");
					break;
				case Support.PlateSizeEnum.PLATE_THREE_BY_EACH:
					row[1].AddParagraph("3x");
					break;
				// Any other plate size throws, ending the whole table rather than just this row.
				default:
					throw new Exception("Unimplemented size option");
			}

			row[2].AddParagraph(UnitUtils.GetBearingDemand(targetControl.valueSI, ReportGeneralInformation.IsMetric));
			row[3].AddParagraph(LanguageUtils.GetPercentAllowable(targetControl.percentAllowable));
			row[4].AddParagraph(UnitUtils.GetLocalizedDuration(targetControl.duration, ReportGeneralInformation.IsUS));

			// Here percentAllowable is compared as a percentage, so 100 stays black and 100.5
			// turns red.
			if (targetControl.percentAllowable > 100)
			{
				row.Format.Font.Color = Colors.Red;
			}
			row[5].AddParagraph(LanguageUtils.GetStringFromMaterialType(targetSupports[supportIndex].material));
		}
	}
}
