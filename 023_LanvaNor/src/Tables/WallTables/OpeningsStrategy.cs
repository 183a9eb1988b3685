/*
 * Renders a wall's openings as a nine-column report table. DisplayTable adds the columns and two
 * header rows through DisplayHeader, then one row per opening; it adds nothing when the Openings
 * list is empty. AddOpeningRow fills each body row cell by cell in the column order the header
 * sets up, so indices 0 to 8 there must stay aligned with the nine AddColumn calls. Lengths and
 * positions are formatted through UnitUtils using the report's metric flag, and the description is
 * shortened to fit its configured column width.
 */
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;
using AlveRen.WallDesign;
using LanvaNor.Resources;

namespace LanvaNor.Tables.WallTables
{
    public class OpeningsStrategy : TableStrategy
    {
        /// <summary>
        /// Must be set before DisplayTable runs; rows are produced in list order.
        /// </summary>
        public List<WallOpening> Openings { get; set; }
        public override void DisplayTable(Table table)
        {
            if (Openings.Any())
            {
                // The columns are created inside DisplayHeader, so it has to run before any body
                // row, or row[0] to row[8] would have no cells to index.
                DisplayHeader(table);
                foreach (var item in Openings)
                {
                    AddOpeningRow(table.AddRow(), item);
                }
            }
        }

        private void AddOpeningRow(Row row, WallOpening opening)
        {
            row[0].AddParagraph(opening.tag.ToString());
            //Try to calculate string width. Not easy - https://stackoverflow.com/questions/721161/is-this-possible-to-measure-text-in-migradoc
            var descWidth = (double)_widths.Get("Openings", 1);
            Font font = row.Document.Styles[StyleNames.Normal].Font;
            // A null or empty description leaves cell 1 blank rather than adding an empty
            // paragraph.
            if (!string.IsNullOrEmpty(opening.description))
            {
                row[1].AddParagraph(opening.description.TruncateWithEllipsis(descWidth - 10, font));
            }
            row[2].AddParagraph(UnitUtils.GetLocation(opening.distance, ReportGeneralInformation.IsMetric));
            // Columns 3 and 5 state which edge the preceding distance and elevation are measured
            // from.
            row[3].AddParagraph(opening.DistanceRightReference ? Resources.Language.RIGHT : Resources.Language.LEFT);
            row[4].AddParagraph(UnitUtils.GetLocation(opening.elevation, ReportGeneralInformation.IsMetric));
            row[5].AddParagraph( opening.ElevationTopReference ? Resources.Language.TOP : Resources.Language.BOTTOM);
            // Height shows a single value unless the opening is sloped and its two heights differ.
            // For example, a sloped opening with start 1.2 and end 1.5 shows "1.2 / 1.5" in the
            // formatted units, while a sloped opening with equal heights shows one value.
            string height = UnitUtils.GetLengthDecimal(opening.startHeight, ReportGeneralInformation.IsMetric);
            if (opening.slopeType != WallOpening.OpeningSlopeTypeEnum.OpeningSlopeTypeNone)
            {
                if (opening.startHeight != opening.endHeight)
                {
                    height += ((" / " + UnitUtils.GetLengthDecimal(opening.endHeight, ReportGeneralInformation.IsMetric)));
                }
            }
            row[6].AddParagraph(height);
            row[7].AddParagraph(UnitUtils.GetLengthDecimal(opening.width, ReportGeneralInformation.IsMetric));

            // Justification is split into a vertical word and a horizontal word, joined as
            // "vertical/horizontal"; TopRight becomes the TOP text, a slash, then the RIGHT text.
            var vertJustification = "";
            var horizJustification = "";
            switch (opening.justification)
            {
                case JustificationTypeEnum.JustificationTypeTopLeft:
                    vertJustification = Resources.Language.TOP;
                    horizJustification = Resources.Language.LEFT;
                    break;
                case JustificationTypeEnum.JustificationTypeTopCenter:
                    vertJustification = Resources.Language.TOP;
                    horizJustification = Resources.Web.MIDDLE;
                    break;
                case JustificationTypeEnum.JustificationTypeTopRight:
                    vertJustification = Resources.Language.TOP;
                    horizJustification = Resources.Language.RIGHT;
                    break;
                case JustificationTypeEnum.JustificationTypeMiddleLeft:
                    vertJustification = Resources.Web.MIDDLE;
                    horizJustification = Resources.Language.LEFT;
                    break;
                case JustificationTypeEnum.JustificationTypeMiddleRight:
                    vertJustification = Resources.Web.MIDDLE;
                    horizJustification = Resources.Language.RIGHT;
                    break;
                case JustificationTypeEnum.JustificationTypeBottomLeft:
                    vertJustification = Resources.Language.BOTTOM;
                    horizJustification = Resources.Language.LEFT;
                    break;
                case JustificationTypeEnum.JustificationTypeBottomCenter:
                    vertJustification = Resources.Language.BOTTOM;
                    horizJustification = Resources.Web.MIDDLE;
                    break;
                case JustificationTypeEnum.JustificationTypeBottomRight:
                    vertJustification = Resources.Language.BOTTOM;
                    horizJustification = Resources.Language.RIGHT;
                    break;
                default:
                    break;
            }
            // The switch leaves both parts empty for MiddleCenter, so that case is written as the
            // single MIDDLE word instead of a joined pair.
            if (opening.justification != JustificationTypeEnum.JustificationTypeMiddleCenter)
            {
                row[8].AddParagraph($"{vertJustification}/{horizJustification}");
            }
            else
            {
                row[8].AddParagraph(Resources.Web.MIDDLE);
            }

        }

        protected override void DisplayHeader(Table table)
        {
            // Nine left-aligned columns with widths read by index from the "Openings" width set;
            // this order defines the cell indices used in AddOpeningRow.
            TableUtils.AddColumn(table, _widths.Get("Openings", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 5), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 6), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 7), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("Openings", 8), ParagraphAlignment.Left);
            Row sumRow = table.AddRow();
            TableUtils.InitHeaderRow(sumRow, true, false, false);
            // The title cell is merged with the next cell, so the OPENINGS title spans the tag and
            // description columns.
            sumRow[0].MergeRight = 1;
            sumRow[0].AddParagraph(Resources.Web.OPENINGS);

            // Column captions. REF appears twice: once for the distance reference and once for the
            // elevation reference.
            Row componentRow = table.AddRow();
            TableUtils.InitHeaderRow(componentRow, false, true);
            componentRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            componentRow[1].AddParagraph(Resources.Language.DESCRIPTION);
            componentRow[2].AddParagraph(Resources.Web.DISTANCE);
            componentRow[3].AddParagraph(Resources.Language.REF);
            componentRow[4].AddParagraph(Resources.Language.ELEVATION);
            componentRow[5].AddParagraph(Resources.Language.REF);
            componentRow[6].AddParagraph(Resources.Language.HEIGHT);
            componentRow[7].AddParagraph(Resources.Language.WIDTH);
            componentRow[8].AddParagraph(Resources.Web.JUSTIFICATION);
        }
    }
}
