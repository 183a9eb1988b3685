/*
 * Renders the modification-factors table: seven columns sized from the
 * "VerticalModificationFactors" widths, the first right-aligned and the rest centered, with a
 * title row. The rows are filled by
 * EngineeringTablesUtils.DisplayComplianceValuesByModificationFactor, which receives the report's
 * US and metric flags.
 */
using LanvaNor.Tables.EngineeringTables.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.EngineeringTables
{
  //ModificationFactors
  public class VerticalModificationFactorsStrategy : TableStrategy
  {
    public MemberReportData MemberReportData { get; set; }
    private string title = Resources.Language.MODIFICATIONFACTORS;

    //ModificationFactors Table
    public override void DisplayTable(Table table)
    {
      // The header must come first, so that the seven columns exist before any row is added.
      DisplayHeader(table);
      DisplayRows(table);
    }

    //Header
    protected override void DisplayHeader(Table table)
    {
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 0),
        ParagraphAlignment.Right);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 1),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 2),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 3),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 4),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 5),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalModificationFactors", 6),
        ParagraphAlignment.Center);

      Row row1 = table.AddRow();
      TableUtils.InitHeaderRow(row1, true, true, true, VerticalAlignment.Top, false);
      row1.Cells[0].AddParagraph(title);
      // Cell 0 plus three merged cells spans only the first four of the seven columns; the title
      // row's last three cells stay separate.
      row1.Cells[0].MergeRight = 3;
    }
    private void DisplayRows(Table table)
    {
      // Passes a literal true as the second argument, with IsUS and IsMetric read from
      // ReportGeneralInformation at call time.
      EngineeringTablesUtils.GetInstance()
        .DisplayComplianceValuesByModificationFactor(MemberReportData, true, ReportGeneralInformation.IsUS,
          ReportGeneralInformation.IsMetric, ref table);
    }
  }
}
