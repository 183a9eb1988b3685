/*
 * Builds the load-cases section of a vertical member report: a one-column title table, then a pair
 * of new tables for every combination result, appended to the section that holds the passed table.
 * The list of maximum values is computed once from combinationResultColl and shared by every
 * per-combination column-data table. Each pair gets a compression flag taken from that
 * combination's column reaction. This class only creates columns and the title row;
 * EngineeringTablesUtils fills the data rows.
 */
using System.Collections.Generic;
using LanvaNor.Tables.EngineeringTables.Models;
using LanvaNor.Tables.EngineeringTables.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.EngineeringTables
{
  //LoadCases
  public class VerticalLoadCasesStrategy : TableStrategy
  {
    /// <summary>
    /// Must be set before DisplayTable runs, which reads
    /// Solution.engineeringReportSolution.combinationResultColl through it.
    /// </summary>
    public MemberReportData MemberReportData { get; set; }
    private string title = Resources.Language.LOADCASES;

    //LoadCases Table
    public override void DisplayTable(Table table)
    {
      List<EngineeringCombinationResult> combinations =
        MemberReportData.Solution.engineeringReportSolution.combinationResultColl;
      // Computed once, outside the loop, so every combination's column-data table compares against
      // the same maximum values.
      List <LoadCasesVerticalMaximumValue > lstColumnDataWithCombinationIndexByCompliance =
        EngineeringTablesUtils.GetInstance().GetVerticalLoadCasesMaximumValues(combinations);

      // The passed table holds only the title; the per-combination tables are added to its Section
      // and so follow it.
      DisplayHeader(table);
      for (int i = 0; i < combinations.Count; i++)
      {
        // Fresh tables are made on each pass, so no rows carry over from one combination to the
        // next.
        Table firstTable = DisplayLoadCaseHeaderTable();
        Table secondTable = DisplayColumnDataHeaderTable();
        DisplayLoadCaseTable(ref firstTable, i);
        // A reaction above zero gives isCompression true; zero or a negative reaction gives false,
        // for example 0 gives false.
        DisplayColumnDataTable(ref secondTable, i, lstColumnDataWithCombinationIndexByCompliance,
          (combinations[i].columnResult.reaction > 0));
        // The load-case table is added before the column-data table, so each combination's
        // components appear above its column data.
        table.Section.Elements.Add(firstTable);
        table.Section.Elements.Add(secondTable);
      }
    }

    //Header
    protected override void DisplayHeader(Table table)
    {
      // A single 20.10 cm column, so the title row has one cell.
      TableUtils.AddColumn(table, Unit.FromCentimeter(20.10), ParagraphAlignment.Left);

      Row row1 = table.AddRow();
      TableUtils.InitHeaderRow(row1, true, true, true, VerticalAlignment.Top, false);
      row1.Cells[0].AddParagraph(title);
    }

    private Table DisplayLoadCaseHeaderTable()
    {
      Table table = new Table();

      // Six left-aligned columns sized from the "LoadCaseComponentsTable" widths; MigraDoc needs
      // the columns in place before rows are added.
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 0),
        ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 1),
        ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 2),
        ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 3),
        ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 4),
        ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("LoadCaseComponentsTable", 5),
        ParagraphAlignment.Left);

      return table;
    }
    private Table DisplayColumnDataHeaderTable()
    {
      Table table = new Table();
      // Four columns, the first right-aligned, with the same widths and alignment as the
      // VerticalMaximumValuesStrategy header.
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 0),
        ParagraphAlignment.Right);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 1),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 2),
        ParagraphAlignment.Center);
      TableUtils.AddColumn(table, _widths.Get("VerticalLoadCaseComponentsTable", 3),
        ParagraphAlignment.Center);

      return table;
    }
    private void DisplayLoadCaseTable(ref Table firstTable, int loadCaseIndex)
    {
      EngineeringTablesUtils.GetInstance().DisplayLoadCaseTable(MemberReportData, ReportGeneralInformation.IsMetric,
        ref firstTable, loadCaseIndex);
    }
    private void DisplayColumnDataTable(ref Table secondTable, int loadCaseIndex,
      List<LoadCasesVerticalMaximumValue> lstColumnDataWithCombinationIndexByCompliance, bool isCompression)
    {
      // Passes the combination index and false as the last argument; VerticalMaximumValuesStrategy
      // makes the same call with -1 and true.
      EngineeringTablesUtils.GetInstance().DisplayColumnDataValues(MemberReportData, ReportGeneralInformation.IsMetric,
        ref secondTable, lstColumnDataWithCombinationIndexByCompliance, isCompression, loadCaseIndex, false);
    }
  }
}
