/*
 * Lists design notes or cautions, picked by Type, in a single-column table. DisplayTable adds the
 * header and one row only when at least one note of the matching message level is flagged for the
 * member report. AddNotes then puts each qualifying note as its own paragraph inside that row's
 * single cell, so all notes share one table cell.
 */
namespace LanvaNor.Tables
{
    using BCCalcResources.Resources;

    using RenteVio;

    using MigraDocCore.DocumentObjectModel;
    using MigraDocCore.DocumentObjectModel.Tables;

    using System.Collections.Generic;
    using System.Linq;

    public class NotesStrategy : TableStrategy
    {
        /// <summary>
        /// Chooses which message level is listed and which title DisplayHeader writes.
        /// </summary>
        public TableType Type { get; set; }

        public List<Note> Notes { get; set; }

        /// <summary>
        /// Display the notes.
        /// </summary>
        /// <param name="table"></param>
        public override void DisplayTable(Table table)
        {
            // Notes
            if (this.Notes.Any(x => x.messageType == Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL && x.includeInMemberReportDesignNotes) && this.Type == TableType.Notes)
            {
                this.DisplayHeader(table);
                this.AddNotes(table.AddRow());
            }
            else if (this.Notes.Any(x => x.messageType == Note.DesignNoteMessageTypeEnum.WARNING_LEVEL && x.includeInMemberReportDesignNotes) && this.Type == TableType.Cautions)
            {
                this.DisplayHeader(table);
                this.AddNotes(table.AddRow());
            }
        }

        protected override void DisplayHeader(Table table)
        {
            // One fixed column of 14.75 cm, rather than a width taken from the _widths lookup used
            // by the other tables.
            TableUtils.AddColumn(table, Unit.FromCentimeter(14.75), ParagraphAlignment.Left);

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Bottom, false);
            string str = "";
            switch (this.Type)
            {
                case TableType.Notes:
                    str = Language.NOTES;
                    break;
                case TableType.Cautions:
                    str = Language.CAUTIONS;
                    break;
                case TableType.NotesAndCautions:
                default:
                    str = "NotImplemented";
                    break;
            }

            row[0].AddParagraph(str);
        }

        private void AddNotes(Row row)
        {
            foreach (Note note in this.Notes)
            {
                // The combined type lists every note whatever its message type; notes and cautions
                // list only those flagged for the member report, as DisplayTable tests.
                if (this.Type == TableType.NotesAndCautions
                    || (this.Type == TableType.Notes && note.messageType == Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL && note.includeInMemberReportDesignNotes)
                    || (this.Type == TableType.Cautions && note.messageType == Note.DesignNoteMessageTypeEnum.WARNING_LEVEL && note.includeInMemberReportDesignNotes))
                {
                    // Note text is passed through LanguageUtils.GetAPIEncodedString before it is
                    // placed in the cell.
                    row[0].AddParagraph(LanguageUtils.GetAPIEncodedString(note.strText));
                }
            }
        }
    }
}
