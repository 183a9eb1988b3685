/*
 * Renders a seven-column notch summary table: one header row, then one row per notch repair.
 * Nothing is drawn when the list is empty. Locations, depths and lengths are formatted through
 * UnitUtils using the report's metric flag.
 */
using MigraDocCore.DocumentObjectModel.Tables;
using AlveRen;
using LanvaNor.Utils;
using MigraDocCore.DocumentObjectModel;
using LanvaNor.Resources;
using System.Collections.Generic;

namespace LanvaNor.Tables
{
    internal class NotchSummaryStrategy : TableStrategy
    {
        public List<HorizontalMemberPayloadDTO.NotchRepair> NotchRepairs { get; set; }

        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            if (NotchRepairs.Count > 0)
            {
                DisplayHeader(table);

                foreach (var notch in NotchRepairs)
                {
                    AddNotchRepairRow(table.AddRow(), notch);
                }
            }
        }

        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            //first column
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 5), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("NotchSummary", 6), ParagraphAlignment.Left);

            Row headerRow = table.AddRow();
            // A single header row is used; its first cell carries the table title above the tag
            // column.
            TableUtils.InitHeaderRow(headerRow, true, true, false, VerticalAlignment.Bottom, false);
            headerRow[0].AddParagraph(Web.NOTCHSUMMARY);
            headerRow[1].AddParagraph(Language.CENTER);
            headerRow[2].AddParagraph(Language.REF);
            headerRow[3].AddParagraph(Web.FLANGE);
            headerRow[4].AddParagraph(Language.TYPE);
            headerRow[5].AddParagraph(Language.DEPTH);
            headerRow[6].AddParagraph(Web.LENGTH);
        }

        private void AddNotchRepairRow(Row row, HorizontalMemberPayloadDTO.NotchRepair notch)
        {
            // "D2" pads the tag to at least two digits: tag 5 gives "N05", and 123 stays "N123".
            var tag = "N" + notch.tag.ToString("D2");

            row[0].AddParagraph(tag);
            row[1].AddParagraph(UnitUtils.GetLocation(notch.location, ReportGeneralInformation.IsMetric));
            // The reference side prints R when rightReference is true, and L otherwise.
            row[2].AddParagraph(notch.rightReference ? Language.R : Language.L);
            // Any flange other than Bottom prints as Top. In the next cell, any notch type other
            // than Side also prints as Top.
            row[3].AddParagraph(notch.flange == HorizontalMemberPayloadDTO.NotchRepair.NotchFlange.Bottom ? Language.BOTTOM : Language.TOP);
            row[4].AddParagraph(notch.type == HorizontalMemberPayloadDTO.NotchRepair.NotchType.Side ? Web.SIDE : Language.TOP);
            row[5].AddParagraph(UnitUtils.GetLength(notch.depth, ReportGeneralInformation.IsMetric));
            row[6].AddParagraph(UnitUtils.GetLength(notch.length, ReportGeneralInformation.IsMetric));
        }
    }
}
