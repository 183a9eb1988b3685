/*
 * Builds a one-column disclosure block in a MigraDoc table: an optional column, a bold header row
 * with the disclosure title, then a single justified 8 pt body row holding the disclosure text.
 * The column width is looked up through the inherited _widths under widthsName, which the
 * cover-page subclass changes so the same layout can take a different width.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using LanvaNor.Tables;

namespace LanvaNor
{
    public class DisclosureStrategy : TableStrategy
    {
        /// <summary>
        /// Key passed to _widths.Get to choose the column width; each constructor sets it.
        /// </summary>
        protected String widthsName;

        /// <summary>
        /// When true, DisplayTable adds its own column; when false, the table must already have a
        /// column, because row[0] is accessed.
        /// </summary>
        private Boolean _addRow = true;
        public Boolean AddRow
        {
            get { return _addRow; }
            set { _addRow = value; }
        }

        public DisclosureStrategy()
        {
            widthsName = "Disclosure";
        }
        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            if (AddRow)
            {
                // The column has to exist before any row is added, because a MigraDoc row only
                // gets cells for the columns present when it is created.
                TableUtils.AddColumn(table, _widths.Get(widthsName, 0), ParagraphAlignment.Left);
            }
            DisplayHeader(table);

            MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();
            row.Format.Font.Size = Unit.FromPoint(8);
            var paragraph = row[0].AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Justify;

            paragraph.AddText(Resources.Web.DISCLOSURE_PART1);
        }

        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            MigraDocCore.DocumentObjectModel.Tables.Row headerRow = table.AddRow();

            TableUtils.InitHeaderRow(headerRow, true, true);

            // Only cell 0 is filled, so the header spans just the first column.
            headerRow[0].AddParagraph(Resources.Language.DISCLOSURE);
        }
    }

    public class CoverPageDisclosureStrategy : DisclosureStrategy
    {
        public CoverPageDisclosureStrategy()
        {
            widthsName = "CoverPageDisclosure";
        }
    }
}
