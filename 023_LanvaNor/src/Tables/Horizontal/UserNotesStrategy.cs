/*
 * Adds a notes section to a table only when UserNotes is non-empty: DisplayHeader first adds one
 * 14.75 cm left-aligned column and a header row with the notes caption, then DisplayTable adds a
 * single row that holds the notes text.
 */
namespace LanvaNor.Tables.Horizontal {
	using System;

	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Tables;

	using Resources;

	public class UserNotesStrategy : TableStrategy {
		public String UserNotes { get; set; }

		public override void DisplayTable(Table table) {
			if(!String.IsNullOrEmpty(UserNotes)) {
				this.DisplayHeader(table);				
				table.AddRow()[0].AddParagraph(UserNotes);
			}
		}

		protected override void DisplayHeader(Table table) {
			TableUtils.AddColumn(table, Unit.FromCentimeter(14.75), ParagraphAlignment.Left);
		
			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row);
			row[0].AddParagraph(Language.USERNOTES);
		}
	}
}
