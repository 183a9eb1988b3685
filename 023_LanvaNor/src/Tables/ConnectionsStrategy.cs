/*
 * Renders a two-column full-length connection section: a header row with a merged title, then one
 * row with the connection diagram image in the left cell and the dimension and fastening notes in
 * the right cell. DisplayTable adds nothing when the results report no connection. Otherwise it
 * first builds Pattern from Member and Connection, and every later helper reads that shared
 * Pattern, so it must be set before the header and diagram are drawn.
 */
using LanvaNor.Utils;
using QualaRio.Connections.Interface;
using QualaRio.Connections.Utils;
using AlveRen;
using Resources;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Linq;

namespace LanvaNor.Tables
{
    public class ConnectionsStrategy : TableStrategy
    {
        public MemberPayload Member { get; set; }
        public ConnectionInput Connection { get; set; }
        public ConnectionResults Results { get; set; }

        private IFullLengthConnection Pattern { get; set; }

        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            // Returns before any column or row is added, so the table stays empty when there is no
            // connection.
            if (Results.connectionType == ConnectionTypeEnum.NOCONNECTION)
                return;
            
            Pattern = ConnectionProtoUtil.FullLengthFromProto(Member, Connection);
            
            DisplayHeader(table);
            DisplayDiagram(table.AddRow());
        }

        /// <summary>
        /// Lays the dimension notes out in two tab columns in the right cell: notes 0 and 2 on the
        /// first line, notes 1 and 3 on the second, and each further note on its own line after a
        /// tab, so it lines up with the second column. At least four notes are needed, because
        /// ElementAt throws for a missing index.
        /// </summary>
        private void DisplayDistances(Row row)
        {
            row.TopPadding = Unit.FromCentimeter(0.3);
            var paragraph = row[1].AddParagraph();
            paragraph.Format.TabStops.ClearAll();
            paragraph.Format.AddTabStop(Unit.FromCentimeter(3.5));

            var notes = ConnectionNotesUtil.GetDimensionNotes(Pattern, Results.loadingType, Member.product.productDepth, ReportGeneralInformation.IsMetric);
            paragraph.AddText(notes.ElementAt(0)); paragraph.AddTab();
            paragraph.AddText(notes.ElementAt(2)); paragraph.AddLineBreak();
            paragraph.AddText(notes.ElementAt(1)); paragraph.AddTab();
            paragraph.AddText(notes.ElementAt(3));

            for (int i = 4; i < notes.Count; i++)
            {
                paragraph.AddLineBreak();
                paragraph.AddTab();
                paragraph.AddText(notes.ElementAt(i));
            }
        }

        private void DisplayConnectionInfo(Row row, bool isMetric)
        {
            var texts = ConnectionNotesUtil.GetFasteningNote(Pattern, Results.loadingType, Results.sideLoading, isMetric);
            // Each fastening note becomes its own paragraph in the right cell, below the distances
            // paragraph added earlier in the same cell.
            foreach (var text in texts)
            {
                row[1].AddParagraph(text);
            }
        }

        private void DisplayDiagram(Row row)
        {
            var imageFileName = ConnectionImageUtil.GetFullLengthImageFile(Pattern);
            Image image = row[0].AddImage(DocumentUtils.GetAssemblyDirectory() + @"\Images\Connections\" + imageFileName);
            image.LockAspectRatio = true;
            image.Height = Unit.FromCentimeter(3.5);
            row.TopPadding = Unit.FromCentimeter(0.3);

            // Distances are written before the fastening notes because both append to the right
            // cell in call order.
            DisplayDistances(row);
            DisplayConnectionInfo(row, ReportGeneralInformation.IsMetric);
        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, this._widths.Get("SideLoadConnection", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("SideLoadConnection", 1), ParagraphAlignment.Left);
            
            var row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom, false);
            row[0].AddParagraph(Resources.Web.CONNECTIONDIAGRAMFULLLENGTHOFMEMBER);
            // Merges the title across both columns. This targets the table's first row, which is
            // the header row only when the table was empty on entry.
            table.Rows[0].Cells[0].MergeRight = 1;
        }
    }
}
