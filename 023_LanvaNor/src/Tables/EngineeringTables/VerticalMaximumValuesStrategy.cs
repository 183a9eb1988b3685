/*
 * Renders the maximum-values table as one block. It builds a four-column header with a merged
 * title. It then fills rows through EngineeringTablesUtils.DisplayColumnDataValues, using the
 * maximum-values list built from all combination results. The compression flag comes from the
 * axial reaction entry of that list.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Tables.EngineeringTables.Models;
using LanvaNor.Tables.EngineeringTables.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.EngineeringTables
{
  //MaximumValues
  public class VerticalMaximumValuesStrategy : TableStrategy
  {
    public MemberReportData MemberReportData { get; set; }
    private string title = Resources.Language.MAXIMUMVALUES;

    //MaximumValues Table
    public override void DisplayTable(Table table)
    {
      DisplayHeader(table);

      List<EngineeringCombinationResult> combinations =
        MemberReportData.Solution.engineeringReportSolution.combinationResultColl;
      // Built with the same call that VerticalLoadCasesStrategy uses, so both tables show matching
      // maximums.
      List<LoadCasesVerticalMaximumValue> lstColumnDataWithCombinationIndexByCompliance =
        EngineeringTablesUtils.GetInstance().GetVerticalLoadCasesMaximumValues(combinations);

      // Runs after DisplayHeader, because the rows need the four columns to exist first.
      DisplayRows(table, lstColumnDataWithCombinationIndexByCompliance);
    }

    //Header
    protected override void DisplayHeader(Table table)
    {
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 0),
        ParagraphAlignment.Right);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 1),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 2),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 3),
        ParagraphAlignment.Center);

      Row row1 = table.AddRow();
      TableUtils.InitHeaderRow(row1, true, true, true, VerticalAlignment.Top, false);
      row1.Cells[0].AddParagraph(title);
      // Cell 0 plus three merged cells spans all four columns.
      row1.Cells[0].MergeRight = 3;
    }
    private void DisplayRows(Table table,
      List<LoadCasesVerticalMaximumValue> lstColumnDataWithCombinationIndexByCompliance)
    {
      // Takes the first entry whose ComplianceType is REACTION and whose Side is "Axial"; any
      // later matches are ignored.
      LoadCasesVerticalMaximumValue loadCaseVerticalMaximumValue = lstColumnDataWithCombinationIndexByCompliance
        .Where(x => x.ComplianceType == EngineeringTablesUtils.VerticalComplianceTypeRowIndices.REACTION &&
                    x.Side == "Axial").FirstOrDefault();
      // A positive axial reaction, for example 12.5, gives compression true. The index -1 and the
      // final true stand in place of a single combination index.
      EngineeringTablesUtils.GetInstance().DisplayColumnDataValues(MemberReportData, ReportGeneralInformation.IsMetric,
        ref table, lstColumnDataWithCombinationIndexByCompliance, (loadCaseVerticalMaximumValue.Value > 0), -1, true);
    }
  }
}
