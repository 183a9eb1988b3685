/*
 * Builds the maximum values table of an engineering report as a single table. DisplayHeader adds
 * the columns and a merged title row, then DisplayRows has the shared EngineeringTablesUtils
 * instance add the span and bearing rows. The column layout matches the spans tables of the load
 * cases section: one label column, four per span up to five spans, and two after the last span.
 */
using System.Collections.Generic;

using LanvaNor.Tables;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Drawing.Layout;
using BCUtilities;
using BCUnits;
using LanvaNor.Tables.EngineeringTables.Utils;

namespace LanvaNor.Tables.EngineeringTables
{
    public class MaximumValuesStrategy : TableStrategy
    {
        private string title = Resources.Language.MAXIMUMVALUES;
        private const double maxSpansPerTable = 5.0;
        public MemberReportData MemberReportData { get; set; }

        /******
         There should be a maximum of 5 spans per table due to the width.
         ********/

        public override void DisplayTable(Table table)
        {
            DisplayHeader(table);
            DisplayRows(table);

        }

        protected override void DisplayHeader(Table table)
        {
            List<EngineeringCombinationResult> combinationValues = MemberReportData.Solution.engineeringReportSolution.combinationResultColl;

            TableUtils.AddColumn(table, _widths.Get("MaximumValues", 0), ParagraphAlignment.Center);
            // Caps the span groups at five using the first combination's span count, so the
            // combination list needs at least one entry. For example, 7 spans still give 5 groups,
            // which is 1 + 5*4 + 2 = 23 columns.
            double spansCountPerTable = maxSpansPerTable;
            int spanCount = combinationValues[0].spanResultColl.Count;
            if (spanCount < maxSpansPerTable)
            {
                spansCountPerTable = spanCount;
            }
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

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, true, VerticalAlignment.Top, false);
            row[0].AddParagraph(title);
            // Merges the title across every column added above, so it has to run after the column
            // loop; with 23 columns, MergeRight is 22.
            row[0].MergeRight = table.Columns.Count - 1;
        }

        private void DisplayRows(Table table)
        {
            // Passes -1 in place of a combination index and true as the last flag, unlike the
            // per-load-case call in the load cases table, which passes an index and false.
            LanvaNor.Tables.EngineeringTables.Utils.EngineeringTablesUtils.GetInstance().DisplaySpanAndBearingValues(MemberReportData, ReportGeneralInformation.IsMetric,
                ref table,
                -1,
                false,
                true);
        }
    }
}
