/*
 * Renders the flange notch repair section as a two-column table: a merged title row, an italic
 * note row, and then three rows for each notch repair. Those rows are a tag and location row, a
 * diagram row with dimension text, and a row of numbered installation notes. DisplayTable returns
 * without adding anything when NotchRepairs is null or empty. The diagram file and the last
 * installation note both depend on whether the notch lies within 0.6096 of either member end,
 * which is computed from notch.location and MemberLength. MemberLength must therefore be set
 * before rendering. Metric or imperial text and the regional nail note are chosen by
 * ReportGeneralInformation flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables
{
    class RepairFlangeDetailsStrategy : TableStrategy
    {
        public List<AlveRen.HorizontalMemberPayloadDTO.NotchRepair> NotchRepairs { get; set; }
        /// <summary>
        /// Used to measure a notch's distance from the far end as MemberLength - location. Together
        /// with location, that distance chooses between the end and center versions of the image
        /// and the note.
        /// </summary>
        public double MemberLength { get; set; }
        public override void DisplayTable(Table table)
        {
            if (NotchRepairs == null || NotchRepairs.Count() == 0)
            {
                return;
            }
            // DisplayHeader must run first because it adds the columns and the title row, which
            // makes the title table.Rows[0].
            DisplayHeader(table);
            DisplayAdditionalNotes(table);
            foreach (var notch in NotchRepairs)
            {
                DisplayDiagram(table, notch);
                DisplayInstallationNotes(table,notch);
            }
            
        }
        /// <summary>
        /// Fills cell 1 of the diagram row with three lines of the form "x = value". Here a is the
        /// notch length, b is a fixed value for each unit system, and c is the notch depth. The
        /// first paragraph added is empty and only carries the tab stop; each dimension goes in a
        /// paragraph of its own.
        /// </summary>
        private void DisplayDistances(AlveRen.HorizontalMemberPayloadDTO.NotchRepair notch, Row row)
        {
            row.TopPadding = Unit.FromCentimeter(0.3);

            Paragraph par = row[1].AddParagraph();
            par.Format.TabStops.ClearAll();
            par.Format.AddTabStop(Unit.FromCentimeter(3.5));
            string myString = "{0} = {1}";
            row[1].AddParagraph(string.Format(myString, "a", UnitUtils.GetLength(notch.length, ReportGeneralInformation.IsMetric, 4)));
            row[1].AddParagraph(string.Format(myString, "b", ReportGeneralInformation.IsMetric ? "150 mm" : "6\""));
            row[1].AddParagraph(string.Format(myString, "c", UnitUtils.GetLength(notch.depth, ReportGeneralInformation.IsMetric, 4)));

          
        }
        /// <summary>
        /// Chooses the diagram file, each in an SI or an Imp variant. A notch that is not a side
        /// notch and lies within 0.6096 of either end gets the at-end image; otherwise the side or
        /// top image is chosen by isSide. Example: MemberLength 5.0 and location 4.5 give 5.0 - 4.5
        /// = 0.5, which is below 0.6096, so a top notch uses the at-end file. Side notches never
        /// get the at-end image.
        /// </summary>
        private string GetPNGFileNameByLocaleAndUnit(bool isSide, AlveRen.HorizontalMemberPayloadDTO.NotchRepair notch)
        {
            if (!isSide && (notch.location < 0.6096 || MemberLength-notch.location < 0.6096))
            {
                if (ReportGeneralInformation.IsMetric)
                    return "2x6TopFlangeTopNotchAtEndRepair(SI).png";
                else return "2x6TopFlangeTopNotchatEndRepair(Imp).png";
            }
            if (ReportGeneralInformation.IsMetric & isSide) return "2x6TopFlangeSideNotchRepair(SI).png";
            else if(!ReportGeneralInformation.IsMetric & isSide) return "2x6TopFlangeSideNotchRepair(Imp).png";
            else if (ReportGeneralInformation.IsMetric && !isSide) return "2x6TopFlangeTopNotchRepair(SI).png";
            else if (!ReportGeneralInformation.IsMetric && !isSide) return "2x6TopFlangeTopNotchRepair(Imp).png";

            return null;
        }
        private void DisplayInstallationNotes(Table table, AlveRen.HorizontalMemberPayloadDTO.NotchRepair notch)
        {
            
            // Chooses the nail size and spacing text from the four combinations of IsUS and
            // IsMetric.
            Func<string> nonBCProduct = () =>
            {
                if (ReportGeneralInformation.IsUS && !ReportGeneralInformation.IsMetric) return string.Format(Resources.Web.NAILREINFORCEMENTWITH, "0.128\" x 3\" (10d box) " + Resources.Language.NAILS, " 6\" o.c");
                if (!ReportGeneralInformation.IsUS && ReportGeneralInformation.IsMetric) return string.Format(Resources.Web.NAILREINFORCEMENTWITH, "pneumatic gun " + Resources.Language.NAILS + " (3 mm x 82 mm)", "150 mm o.c");
                if (ReportGeneralInformation.IsUS && ReportGeneralInformation.IsMetric) return string.Format(Resources.Web.NAILREINFORCEMENTWITH, "3.25 mm x 76 mm (10d box) " + Resources.Language.NAILS, " 150 mm o.c");
                if (!ReportGeneralInformation.IsUS && !ReportGeneralInformation.IsMetric) return string.Format(Resources.Web.NAILREINFORCEMENTWITH, "pneumatic gun "+Resources.Language.NAILS +" (0.121\" x 3-1/4\")" , "6\" o.c");
                return string.Empty;
            };
            
            // A single row with both cells merged holds the underlined heading and all the
            // numbered notes. iNoteCount numbers them consecutively from 1, so a note that is left
            // out leaves no gap in the numbering.
            Row row = table.AddRow();

            int iNoteCount = 1;
            row.Cells[0].MergeRight = 1;
            row[0].AddParagraph(Resources.Web.INSTALLATIONNOTES).Format.Font.Underline = Underline.Single;
            row[0].AddParagraph((iNoteCount++).ToString() + ") " + Resources.Web.APPLYCONSTRUCTIONADHESIVE);
            row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.INSTALLREINFORCEMENTTIGHT);
            // nonBCProduct is called twice, once for the check and once for the text. When the
            // result is non-empty it becomes note 3.
            if (!string.IsNullOrEmpty(nonBCProduct())) row[0].AddParagraph((iNoteCount++) + ") " + nonBCProduct());
            // Uses the same end-distance test as the image choice but also applies it to side
            // notches. A notch within 0.6096 of either end gets the end note; any other notch gets
            // the center note.
            if (notch.location < 0.6096 || MemberLength - notch.location < 0.6096)
            {
                row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.FLANGENOTCHENDREINFORCEMENTNOTE);
            }
            else
            {
                row[0].AddParagraph((iNoteCount++) + ") " + Resources.Web.FLANGENOTCHCENTERREINFORCEMENTNOTE);
            }
    
        }
        /// <summary>
        /// Adds two rows per notch. The first is merged and holds the tag and location separated by
        /// a 1.5 cm tab. The second is not merged and holds the diagram in cell 0 and the
        /// dimensions in cell 1.
        /// </summary>
        private void DisplayDiagram(Table table, AlveRen.HorizontalMemberPayloadDTO.NotchRepair notch)
        {
            Row row = table.AddRow();
            Paragraph par = row[0].AddParagraph();
            par.Format.TabStops.ClearAll();
            par.Format.AddTabStop(Unit.FromCentimeter(1.5));
            par.AddText(string.Format(Resources.Web.NOTCHTAG  + " {0}", notch.tag));
            par.AddTab();
            par.AddText(Resources.Web.LOCATION + ": " + UnitUtils.GetLocation(notch.location, ReportGeneralInformation.IsMetric, 3));
            row.TopPadding = Unit.FromCentimeter(0.2);
            row.Cells[0].MergeRight = 1;

            row = table.AddRow();

            // Only NotchType.Side counts as a side notch; every other type is treated as a top
            // notch.
            string myPNGPath = GetPNGFileNameByLocaleAndUnit(notch.type == AlveRen.HorizontalMemberPayloadDTO.NotchRepair.NotchType.Side,notch);

            // The path is built from the assembly directory plus a fixed Images\FlangeNotchRepair
            // folder, joined with backslash separators.
            Image image = row[0].AddImage(DocumentUtils.GetAssemblyDirectory() + @"\Images\FlangeNotchRepair\" + myPNGPath);

            // The height is fixed at 3.5 cm with the aspect ratio locked, so the width scales with
            // the source image.
            image.LockAspectRatio = true;
            image.Height = Unit.FromCentimeter(3.5);
            row.BottomPadding = Unit.FromCentimeter(0.6);

            DisplayDistances(notch, row);

        }

        /// <summary>
        /// Adds one italic note row spanning both columns, placed once before the rows for each
        /// notch.
        /// </summary>
        private void DisplayAdditionalNotes(Table table)
        {
            Row row = table.AddRow();
            row[0].AddParagraph(Resources.Language.NOTENOTCHREPAIRBCPRODUCT);
            row[0].Format.Font.Italic = true;
            row[0].MergeRight = 1;
        }
        /// <summary>
        /// Adds two columns from the FlangeRepairDetails width slots, then a header row. Merging
        /// table.Rows[0] relies on the header being the first row, which holds when the table
        /// starts empty.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            
            TableUtils.AddColumn(table, _widths.Get("FlangeRepairDetails", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("FlangeRepairDetails", 1), ParagraphAlignment.Left);

            Row row = table.AddRow();

            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom);

            row[0].AddParagraph(Resources.Web.REPAIRDETAILFLANGENOTCH);

            table.Rows[0].Cells[0].MergeRight = 1;
        }
    }
}
