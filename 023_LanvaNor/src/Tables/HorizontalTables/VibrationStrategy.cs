/*
 * Shared base for vibration summary tables: DisplayTable adds the header and then calls the
 * subclass's AddRows, with GetTableTitle supplying the header text. The default header has two
 * columns, the first as wide as VibrationSummary columns 0 and 1 together, plus a title row merged
 * across both. The Get* helpers turn FloorPerformance into one-line descriptions, so
 * FloorPerformance must be set before any of them runs; lengths follow
 * ReportGeneralInformation.IsMetric.
 */
namespace LanvaNor.Tables.HorizontalTables {
	using System;

	using AlveRen;
	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Tables;

	using Resources;

	public abstract class VibrationStrategy : TableStrategy {
		public FloorPerformance FloorPerformance { get; set; }
		
		protected abstract void AddRows(Table table);

		protected abstract String GetTableTitle();

		public override void DisplayTable(Table table) {
			this.DisplayHeader(table);
			this.AddRows(table);
		}
		
		protected override void DisplayHeader(Table table) {
			TableUtils.AddColumn(table, _widths.Get("VibrationSummary", 0) + _widths.Get("VibrationSummary", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("VibrationSummary", 2), ParagraphAlignment.Left);

			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row);
			row[0].MergeRight = 1;
			row[0].AddParagraph(GetTableTitle());
		}

		protected String GetSubFloor() {
			String thickness = UnitUtils.GetLength(FloorPerformance.deckingThickness, ReportGeneralInformation.IsMetric, 4);
			String decking = "";
			String attachment = "";

			// All four OSB sizes share one label because the thickness is printed separately.
			// Unknown decking prints the none text, but the thickness still appears.
			switch(FloorPerformance.decking) {
				case FloorPerformance.DeckingTypeEnum.OSB_15_32:
				case FloorPerformance.DeckingTypeEnum.OSB_19_32:
				case FloorPerformance.DeckingTypeEnum.OSB_23_32:
				case FloorPerformance.DeckingTypeEnum.OSB_7_16:
					decking = Language.OSB;
					break;
				case FloorPerformance.DeckingTypeEnum.PLY_DOUG_FIR:
					decking = Language.DOUGFIRPLYWOOD;
					break;
				case FloorPerformance.DeckingTypeEnum.PLY_SOFTWOOD:
					decking = Language.SOFTWOODPLYWOOD;
					break;
				default:
					decking = Language.NONE;
					break;
			}

			// DAT_NONE and any unlisted value both give the none text.
			switch(FloorPerformance.deckingAttachment) {
				case DeckingAttachmentTypeEnum.GLUE_NAIL:
					attachment = Language.GLUENAIL;
					break;
				case DeckingAttachmentTypeEnum.NAIL:
					attachment = Language.NAILING;
					break;
				case DeckingAttachmentTypeEnum.DAT_OTHER:
					attachment = Language.OTHER;
					break;
				case DeckingAttachmentTypeEnum.DAT_NONE:
				default:
					attachment = Language.NONE;
					break;
			}

			// Yields "<subfloor label>: <thickness> <decking>, <attachment>".
			return String.Format("{0}: {1} {2}, {3}", Language.SUBFLOOR, thickness, decking, attachment);
		}


		protected String GetCeiling() {
			String thickness = "";

			// The two gypsum options use fixed thicknesses: 0.0127 and 0.015875 are 1/2 and 5/8 of
			// 0.0254, matching the enum names. Any other ceiling type prints the none text.
			switch(FloorPerformance.ceilingType) {
				case FloorPerformance.CeilingTypeEnum.GIPS_1_2:
					thickness = UnitUtils.GetLength(0.0127, ReportGeneralInformation.IsMetric, 2);
					break;
				case FloorPerformance.CeilingTypeEnum.GIPS_5_8:
					thickness = UnitUtils.GetLength(0.015875, ReportGeneralInformation.IsMetric, 3);
					break;
				default:
					thickness = Language.NONE;
					break;
			}

			return String.Format("{0}: {1}", Language.GYPSUMCEILING, thickness);
		}


		protected String GetStrapping() {
			// Returns early, before rowsOfStrapping is formatted into the per-span text.
			if(FloorPerformance.strapping == FloorPerformance.StrappingTypeEnum.ST_NONE) {
				return Language.STRAPPINGNONE;
			}

			String strapping = "";
			String per = String.Format(Web.NOPERSPAN, FloorPerformance.rowsOfStrapping);

			// A value not listed here leaves the size as an empty string, so the result has a
			// blank size.
			switch(FloorPerformance.strapping) {
				case FloorPerformance.StrappingTypeEnum.NOM_1X2:
					strapping = "1x2";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_1X3:
					strapping = "1x3";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_1X4:
					strapping = "1x4";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_1X5:
					strapping = "1x5";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_1X6:
					strapping = "1x6";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_2X2:
					strapping = "2x2";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_2X3:
					strapping = "2x3";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_2X4:
					strapping = "2x4";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_2X5:
					strapping = "2x5";
					break;
				case FloorPerformance.StrappingTypeEnum.NOM_2X6:
					strapping = "2x6";
					break;
			}

			return String.Format("{0}: {1} {2}, {3}", Language.STRAPPING, strapping, Web.SPFNO3PERSTUD, per);
		}

		
		protected String GetBlocking() {
			// With no blocking the bracing-none text is returned. Otherwise SPACED gives the base
			// blocking text, DOUBLE appends the double label, and any other value leaves the text
			// empty.
			if(FloorPerformance.blocking == FloorPerformance.BlockingPlyEnum.NONE) {
				return Language.BRACINGNONE;
			}

			String blocking = "";
			String per = String.Format(Web.NOPERSPAN, FloorPerformance.rowsOfBlocking);

			switch(FloorPerformance.blocking) {
				case FloorPerformance.BlockingPlyEnum.SPACED:
					blocking = Web.DOUBLESPFNO3PERSTUD;
					break;
				case FloorPerformance.BlockingPlyEnum.DOUBLE:
					blocking = String.Format("{0}, {1}", Web.DOUBLESPFNO3PERSTUD, Language.DOUBLE);
					break;
			}

			return String.Format("{0}: {1}, {2}", Language.BLOCKING, blocking, per);
		}
	}
}
