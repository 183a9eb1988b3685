/*
 * Fills the NBCC vibration summary: it supplies the title for the base header and adds two rows of
 * two cells, subfloor beside ceiling, then strapping beside blocking.
 */
namespace LanvaNor.Tables.HorizontalTables {
	using System;

	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Tables;

	using RenteVio;
	
	using Resources;

	public class NBCCVibrationStrategy : VibrationStrategy {
		protected override String GetTableTitle() {
			return Web.NBCCVibrationSummary;
		}

		protected override void AddRows(Table table) {
			Row row = table.AddRow();
			row[0].AddParagraph(GetSubFloor());
			row[1].AddParagraph(GetCeiling());
			row = table.AddRow();
			row[0].AddParagraph(GetStrapping());
			row[1].AddParagraph(GetBlocking());			
		}
	}
}
