/*
 * Builds a ten-column MigraDoc summary table of the holes and hole repairs in a horizontal member.
 * DisplayTable adds the columns and header row only when at least one list has entries. It then
 * appends one row per hole, followed by one row per repair, and fills every row through
 * AddHoleRow. Column widths come from the inherited _widths lookup under "HolesSummary", so header
 * labels and row cells must stay matched by index 0–9. Units follow
 * ReportGeneralInformation.IsMetric, and MemberDepth supplies the elevation shown for vertical
 * circular holes.
 */
using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using AlveRen;
using LanvaNor.DAO;

namespace LanvaNor.Tables
{
    public class HolesStrategy : TableStrategy
    {
        /// <summary>
        /// Regular holes, each shown as a row whose key starts with "H". DisplayTable reads Count
        /// directly, so this list must be set, even to an empty list, before rendering.
        /// </summary>
        public List<AlveRen.HorizontalMemberPayloadDTO.Hole> Holes { get; set; }
        /// <summary>
        /// Repaired holes, shown after all regular holes with an "R" key. Like Holes, this list
        /// must be set before DisplayTable runs.
        /// </summary>
        public List<AlveRen.HorizontalMemberPayloadDTO.Hole> HoleRepairs { get; set; }
        /// <summary>
        /// Printed in the elevation column in place of the hole's own elevation, but only for
        /// vertical circular holes.
        /// </summary>
        public double MemberDepth { get; set; }
        public override void DisplayTable(Table table)
        {
            if (Holes.Count > 0 || HoleRepairs.Count>0) //this table should not be displayed if there are no holes
            {
                // Columns are created inside DisplayHeader, so when both lists are empty the table
                // is left with no columns and no rows.
                DisplayHeader(table);
                foreach (AlveRen.HorizontalMemberPayloadDTO.Hole hole in Holes)
                {
                    this.AddHoleRow(table.AddRow(), hole,false);
                }
                // Repairs are appended after every regular hole, so all H rows come before any R
                // row.
                foreach (AlveRen.HorizontalMemberPayloadDTO.Hole hole in HoleRepairs)
                {
                    this.AddHoleRow(table.AddRow(), hole, true);
                }
            }
        }
        /// <summary>
        /// Defines ten columns from width slots 0–9 and adds one header row. The REF label appears
        /// twice: cell 3 belongs to the horizontal reference beside center, and cell 5 to the
        /// vertical reference beside elevation.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 5), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 6), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 7), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 8), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HolesSummary", 9), ParagraphAlignment.Left);

            Row row = table.AddRow();

            TableUtils.InitHeaderRow(row, true, true, false, VerticalAlignment.Bottom);

            row[0].AddParagraph(Resources.Web.HOLESUMMARY);
            row[1].AddParagraph(Resources.Web.DESCRIPTION);
            row[2].AddParagraph(Resources.Language.CENTER);
            row[3].AddParagraph(Resources.Language.REF);
            row[4].AddParagraph(Resources.Language.ELEVATION);
            row[5].AddParagraph(Resources.Language.REF);
            row[6].AddParagraph(Resources.Language.HEIGHT);
            row[7].AddParagraph(Resources.Language.WIDTH);
            row[8].AddParagraph(Resources.Language.SHAPE);
            row[9].AddParagraph(Resources.Language.ORIENTATION);

            
        }
        
        /// <summary>
        /// Fills cells 0–9 of a row the caller has already added. A cell with no value to show is
        /// left blank: an empty description, the width of a circular hole, or an unlisted shape or
        /// orientation.
        /// </summary>
        private void AddHoleRow(Row row, AlveRen.HorizontalMemberPayloadDTO.Hole hole, bool isRepair)
        {
            // The id is parsed as an integer and padded to two digits. For example, "7" becomes
            // "07" and then "H07" or "R07". A non-numeric id makes int.Parse throw
            // FormatException.
            String key = int.Parse(hole.id).ToString("D2");
            if (isRepair) key = "R" + key;
            else
            {
                key = "H" + key;
                // Only regular holes can get the prescriptive suffix, and only when all three
                // tests pass: width below 0.0508, horizontal orientation and circular shape. For
                // example, hole 3 that is horizontal, circular and 0.04 wide is labelled "H03 - "
                // followed by the prescriptive text.
                if(hole.width<0.0508 && hole.orientation==AlveRen.HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.HORIZONTAL && hole.shape == AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.CIRCULAR)
                {
                    key = key + " - " + Resources.Web.PRESCRIPTIVE;
                }
            }
                
            row[0].AddParagraph(key);
            // The description is shortened to fit the column-1 width minus 10, measured with the
            // font of the document's Normal style.
            double maxwith = _widths.Get("HolesSummary", 1);
            Font font = row.Document.Styles["Normal"].Font;
            if (!string.IsNullOrEmpty(hole.description)) row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(hole.description, maxwith-10, font));
            row[2].AddParagraph(UnitUtils.GetLocation(hole.center, ReportGeneralInformation.IsMetric, 3));
            // The horizontal reference is printed as R when rightReference is true and as L
            // otherwise.
            row[3].AddParagraph(hole.rightReference ? Resources.Language.R : Resources.Language.L);
            // Vertical circular holes show MemberDepth instead of hole.elevation. Every other hole
            // shows its stored elevation.
            if(hole.orientation== AlveRen.HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.VERTICAL && hole.shape== AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.CIRCULAR) row[4].AddParagraph(UnitUtils.GetLengthDecimal(MemberDepth, ReportGeneralInformation.IsMetric, 3,true));
            else  row[4].AddParagraph(UnitUtils.GetLengthDecimal(hole.elevation, ReportGeneralInformation.IsMetric, 3, true));
            // Any vertical reference other than CENTER or TOP, including values not listed here,
            // is printed as BOTTOM.
            switch (hole.vertReference)
            {
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleVerticalReference.CENTER:
                    row[5].AddParagraph(Resources.Language.CENTER);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleVerticalReference.TOP:
                    row[5].AddParagraph(Resources.Language.TOP);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleVerticalReference.BOTTOM:
                default:
                    row[5].AddParagraph(Resources.Language.BOTTOM);
                    break;
            }
            row[6].AddParagraph(UnitUtils.GetLength(hole.Height, ReportGeneralInformation.IsMetric, 4));

            // Width is left blank for circular holes and printed for every other shape.
            if(hole.shape!=AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.CIRCULAR) row[7].AddParagraph(UnitUtils.GetLength(hole.width, ReportGeneralInformation.IsMetric, 4));
            
            // A shape value not listed here leaves cell 8 empty. The OBROUND and RoundedRectangle
            // labels come from the Web resources; the other two come from the Language resources.
            switch (hole.shape)
            {
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.RECTANGULAR:
                    row[8].AddParagraph(Resources.Language.RECTANGULAR);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.CIRCULAR:
                    row[8].AddParagraph(Resources.Language.CIRCULAR);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.OBROUND:
                    row[8].AddParagraph(Resources.Web.OBROUND);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.RoundedRectangle:
                    row[8].AddParagraph(Resources.Web.ROUNDEDRECTANGULAR);
                    break;
                default:
                    break;
            }

            // An orientation value not listed here leaves cell 9 empty.
            switch (hole.orientation)
            {
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.VERTICAL:
                    row[9].AddParagraph(Resources.Language.VERTICAL);
                    break;
                case AlveRen.HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.HORIZONTAL:
                    row[9].AddParagraph(Resources.Language.HORIZONTAL);
                    break;
                default:
                    break;
            }
        }
    }
}
