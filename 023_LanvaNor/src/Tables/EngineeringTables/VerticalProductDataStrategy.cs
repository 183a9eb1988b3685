/*
 * Renders the product-data table for a vertical member. It has five columns, a title that depends
 * on IsUS, and two data rows. The rows show moduli and moments of inertia from
 * verticalEngineeringData, formatted through UnitUtils. They add F values only for US reports. Any
 * exception while building the rows is logged and swallowed, so the table can end up with just the
 * header or a partly filled row.
 */
using System;
using System.Collections.Generic;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.EngineeringTables
{
  public class VerticalProductDataStrategy : TableStrategy
  {
    /// <summary>
    /// Read only inside the try block of DisplayRows, so an unset value is logged as an error
    /// rather than thrown.
    /// </summary>
    public MemberReportData MemberReportData { get; set; }


    public override void DisplayTable(Table table)
    {
      DisplayHeader(table);
      DisplayRows(table);
    }

    protected override void DisplayHeader(Table table)
    {
      // Five left-aligned columns, matching the at most five cells filled per data row.
      TableUtils.AddColumn(table, _widths.Get("ProductData_Vertical", 0), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("ProductData_Vertical", 1), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("ProductData_Vertical", 2), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("ProductData_Vertical", 3), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("ProductData_Vertical", 4), ParagraphAlignment.Left);

      Row row1 = table.AddRow();
      TableUtils.InitHeaderRow(row1, true, true, true, VerticalAlignment.Top, false);
      // US reports get FACTOREDPRODUCTDATA as the title; all others get
      // PRODUCTDATAFACTOREDRESISTANCE.
      row1.Cells[0].AddParagraph(ReportGeneralInformation.IsUS
        ? Resources.Language.FACTOREDPRODUCTDATA
        : Resources.Language.PRODUCTDATAFACTOREDRESISTANCE);
      // Cell 0 plus two merged cells spans the first three of the five columns.
      row1.Cells[0].MergeRight = 2;
    }

    private void DisplayRows(Table table)
    {
      // The try covers row creation as well, so a failure after row2 is added leaves that row in
      // the table.
      try
      {
        RenteVio.VerticalEngineeringData verticalEngineeringData =
          MemberReportData.Solution.engineeringReportSolution.verticalEngineeringData;
        bool isMetric = ReportGeneralInformation.IsMetric;

        // The moduli are always passed Tens.Mega, whatever the unit system. The F values below
        // switch scale with IsMetric.
        Paragraph E1 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("E", ScriptElement.FormattedTextType.SUBSCRIPT, "x"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.mE, isMetric, 2, true,
                              BCUnits.BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, "")
        });
        // The "minx" modulus comes from Exx05, and "miny" below comes from Eyy05, while the plain
        // x and y moduli come from mE and mEyy.
        Paragraph E2 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("E", ScriptElement.FormattedTextType.SUBSCRIPT, "minx"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.Exx05, isMetric, 2, true,
                              BCUnits.BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, "")
        });
        Paragraph E3 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("E", ScriptElement.FormattedTextType.SUBSCRIPT, "y"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.mEyy, isMetric, 2, true,
                              BCUnits.BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, "")
        });
        Paragraph E4 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("E", ScriptElement.FormattedTextType.SUBSCRIPT, "miny"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.Eyy05, isMetric, 2, true,
                              BCUnits.BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, "")
        });

        // Moments of inertia use their own converter, driven only by isMetric, with no decimal or
        // scale arguments.
        Paragraph I1 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("I", ScriptElement.FormattedTextType.SUBSCRIPT, "x"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromNewtonMeterForthToPoundInchForth(verticalEngineeringData.Ixx,
                              isMetric), ScriptElement.FormattedTextType.DEFAULT, "")
        });
        Paragraph I2 = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>()
        {
          new ScriptElement("I", ScriptElement.FormattedTextType.SUBSCRIPT, "y"),
          new ScriptElement(" = " +
                            UnitUtils.ConvertFromNewtonMeterForthToPoundInchForth(verticalEngineeringData.Iyy,
                              isMetric), ScriptElement.FormattedTextType.DEFAULT, "")
        });

        // The F strings are computed in every case but shown only for US reports: Mega scale when
        // metric, Zero scale otherwise.
        string Fcex = UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.Fcex, isMetric, 2, true,
          (isMetric ? BCUnits.BCUnitTool.Tens.Mega : BCUnits.BCUnitTool.Tens.Zero));
        string Fcey = UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.Fcey, isMetric, 2, true,
          (isMetric ? BCUnits.BCUnitTool.Tens.Mega : BCUnits.BCUnitTool.Tens.Zero));
        string Fbe = UnitUtils.ConvertFromPascalToPSI(verticalEngineeringData.Fbe, isMetric, 2, true,
          (isMetric ? BCUnits.BCUnitTool.Tens.Mega : BCUnits.BCUnitTool.Tens.Zero));

        // Row 2 holds, in order, E_x, E_y, I_x, then F_cEx and F_bE.
        Row row2 = table.AddRow();
        row2.Cells[0].Add(E1);
        row2.Cells[1].Add(E3);
        row2.Cells[2].Add(I1);
        // Non-US reports get an empty paragraph, so the cell stays present but blank.
        row2.Cells[3].Add(ReportGeneralInformation.IsUS
          ? TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("F", "cEx", Fcex)
          : new Paragraph());
        row2.Cells[4].Add(ReportGeneralInformation.IsUS
          ? TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("F", "bE", Fbe)
          : new Paragraph());

        // Row 3 holds E_minx, E_miny, I_y and F_cEy; cell 4 has nothing added, because F_bE has no
        // y counterpart.
        Row row3 = table.AddRow();
        row3.Cells[0].Add(E2);
        row3.Cells[1].Add(E4);
        row3.Cells[2].Add(I2);
        row3.Cells[3].Add(ReportGeneralInformation.IsUS
          ? TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("F", "cEy", Fcey)
          : new Paragraph());
      }
      catch (Exception ex)
      {
        // Logged at Error level and not rethrown, so report generation goes on with whatever rows
        // were added.
        CSUtil.Logging.Logger.Log(ex, "Error VerticalProductDataStrategy", CSUtil.Logging.LoggingLevel.Error);
      }
    }
  }
}
