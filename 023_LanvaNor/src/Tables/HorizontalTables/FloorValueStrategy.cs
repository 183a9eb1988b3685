/*
 * Renders the BC FloorValue summary as a three-column table. It replaces the base header with a
 * title row merged across all three columns. AddRows then lays out a label, a bar gauge and the
 * subfloor text, then a legend and the sheathing rating, then the controlling location, and for
 * two special linked-frequency values an error note. The gauge and the location line choose
 * between BCFV's linked and unlinked fields the same way: a negative naturalFrequencyLinked
 * selects the unlinked ones. GetSubFloor reads the inherited FloorPerformance, so it must be set
 * along with BCFV before DisplayTable runs.
 */
namespace LanvaNor.Tables.HorizontalTables {
	using System;

	using RenteVio;
	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Shapes;
	using MigraDocCore.DocumentObjectModel.Tables;

	using Resources;

	public class FloorValueStrategy : VibrationStrategy {
		public FloorValue BCFV { get; set; }
		
		protected override String GetTableTitle() {
			return Web.BCFloorValueSummary;
		}
		
		protected override void DisplayHeader(Table table) {

			TableUtils.AddColumn(table, _widths.Get("VibrationSummary", 0), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("VibrationSummary", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("VibrationSummary", 2), ParagraphAlignment.Left);
			
			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row);
			row[0].MergeRight = 2;
			row[0].AddParagraph(GetTableTitle());
		}
		
		/// <summary>
		/// Draws the gauge by stacking images in two text frames: a dark outline bar, a light
		/// track, a green fill for the rating, nine thin dividers and two black fences at 30% and
		/// 70% of the track.
		/// </summary>
		protected void AddBCFVGraphic(Cell cell) {
			const Double minimumFrequency = 6.75;
			const Double maximumFrequency = 14.25;
			Unit width = _widths.Get("VibrationSummary", 1) - Unit.FromPoint(10);
			// Maps the frequency linearly onto 0..1 between 6.75 and 14.25. For example, 10.5
			// gives (10.5 - 6.75) / 7.5 = 0.5, so the green fill covers half the track. The clamp
			// below turns 5.0 into 0 and 16.0 into 1.
			Double rating = ((BCFV.naturalFrequencyLinked < 0 ? BCFV.naturalFrequency : BCFV.naturalFrequencyLinked) - minimumFrequency) / (maximumFrequency - minimumFrequency);
			
			rating = Math.Max(0, Math.Min(1, rating));

			TextFrame frame = cell.AddTextFrame();
			frame.Height = 0;
			frame.WrapFormat.Style = WrapStyle.TopBottom;
			frame.MarginLeft = 0;
			frame.MarginTop = Unit.FromPoint(2);

			// This bar spans 0 to width + 1.5 pt across and 2 to 9 pt down. The track in the next
			// frame spans 1 pt to width + 1 pt across and 3 to 8 pt down. That leaves a dark edge
			// of 1 pt on the left, top and bottom, and 0.5 pt on the right.
			Image image = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\DarkGreyBar.png");
			image.WrapFormat.Style = WrapStyle.TopBottom;
			image.Width = width + Unit.FromPoint(1.5);
			image.Height = Unit.FromPoint(7);

			Unit height = Unit.FromPoint(5);

			// Background
			frame = cell.AddTextFrame();
			frame.Height = 0;
			frame.WrapFormat.Style = WrapStyle.TopBottom;
			frame.MarginLeft = Unit.FromPoint(1);
			frame.MarginTop = Unit.FromPoint(3);

			image = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\LightGreyBar.png");
			image.WrapFormat.Style = WrapStyle.TopBottom;
			image.Width = width;
			image.Height = height;

			// Colored Bar
			if(rating > 0) {
				Image typed = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\GreenBar.png");
				typed.WrapFormat.Style = WrapStyle.TopBottom;
				typed.Width = width * rating;
				typed.Height = height;
			}

			// Dividers
			for(Int32 i = 1; i <= 9; i++) {
				Image typed = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\DarkGreyBar.png");
				typed.WrapFormat.Style = WrapStyle.TopBottom;
				typed.Width = Unit.FromPoint(.1);
				typed.Height = height;
				typed.Left = width * i * .1;
			}

			// Fences
			Image fence = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\BlackBar.png");
			fence.WrapFormat.Style = WrapStyle.TopBottom;
			fence.Width = Unit.FromPoint(.5);
			fence.Height = height;
			fence.Left = width * .3;

			Image fence2 = frame.AddImage(DocumentUtils.GetAssemblyDirectory() + "\\Images\\BlackBar.png");
			fence2.WrapFormat.Style = WrapStyle.TopBottom;
			fence2.Width = Unit.FromPoint(.5);
			fence2.Height = height;
			fence2.Left = width * .7;
		}

		protected void AddBCFVLegend(Cell cell) {
			cell.AddParagraph("Minimum  Enhanced Premium").Format.Font.Size = 8.5;
		}

		/// <summary>
		/// Row 2 puts the legend under the gauge, leaving column 0 empty. Row 3 merges columns 0
		/// and 1 for the location, leaving column 2 empty.
		/// </summary>
		protected override void AddRows(Table table) {
			Row row = table.AddRow();
			row[0].AddParagraph("BC FloorValue®:");
			AddBCFVGraphic(row[1]);
			row[2].AddParagraph(GetSubFloor());
						
			row = table.AddRow();
			AddBCFVLegend(row[1]);
			row[2].AddParagraph(GetSheathingRating());
			
			row = table.AddRow();
			row[0].MergeRight = 1;
			row[0].AddParagraph(GetLocation());

			// Only the exact values -99 and -98 add this full-width note row; other negative
			// values only switch the gauge and location to the unlinked fields.
			if(BCFV.naturalFrequencyLinked == -99 || BCFV.naturalFrequencyLinked == -98) {
				row = table.AddRow();
				row[0].MergeRight = 2;
				row[0].AddParagraph(GetErrorNote());
			}
		}

		/// <summary>
		/// Web.SubfloorRating is a format string whose {0} receives the rating name; any sheathing
		/// value outside the four listed gets the see-cautions text instead.
		/// </summary>
		protected String GetSheathingRating() {
			String rating = "";
			String ratingMessage = Web.SubfloorRating;

			switch(BCFV.sheathingRating) {
				case FloorValue.SheathingEnum.CODE_MINIMUM:
					rating = String.Format(ratingMessage, "Code Minimum");
					break;
				case FloorValue.SheathingEnum.STANDARD:
					rating = String.Format(ratingMessage, "Standard");
					break;
				case FloorValue.SheathingEnum.ENHANCED:
					rating = String.Format(ratingMessage, "Enhanced");
					break;
				case FloorValue.SheathingEnum.PREMIUM:
					rating = String.Format(ratingMessage, "Premium");
					break;
				default:
					rating = String.Format(ratingMessage, Web.SeeCautions);
					break;
			}

			return rating;
		}

		protected String GetLocation() {
			// Uses the same test as the gauge, so the printed location is the one paired with the
			// frequency drawn.
			Double location = BCFV.naturalFrequencyLinked < 0 ? BCFV.location : BCFV.locationLinked;
			return String.Format("Controlling Location: {0}", UnitUtils.GetLocation(location, ReportGeneralInformation.IsMetric));
		}

		protected String GetFrequencyRating() {
			return "Frequency rating to be added here";
		}

		protected String GetErrorNote() {
			return Web.BCFloorValueIsBasedOnRigidSupportsDueToAnErrorWithLinkedSupportingMembers;
		}
	}
}
