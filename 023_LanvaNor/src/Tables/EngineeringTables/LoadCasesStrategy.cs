/*
 * Lays out the load cases section of an engineering report. It builds a one-column title table,
 * then a pair of new tables for every combination result: one for the load case components and one
 * for that case's span and bearing values. Each pair is appended to the section that holds the
 * title table. DisplayHeader must run before the loop because it calls InitTable, which fixes
 * spansCountPerTable from the first combination's spans and so sets how many column groups each
 * spans table gets. The shared EngineeringTablesUtils instance fills the tables.
 */
using System.Collections.Generic;

using LanvaNor.Tables;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Drawing.Layout;


namespace LanvaNor.Tables.EngineeringTables
{
    public class LoadCasesStrategy : TableStrategy
    {
        /// <summary>
        /// Caps the span column groups in one spans table; InitTable takes the smaller of this cap
        /// and the real span count.
        /// </summary>
        private const double maxSpansPerTable = 5.0;
        /******
         The Load Cases Table will actually have sub tables. One for
         the load case components, then one for it's span and bearing
         values. This continues until all combination results are displayed.
         
         There should be a maximum of 5 spans per second table due to the width.
         ********/

        private string title = Resources.Language.LOADCASES;
        public MemberReportData MemberReportData { get; set; }
        /// <summary>
        /// Set by InitTable and read for every spans table: 3 spans give 3, and 8 spans give 5.
        /// </summary>
        public double spansCountPerTable { get; set; }

        private void InitTable()
        {
            List<EngineeringCombinationResult> combinationValues = MemberReportData.Solution.engineeringReportSolution.combinationResultColl;
            spansCountPerTable = maxSpansPerTable;
            // Only the first combination result is read, so the list needs at least one entry, and
            // every combination's table is sized by that first span count.
            int spanCount = combinationValues[0].spanResultColl.Count;
            if (spanCount < maxSpansPerTable)
            {
                spansCountPerTable = spanCount;
            }
        }

        public override void DisplayTable(Table table)
        {
            List<EngineeringCombinationResult> combinationValues = MemberReportData.Solution.engineeringReportSolution.combinationResultColl;

            // Must come first: besides adding the title row, it sets spansCountPerTable, which
            // DisplaySpansAndBearingsHeaderTable reads below.
            DisplayHeader(table);

            //Explained above
            for (int i = 0; i < combinationValues.Count; i++)
            {
                // Each iteration builds fresh tables, so every load case gets its own column set.
                // The ref calls let the helper fill them, and the tables join the section only
                // after filling, components first and then spans.
                Table firstTable = DisplayLoadCaseHeaderTable();
                Table secondTable = DisplaySpansAndBearingsHeaderTable(spansCountPerTable);
                DisplayLoadCaseTable(ref firstTable, i);
                DisplaySpansAndBearingsTable(ref secondTable, i);
                table.Section.Elements.Add(firstTable);
                table.Section.Elements.Add(secondTable);
            }
        }

        protected override void DisplayHeader(Table table)
        {
            InitTable();

            // The outer table holds a single 20.1 cm column carrying the title; the per-load-case
            // tables become siblings of it in the section, not nested inside it.
            TableUtils.AddColumn(table, MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(20.1), ParagraphAlignment.Left);
            Row titleRow = table.AddRow();
            TableUtils.InitHeaderRow(titleRow, true, true, true, VerticalAlignment.Top, false);
            titleRow[0].AddParagraph(title);
        }

        private Table DisplayLoadCaseHeaderTable()
        {
            Table table = new Table();
            // Six fixed columns whose widths come from the LoadCaseComponentsTable entry of the
            // width table.
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 5), ParagraphAlignment.Left);
            return table;
        }

        private Table DisplaySpansAndBearingsHeaderTable(double spansCountPerTable)
        {
            Table table = new Table();
            TableUtils.AddColumn(table, _widths.Get("MaximumValues", 0), ParagraphAlignment.Center);
            // Adds four columns per span after the label column, plus two closing columns after
            // the last span. For 3 spans that is 1 + 3*4 + 2 = 15 columns; with zero spans the
            // loop is skipped and only the label column exists.
            for (int i = 1; i <= spansCountPerTable; i++)
            {
                TableUtils.AddColumn(table, _widths.Get("MaximumValues", 1), ParagraphAlignment.Center);
                TableUtils.AddColumn(table, _widths.Get("MaximumValues", 1), ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("MaximumValues", 2), ParagraphAlignment.Justify);
                TableUtils.AddColumn(table, _widths.Get("MaximumValues", 2), ParagraphAlignment.Justify);
                if (i == spansCountPerTable)
                {
                    TableUtils.AddColumn(table, _widths.Get("MaximumValues", 1), ParagraphAlignment.Center);
                    TableUtils.AddColumn(table, _widths.Get("MaximumValues", 1), ParagraphAlignment.Center);
                }
            }
            return table;
        }

        private void DisplayLoadCaseTable(ref Table firstTable, int loadCaseIndex)
        {
            // Passes the combination index so the helper fills the components table for that load
            // case alone.
            LanvaNor.Tables.EngineeringTables.Utils.EngineeringTablesUtils.GetInstance().DisplayLoadCaseTable(MemberReportData, ReportGeneralInformation.IsMetric, ref firstTable, loadCaseIndex);
        }
        private void DisplaySpansAndBearingsTable(ref Table secondTable, int loadCaseIndex)
        {
            LanvaNor.Tables.EngineeringTables.Utils.EngineeringTablesUtils.GetInstance().DisplaySpanAndBearingValues(MemberReportData, ReportGeneralInformation.IsMetric,
                ref secondTable,
                loadCaseIndex,
                false,
                false);
        }
    }
}
