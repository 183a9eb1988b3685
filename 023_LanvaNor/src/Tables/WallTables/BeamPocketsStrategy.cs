/*
 * Builds the beam pocket table of a wall report: nine columns under a title row and a heading row,
 * then one row per WallBeamPocket. BeamPockets and ReportGeneralInformation must be set before
 * DisplayTable. Lengths go through UnitUtils with IsMetric, so they print in the report's unit
 * system. An empty list adds nothing, not even the columns.
 */
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Resources;
using LanvaNor.Utils;
using LanvaNor.Models;

namespace LanvaNor.Tables.WallTables
{
    public class BeamPocketsStrategy : TableStrategy
    {
        public List<WallBeamPocket> BeamPockets { get; set; }

        public override void DisplayTable(Table table)
        {
            // Enumerable.Any throws if BeamPockets was never assigned.
            if (BeamPockets.Any())
            {
                DisplayHeader(table);

                BeamPockets.ForEach(beamPocket =>
                {
                    Row row = table.AddRow();
                    AddBeamPocketRow(row, beamPocket);
                });
            }
        }

        private void AddBeamPocketRow(Row row, WallBeamPocket beamPocket)
        {
            row[0].AddParagraph(beamPocket.tag.ToString());

            // Width index 1 matches the description column created in DisplayHeader. The text is
            // cut to that width minus 10 in the Normal font. A null or empty description leaves
            // the cell blank, but whitespace is printed.
            double descriptionWidth = this._widths.Get("BeamPockets",1);
            Font normalFont = row.Document.Styles["Normal"].Font;
            if (!String.IsNullOrEmpty(beamPocket.description))
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(beamPocket.description,descriptionWidth - 10 , normalFont));

            row[2].AddParagraph(UnitUtils.GetLocation(beamPocket.distance, ReportGeneralInformation.IsMetric));
            // Each reference flag chooses which side the measurement is taken from: RIGHT or LEFT
            // for distance, TOP or BOTTOM for elevation.
            row[3].AddParagraph(beamPocket.DistanceRightReference ? Language.RIGHT : Language.LEFT);
            row[4].AddParagraph(UnitUtils.GetLocation(beamPocket.elevation, ReportGeneralInformation.IsMetric));
            row[5].AddParagraph(beamPocket.ElevationTopReference ? Language.TOP : Language.BOTTOM);
            row[6].AddParagraph(UnitUtils.GetLengthDecimal(beamPocket.height, ReportGeneralInformation.IsMetric, 2, true));
            row[7].AddParagraph(UnitUtils.GetLengthDecimal(beamPocket.width, ReportGeneralInformation.IsMetric, 2, true));

            // Maps each corner or edge justification to a vertical word and a horizontal word, so
            // CenterLeft becomes the middle word followed by the left word. Center is handled
            // separately below. Any other value leaves both strings empty, and the cell shows only
            // "/".
            string sVertical = "";
            string sHorizontal = "";
            switch (beamPocket.justification)
            {
                case JustificationTypeEnum.TOP_LEFT:
                    sVertical = Language.TOP;
                    sHorizontal = Language.LEFT;
                    break;
                case JustificationTypeEnum.TopCenter:
                    sVertical = Language.TOP;
                    sHorizontal = Web.MIDDLE;
                    break;
                case JustificationTypeEnum.TOP_RIGHT:
                    sVertical = Language.TOP;
                    sHorizontal = Language.RIGHT;
                    break;
                case JustificationTypeEnum.CenterLeft:
                    sVertical = Web.MIDDLE;
                    sHorizontal = Language.LEFT;
                    break;
                case JustificationTypeEnum.CenterRight:
                    sVertical = Web.MIDDLE;
                    sHorizontal = Language.RIGHT;
                    break;
                case JustificationTypeEnum.BOTTOM_LEFT:
                    sVertical = Language.BOTTOM;
                    sHorizontal = Language.LEFT;
                    break;
                case JustificationTypeEnum.BottomCenter:
                    sVertical = Language.BOTTOM;
                    sHorizontal = Web.MIDDLE;
                    break;
                case JustificationTypeEnum.BOTTOM_RIGHT:
                    sVertical = Language.BOTTOM;
                    sHorizontal = Language.RIGHT;
                    break;
            }

            if (beamPocket.justification!=JustificationTypeEnum.Center)
                row[8].AddParagraph(String.Format("{0}/{1}", sVertical, sHorizontal));
            else
                row[8].AddParagraph(Web.MIDDLE);

        }

        /// <summary>
        /// Creates nine left-aligned columns from the BeamPockets widths. The title row merges the
        /// first two cells. The heading row labels every column, and the two REF columns follow
        /// distance and elevation.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 0 ), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 5), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 6), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 7), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("BeamPockets", 8), ParagraphAlignment.Left);

            Row headerRow1 = table.AddRow();
            TableUtils.InitHeaderRow(headerRow1, true, false, false, VerticalAlignment.Top, false);
            headerRow1[0].MergeRight = 1;
            headerRow1[0].AddParagraph(Web.BEAMPOCKETS);

            Row headerRow2 = table.AddRow();
            TableUtils.InitHeaderRow(headerRow2, false, true, false, VerticalAlignment.Top, false);
            headerRow2[0].AddParagraph(Language.TAG_CALCREPORT);
            headerRow2[1].AddParagraph(Language.DESCRIPTION);
            headerRow2[2].AddParagraph(Web.DISTANCE);
            headerRow2[3].AddParagraph(Language.REF);
            headerRow2[4].AddParagraph(Language.ELEVATION);
            headerRow2[5].AddParagraph(Language.REF);
            headerRow2[6].AddParagraph(Language.HEIGHT);
            headerRow2[7].AddParagraph(Language.WIDTH);
            headerRow2[8].AddParagraph(Web.JUSTIFICATION);

        }

    }
}
