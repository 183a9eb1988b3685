/*
 * Builds the general-data block of a vertical member's engineering report as a five-column
 * MigraDoc table. The table has a header row with the localized title, then one row for the x axis
 * and one for the y axis. DisplayTable must run the header first, because DisplayRows writes into
 * cells of columns that DisplayHeader creates. Values come from the solution's vertical
 * engineering data and are formatted as metric or imperial according to ReportGeneralInformation.
 */
using QualaRio.Product;
using static AlveRen.MemberPayload;
using RenteVio;
using CSUtil.Logging;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment;

namespace LanvaNor.Tables.EngineeringTables
{
  public class GeneralDataStrategy : TableStrategy
  {
    /// <summary>
    /// Localized title placed in the first header cell only; it is not merged across the other four
    /// columns.
    /// </summary>
    private string title = Resources.Language.GENERALDATA;
    public MemberReportData MemberReportData { get; set; }

    public override void DisplayTable(Table table)
    {
      DisplayHeader(table);
      DisplayRows(table);
    }

    protected override void DisplayHeader(Table table)
    {
      TableUtils.AddColumn(table, _widths.Get("GeneralData_Vertical", 0), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("GeneralData_Vertical", 1), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("GeneralData_Vertical", 2), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("GeneralData_Vertical", 3), ParagraphAlignment.Left);
      TableUtils.AddColumn(table, _widths.Get("GeneralData_Vertical", 4), ParagraphAlignment.Left);
      Row generalDataHeaderRow = table.AddRow();
      TableUtils.InitHeaderRow(generalDataHeaderRow, true, true, true, VerticalAlignment.Top, false);
      generalDataHeaderRow.Cells[0].AddParagraph(title);
    }

    private void DisplayRows(Table table)
    {
      // Any exception, such as a null solution or missing engineering data, is logged as fatal and
      // swallowed. The table keeps whatever rows were added before the failure, and the report
      // goes on.
      try
      {
        VerticalEngineeringData verticalEngineeringData = MemberReportData.Solution.engineeringReportSolution.verticalEngineeringData;
        bool isMetric = ReportGeneralInformation.IsMetric;
        string ecc_x = UnitUtils.GetLengthDecimal(verticalEngineeringData.EccX, isMetric, 2, true);
        string ecc_y = UnitUtils.GetLengthDecimal(verticalEngineeringData.EccY, isMetric, 2, true);
        string le_x = UnitUtils.GetLocation(verticalEngineeringData.lex, isMetric);
        string le_y = UnitUtils.GetLocation(verticalEngineeringData.ley, isMetric);
        string k_f = verticalEngineeringData.Kf.ToString("0.00");
        string k_e = verticalEngineeringData.Ke.ToString("0.00");
        // Rounded away from zero before formatting, so a midpoint such as 1.125 shows as 1.13. Kf
        // and Ke above are only formatted, not rounded first.
        string slenrnessRatioX = Math.Round(verticalEngineeringData.slendernessRatioX, 2, MidpointRounding.AwayFromZero).ToString("0.00");
        string slenrnessRatioY = Math.Round(verticalEngineeringData.slendernessRatioY, 2, MidpointRounding.AwayFromZero).ToString("0.00");

        Row rowX = table.AddRow();
        rowX.Cells[0].AddParagraph(Resources.Language.ECCENTRICITY + " x = " + ecc_x);
        // Effective lengths go in column 1 and K factors in column 2, each written with its axis
        // letter as a subscript.
        rowX.Cells[1].Add(TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("le", "x", le_x));
        rowX.Cells[2].Add(TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("K", "f", k_f));
        rowX.Cells[3].AddParagraph(Resources.Language.SLENDERNESSRATIO + " x = " + slenrnessRatioX);

        Row rowY = table.AddRow();
        rowY.Cells[0].AddParagraph(Resources.Language.ECCENTRICITY + " y = " + ecc_y);
        rowY.Cells[1].Add(TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("le", "y", le_y));
        rowY.Cells[2].Add(TableUtils.InitParagraphAndDisplayVariableWithSubscriptText("K", "e", k_e));
        rowY.Cells[3].AddParagraph(Resources.Language.SLENDERNESSRATIO + " y = " + slenrnessRatioY);

        // Only the x row receives a fifth-column value: Kz outside the US, or the coefficient c in
        // the US. The y row leaves that cell empty.
        if (!ReportGeneralInformation.IsUS)
        {
          string zValue = Math.Round(verticalEngineeringData.KZ, 2, MidpointRounding.AwayFromZero).ToString("0.00");
          rowX.Cells[4].AddParagraph("Kz = " + zValue);
        }
        else
        {
          String localBucklingCoefficent = Math.Round(verticalEngineeringData.c, 2, MidpointRounding.AwayFromZero).ToString("0.00");
          rowX.Cells[4].AddParagraph("c = " + localBucklingCoefficent);

        }

      }
      catch (Exception e)
      {
        CSUtil.Logging.Logger.Log(e, "Error GeneralDataStrategy", LoggingLevel.Fatal);
      }
    }
  }
}
