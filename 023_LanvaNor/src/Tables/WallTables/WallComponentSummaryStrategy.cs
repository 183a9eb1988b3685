/*
 * Builds the critical member summary table. When WallComponents has entries, DisplayHeader adds
 * five columns, a title row and a caption row, and then each component becomes one row. That row
 * shows the member name, the product text, the ply count, a pass or fail result and the lateral
 * connection note. Rows for components that fail analysis are printed in red, and nothing is added
 * when the list is empty.
 */
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Linq;
using LanvaNor.Resources;

namespace LanvaNor.Tables.WallTables
{
    /// <summary>
    /// Display the wall master table
    /// </summary>
    public class WallComponentSummaryStrategy : TableStrategy
    {
        public List<WallComponentReportData> WallComponents { get; set; }
        public override void DisplayTable(Table table)
        {
            if (WallComponents.Any())
            {
                DisplayHeader(table);
                foreach (var wallComponent in WallComponents)
                {
                    AddComponentRow(table.AddRow(), wallComponent);
                }
            }
        }

        private void AddComponentRow(Row addRow, WallComponentReportData data)
        {
            addRow[0].AddParagraph(data.Member.memberName);
            // Rotated products get the PLANK word in front of the product display string; others
            // show the display string alone.
            addRow[1].AddParagraph(data.Member.product.isRotated ? string.Format("{0} {1}", Resources.Web.PLANK, data.ProductDisplayString()) : data.ProductDisplayString());
            addRow[2].AddParagraph(data.Member.product.plies.ToString());
            addRow[3].AddParagraph(data.PassesAnalysis ? Resources.Language.PASSED : Resources.Language.FAILED);
            // Without a solution the connection cell gets an empty string; otherwise LanguageUtils
            // turns the API-encoded note into display text.
            addRow[4].AddParagraph(data.Solution != null ? LanguageUtils.GetAPIEncodedString(data.Solution.lateralConnectionNote)  : "");
            if (!data.PassesAnalysis)
            {
                // The colour is set on the whole row's format, so every cell of a failed member
                // turns red.
                addRow.Format.Font.Color = Colors.Red;
            }
        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 1), ParagraphAlignment.Left);
            // The plies column is centred; the other four are left-aligned.
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 2), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 4), ParagraphAlignment.Left);
            Row sumRow = table.AddRow();
            TableUtils.InitHeaderRow(sumRow, true, false, false);
            // The title cell is merged with the next cell, so it spans the tag and product
            // columns.
            sumRow[0].MergeRight = 1;
            sumRow[0].AddParagraph(Resources.Web.CriticalMemberSummary);

            Row componentRow = table.AddRow();
            TableUtils.InitHeaderRow(componentRow, false, true);
            componentRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            componentRow[1].AddParagraph(Resources.Language.PRODUCT);
            componentRow[2].AddParagraph(Resources.Language.PLIES);
            componentRow[3].AddParagraph(Resources.Language.RESULTS);
            componentRow[4].AddParagraph(Resources.Language.CONNECTION);
        }
    }
}
