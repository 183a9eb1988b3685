/*
 * Renders concentrated side-load connection diagrams as a two-column table with a merged title.
 * Each SideLoadConnection whose connection is non-null then gets a merged tag row and a diagram
 * row. DisplayTable adds nothing when the list is null, empty, or has no entry with a connection.
 * Each entry is converted to an IConcentratedConnection by ConnectionProtoUtil. The QualaRio
 * connection utilities then take that object to supply the image file name, the dimension notes
 * and the fastening notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using AlveRen;

namespace LanvaNor.Tables
{
    public class SideLoadConnectionsStrategy : TableStrategy
    {
        /// <summary>
        /// Entries with a null connection are skipped both in the emptiness checks and when the
        /// diagrams are drawn.
        /// </summary>
        public List<AlveRen.SideLoadConnection> sideLoadConnectionColl { get; set; }
        public override void DisplayTable(Table table)
        {
            if (sideLoadConnectionColl == null || sideLoadConnectionColl.Count() == 0)
            {
                return;
            }
            // This check keeps the table from showing only a header when every entry lacks a
            // connection.
            if (sideLoadConnectionColl.Where(x=>x.connection!=null).Count()==0)
            {
                return;
            }
            DisplayHeader(table);
           
            DisplayDiagram(table);
        }
        /// <summary>
        /// Writes the dimension notes into cell 1 of the diagram row, followed by the fastening
        /// notes. The first four notes are read without checking, so GetDimensionNotes must return
        /// at least four. A fifth and sixth note are shown only when they are present.
        /// </summary>
        private void DisplayDistances(QualaRio.Connections.Interface.IConcentratedConnection sideLConnection, Row row)
        {

            System.Collections.Generic.List<string> connectionNotes = QualaRio.Connections.Utils.ConnectionNotesUtil.GetDimensionNotes(sideLConnection, ReportGeneralInformation.IsMetric);

            row.TopPadding = Unit.FromCentimeter(0.3);

            Paragraph par = row[1].AddParagraph();
            par.Format.TabStops.ClearAll();
            par.Format.AddTabStop(Unit.FromCentimeter(3.5));
            row[1].AddParagraph(connectionNotes.ElementAt(0));
            row[1].AddParagraph(connectionNotes.ElementAt(1));
            row[1].AddParagraph(connectionNotes.ElementAt(2));   
            row[1].AddParagraph(connectionNotes.ElementAt(3));
            if(connectionNotes.Count>4) row[1].AddParagraph(connectionNotes.ElementAt(4));

            if (connectionNotes.Count > 5) row[1].AddParagraph(connectionNotes.ElementAt(5));



            DisplayConnectionInfo(row, true, sideLConnection);
        }

        /// <summary>
        /// Appends each fastening note as its own paragraph in cell 1, after the dimension notes.
        /// </summary>
        private void DisplayConnectionInfo(Row row, bool isMetric, QualaRio.Connections.Interface.IConcentratedConnection sideLoad)
        {
            foreach (string fasteningNote in QualaRio.Connections.Utils.ConnectionNotesUtil.GetFasteningNotes(sideLoad))
            {
                row[1].AddParagraph(fasteningNote);
            }
        }
        private void DisplayDiagram(Table table)
        {
            foreach (AlveRen.SideLoadConnection sideLoad in sideLoadConnectionColl)
            {
                if (sideLoad.connection != null)
                {
                    // The tag row spans both columns, with the connection tag and the load tags
                    // separated by a 1.5 cm tab.
                    Row row = table.AddRow();
                    Paragraph par = row[0].AddParagraph();
                    par.Format.TabStops.ClearAll();
                    par.Format.AddTabStop(Unit.FromCentimeter(1.5));
                    par.AddText(string.Format(Resources.Web.CONNECTIONTAG + " {0}", sideLoad.sideloadconnectionTag));
                    par.AddTab();
                    par.AddText(string.Format(Resources.Web.APPLIESTOLOADTAGS, sideLoad.loadTag));        
                    row.TopPadding = Unit.FromCentimeter(0.2);
                    row.Cells[0].MergeRight = 1;

                    // The same converted connection is used for the image lookup and for the
                    // notes, so all of them describe the same pattern.
                    QualaRio.Connections.Interface.IConcentratedConnection concNotchConn = QualaRio.Connections.Utils.ConnectionProtoUtil.ConcentratedPatternFromProto(sideLoad);

                    row = table.AddRow();

                    string pngPath = QualaRio.Connections.Utils.ConnectionImageUtil.GetConcentratedImageFile(concNotchConn);

                    // The image goes in cell 0 at a height of 3.5 cm. DisplayDistances then fills
                    // cell 1 of the same row.
                    Image image = row[0].AddImage(DocumentUtils.GetAssemblyDirectory() + @"\Images\Connections\SideLoadConnection\" + pngPath);
                    image.LockAspectRatio = true;
                    image.Height = Unit.FromCentimeter(3.5);
                    row.BottomPadding = Unit.FromCentimeter(0.6);

                    DisplayDistances(concNotchConn, row);
                }
              
            }
        }
        /// <summary>
        /// Adds two columns from the SideLoadConnection width slots, then merges the title cell in
        /// table.Rows[0] across both columns.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("SideLoadConnection", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SideLoadConnection", 1), ParagraphAlignment.Left);

            Row row = table.AddRow();

            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom);

            row[0].AddParagraph(Resources.Web.CONNECTIONDIAGRAMSCONCENTRATEDSIDELOADS);
         

            table.Rows[0].Cells[0].MergeRight = 1;
        }

    }
}
