/*
 * Renders the hole restoration repair section as a two-column table: a merged title, an italic
 * note, and one tag and location row for each repaired hole. A single shared diagram and one row
 * of numbered installation notes follow all the hole rows. DisplayTable adds nothing when
 * HoleRepairs is null or empty. Unlike the flange notch section, the diagram and notes appear once
 * at the end, not once per repair. Column widths reuse the FlangeRepairDetails slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables
{
   public class RepairHoleDetailsStrategy : TableStrategy
    {
        public List<AlveRen.HorizontalMemberPayloadDTO.Hole> HoleRepairs { get; set; }
        public override void DisplayTable(Table table)
        {
            if (HoleRepairs == null || HoleRepairs.Count() == 0)
            {
                return;
            }
            DisplayHeader(table);
            DisplayAdditionalNotes(table);
            foreach (var hole in HoleRepairs)
            {
                DisplayDiagram(table, hole);
            }
            DisplayImageSection(table);
            DisplayInstallationNotes(table);
        }
        /// <summary>
        /// The file name depends only on IsMetric: the SI file for metric reports, the Imp file
        /// otherwise.
        /// </summary>
        private string GetPNGFileNameByLocaleAndUnit()
        {
            if (ReportGeneralInformation.IsMetric) return "HoleRestorationRepair(SI).png";
            else if (!ReportGeneralInformation.IsMetric) return "HoleRestorationRepair(Imp).png";

            return null;
        }
        /// <summary>
        /// Adds the four installation notes, numbered 1 to 4, in a single merged row. The first
        /// note places fixed nail text between two resource strings.
        /// </summary>
        private void DisplayInstallationNotes(Table table)
        {
            Row row = table.AddRow();
            int iNoteCount = 1;
            row.Cells[0].MergeRight = 1;
            row[0].AddParagraph(Resources.Web.INSTALLATIONNOTES).Format.Font.Underline = Underline.Single;
            row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.ATTACHWITH3ROWS+" 8d nails @ 4\"o.c."+ Resources.Web.CLINCHED+ ".");
            row[0].AddParagraph((iNoteCount++).ToString() + ") " + Resources.Web.APPLYCONSTRUCTIONADHESIVE);
            row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.HOLESREPAIRREINFORCEMENTNOTE);
            row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.HOLESREPAIRLIMITATIONNOTE);
        }
        /// <summary>
        /// Gives each hole only a header row, with its id and center location separated by a 1.5 cm
        /// tab. No image is added per hole.
        /// </summary>
        private void DisplayDiagram(Table table, AlveRen.HorizontalMemberPayloadDTO.Hole hole)
        {
            Row row = table.AddRow();
            Paragraph par = row[0].AddParagraph();
            par.Format.TabStops.ClearAll();
            par.Format.AddTabStop(Unit.FromCentimeter(1.5));
            par.AddText(string.Format(Resources.Web.HOLETAG + " {0}", hole.id));
            par.AddTab();
            par.AddText(Resources.Web.LOCATION + ": " + UnitUtils.GetLocation(hole.center, ReportGeneralInformation.IsMetric, 3));
            row.TopPadding = Unit.FromCentimeter(0.2);
            row.Cells[0].MergeRight = 1;

        }
        /// <summary>
        /// Adds one image row after all the hole rows. Cell 1 of that row stays empty.
        /// </summary>
        private void DisplayImageSection(Table table)
        {
            Row row = table.AddRow();
            string myPNGPath = GetPNGFileNameByLocaleAndUnit();
            Image image = row[0].AddImage(DocumentUtils.GetAssemblyDirectory() + @"\Images\HoleRepair\" + myPNGPath);
            image.LockAspectRatio = true;
            image.Height = Unit.FromCentimeter(3.5);
            row.BottomPadding = Unit.FromCentimeter(0.6);
        }
        private void DisplayAdditionalNotes(Table table)
        {
            Row row = table.AddRow();
            row[0].AddParagraph(Resources.Web.NOTEHOLEREPAIRBCPRODUCT);
            row[0].Format.Font.Italic = true;
            row[0].MergeRight = 1;
        }
        /// <summary>
        /// The header row must be table.Rows[0] so that the final merge applies to it.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {

            TableUtils.AddColumn(table, _widths.Get("FlangeRepairDetails", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("FlangeRepairDetails", 1), ParagraphAlignment.Left);

            Row row = table.AddRow();

            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom);

            row[0].AddParagraph(Resources.Web.REPAIRDETAILHOLE);

            table.Rows[0].Cells[0].MergeRight = 1;
        }
    }
}
