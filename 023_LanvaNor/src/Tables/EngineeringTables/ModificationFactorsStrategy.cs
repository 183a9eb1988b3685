/*
 * Builds the modification factors table of an engineering report. It adds seven columns from the
 * ModificationFactors width entry and a title row. The shared EngineeringTablesUtils helper then
 * adds rows, receiving the report data together with the report's US and metric flags.
 */
using LanvaNor.Tables;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Drawing.Layout;
using BCUtilities;
using BCUnits;

namespace LanvaNor.Tables.EngineeringTables
{
    public class ModificationFactorsStrategy : TableStrategy
    {
        private string title = Resources.Language.MODIFICATIONFACTORS;
        public MemberReportData MemberReportData { get; set; }
        public override void DisplayTable(Table table)
        {
            DisplayHeader(table);
            DisplayRows(table);

        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 0), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 1), ParagraphAlignment.Justify);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 2), ParagraphAlignment.Justify);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 3), ParagraphAlignment.Justify);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 4), ParagraphAlignment.Justify);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 5), ParagraphAlignment.Justify);
            TableUtils.AddColumn(table, _widths.Get("ModificationFactors", 6), ParagraphAlignment.Justify);

            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, true, VerticalAlignment.Top, false);
            row[0].AddParagraph(title);
            // Merges the title cell over the first four of the seven columns (cells 0 to 3); the
            // last three header cells stay separate.
            row[0].MergeRight = 3;
        }

        private void DisplayRows(Table table)
        {
            // Runs after DisplayHeader, so the seven columns and the title row already exist when
            // the helper adds its rows to the table it receives by ref.
            LanvaNor.Tables.EngineeringTables.Utils.EngineeringTablesUtils.GetInstance().DisplayComplianceValuesByModificationFactor(MemberReportData, false, ReportGeneralInformation.IsUS, ReportGeneralInformation.IsMetric,
                ref table);
        }
    }
}
