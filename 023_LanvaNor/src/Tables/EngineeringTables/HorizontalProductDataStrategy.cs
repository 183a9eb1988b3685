/*
 * Builds the factored product-data table of a horizontal member's engineering report.
 * DisplayHeader uses a seven-column layout for I-joists, meaning the joist product class with a
 * girder or interior-joist member type, and a three-column layout otherwise. DisplayRows repeats
 * that test to choose the matching body. Both bodies start with DisplayProductDataVariables, which
 * adds one table row per property paragraph in column 0 and collects those rows in a list. Later
 * steps write into the rows by index and append a table row only when an index runs past the list.
 * For I-joists, columns 1–3 hold an end-reaction block and columns 4–6 an intermediate-reaction
 * block of bearing lengths and reactions.
 */
using QualaRio.Product;
using static AlveRen.MemberPayload;
using RenteVio;
using BCUnits;
using CSUtil.Logging;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;
using static QualaRio.Product.ProductDataUtils;
using static RenteVio.AdditionalBearing;
using static RenteVio.ControlValueDO;
using ParagraphAlignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment;
using VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment;

namespace LanvaNor.Tables.EngineeringTables
{
  public class HorizontalProductDataStrategy : TableStrategy
  {
    /// <summary>
    /// Product depth, in metres, at or below which the no-web-stiffener reaction is shown; deeper
    /// products show NA in that column. 0.4064 m equals 16 inches.
    /// </summary>
    private const double MAXDEPTHVALUEFORWEBSTIFFENER = 0.4064;//16in
    public MemberReportData MemberReportData { get; set; }

    public override void DisplayTable(Table table)
    {
      DisplayHeader(table);
      DisplayRows(table);
    }

    protected override void DisplayHeader(Table table)
    {
      if (MemberReportData.ProductClassID() == ProductClassID.Joist && (MemberReportData.Member.memberTypeEnum == DesignEngineMemberTypeEnum.JOISTGIRDER || MemberReportData.Member.memberTypeEnum == DesignEngineMemberTypeEnum.INTERIORJOIST))
      {
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 0), ParagraphAlignment.Left);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 1), ParagraphAlignment.Center);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 2), ParagraphAlignment.Center);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 3), ParagraphAlignment.Center);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 4), ParagraphAlignment.Center);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 5), ParagraphAlignment.Center);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Joist", 6), ParagraphAlignment.Center);
      }
      else {
        TableUtils.AddColumn(table, _widths.Get("ProductData_Beam", 0), ParagraphAlignment.Left);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Beam", 1), ParagraphAlignment.Left);
        TableUtils.AddColumn(table, _widths.Get("ProductData_Beam", 2), ParagraphAlignment.Right);
      }

      Row row = table.AddRow();
      TableUtils.InitHeaderRow(row, true, true, true, VerticalAlignment.Top, false);
      row.Cells[0].AddParagraph(ReportGeneralInformation.IsUS ? Resources.Language.FACTOREDPRODUCTDATA : Resources.Language.PRODUCTDATAFACTOREDRESISTANCE);
      // The title spans columns 0–2. That is the whole width in the beam layout but only the first
      // three of seven columns for I-joists.
      row.Cells[0].MergeRight = 2;
    }

    private void DisplayRows(Table table)
    {
      try
      {
        HorizontalEngineeringData horizontalEngineeringData = MemberReportData.Solution.engineeringReportSolution.horizontalEngineeringData;

        // Must stay the same test as in DisplayHeader, since the I-joist body writes up to column
        // 6, which exists only in the seven-column layout.
        if (MemberReportData.ProductClassID() == ProductClassID.Joist && (MemberReportData.Member.memberTypeEnum == DesignEngineMemberTypeEnum.JOISTGIRDER || MemberReportData.Member.memberTypeEnum == DesignEngineMemberTypeEnum.INTERIORJOIST))
        {
          DisplayIJoist(horizontalEngineeringData, ref table);
        }
        else
        {
          DisplayOtherProductTypes(horizontalEngineeringData, ref table);
        }
      }
      catch (System.Exception e)
      {
        // Failures are logged as fatal and swallowed, leaving any rows already added in the table.
        CSUtil.Logging.Logger.Log(e, "Error HorizontalProductDataStrategy", LoggingLevel.Fatal);
      }
    }

    private void DisplayIJoist(HorizontalEngineeringData horizontalEngineeringData, ref Table table)
    {
      List<Row> rows = new List<Row>();
      // Number of rows DisplayProductDataVariables creates for an I-joist (seven paragraphs), so
      // row indices 0–6 already exist and anything from index 7 on needs a new table row first.
      int deafultBearingValuesRowStartingPoint = 7;

      //Min  Reactions
      List<AdditionalBearing> lstMinBearings = horizontalEngineeringData.additionalBearingColl.Select(x => { x.length = System.Math.Round(x.length, 4, System.MidpointRounding.AwayFromZero); return x; }).Where(x => x.bearingLengthType == BearingLengthTypeEnum.Minimum).ToList();
      //Max Reactions
      List<AdditionalBearing> lstMaxBearings = horizontalEngineeringData.additionalBearingColl.Select(x => { x.length = System.Math.Round(x.length, 4, System.MidpointRounding.AwayFromZero); return x; }).Where(x => x.bearingLengthType == BearingLengthTypeEnum.Maximum).ToList();
      //Additional rows which has to be loaded dynamically based on count, excludes entries from both minBearingLengths and maxBearingLengths.
      List<AdditionalBearing> additionalBearingArray = horizontalEngineeringData.additionalBearingColl
        .Select(x => { x.length = System.Math.Round(x.length, 4, System.MidpointRounding.AwayFromZero); return x; })
        .Where(x => x.bearingLengthType == BearingLengthTypeEnum.NotSet
         && !lstMinBearings.Any(min => min.length == x.length)
         && !lstMaxBearings.Any(max => max.length == x.length))
        .GroupBy(x => new { x.length, x.complianceType })
        .Select(x => x.First())
        .OrderBy(x => x.length)
        .ToList();

      // Each query above rounds every bearing length to 4 decimals in place on the shared objects,
      // so the equality tests compare rounded values. The additional list keeps NotSet bearings
      // whose length matches no minimum or maximum bearing of any compliance type. It keeps one
      // bearing per length and compliance type, sorted by ascending length. This call then fills
      // rows 0–6 with the I-joist properties in column 0.
      DisplayProductDataVariables(ref table, ref rows, horizontalEngineeringData, true);

      // The block headers take rows 0 and 1 and the minimum values row 2, so the dynamic values
      // start at row 3.
      DisplayBearingTableHeader(ComplianceTypeEnum.TOTALENDREACTION, ref rows);
      DisplayBearingTableHeader(ComplianceTypeEnum.TOTALINTERMEDIATEREACTION, ref rows);

      DisplayDefaultBearingValues(lstMinBearings, ComplianceTypeEnum.TOTALENDREACTION, ref rows, 2);
      DisplayDefaultBearingValues(lstMinBearings, ComplianceTypeEnum.TOTALINTERMEDIATEREACTION, ref rows, 2);

      int lastRow = 3;
      int _rowCountForMinEndReaction = DisplayDynamicBearingValues(additionalBearingArray, ComplianceTypeEnum.TOTALENDREACTION, ref table, ref rows);
      int _rowCountForMinIntermediateReaction = DisplayDynamicBearingValues(additionalBearingArray, ComplianceTypeEnum.TOTALINTERMEDIATEREACTION, ref table, ref rows);

      // Each maximum goes in the row just after its own type's dynamic rows. For example, with 2
      // end and 5 intermediate bearings, the end maximum lands in row 5 and the intermediate
      // maximum in row 8.
      int minEndReactionIndex = lastRow + _rowCountForMinEndReaction;
      int minIntermediateReaction = lastRow + _rowCountForMinIntermediateReaction;

      // lastRow becomes the row of the lower maximum. When it is 7 or more, the dynamic rows have
      // already grown the list to exactly lastRow entries, so one more row is needed. For example,
      // with 5 intermediate bearings, rows 3–7 exist, lastRow is 8 and row 8 is added.
      lastRow = lastRow + ((_rowCountForMinEndReaction > _rowCountForMinIntermediateReaction) ? _rowCountForMinEndReaction : _rowCountForMinIntermediateReaction);
      if (lastRow >= deafultBearingValuesRowStartingPoint)
        rows.Add(table.AddRow());
      DisplayDefaultBearingValues(lstMaxBearings, ComplianceTypeEnum.TOTALENDREACTION, ref rows, minEndReactionIndex);
      DisplayDefaultBearingValues(lstMaxBearings, ComplianceTypeEnum.TOTALINTERMEDIATEREACTION, ref rows, minIntermediateReaction);


      // The interpolation note goes one row below the maxima and, merged right by 5, spans columns
      // 1–6. With no additional bearings, it lands in row 4.
      lastRow = lastRow + 1;
      if (lastRow >= deafultBearingValuesRowStartingPoint)
        rows.Add(table.AddRow());
      rows[lastRow][1].AddParagraph(Resources.Language.INTERPOLATEDREACTIONSMINMAX);
      rows[lastRow][1].MergeRight = 5;
    }

    /// <summary>
    /// Beam layout: fills column 0 through DisplayProductDataVariables with three or five rows. It
    /// then writes shear and moment into column 1 of rows 0 and 1, and the compression value into
    /// column 2 of row 0. Metric values use two decimals and imperial values none.
    /// </summary>
    private void DisplayOtherProductTypes(HorizontalEngineeringData horizontalEngineeringData, ref Table table)
    {
      List<Row> rows = new List<Row>();
      bool isMetric = ReportGeneralInformation.IsMetric;
      DisplayProductDataVariables(ref table, ref rows, horizontalEngineeringData, false);
      string _shear = UnitUtils.ConvertFromNewtonsToPound(horizontalEngineeringData.shear, isMetric, isMetric ? 2 : 0, true, BCUnitTool.Tens.Zero);
      string _moment = UnitUtils.ConvertFromNewtonsMetersToFeetPound(horizontalEngineeringData.moment, isMetric, isMetric ? 2 : 0, true);
      rows[0][1].AddParagraph(Resources.Language.SHEAR + " = " + _shear);
      rows[1][1].AddParagraph(Resources.Language.MOMENT + " = " + _moment);
      // Fc is formatted with the kPSFFmt unit type in metric and kPSIFmt in imperial.
      string _cpr = BCUnitTool.GetString(horizontalEngineeringData.Fc, isMetric ? BCUnitTool.UnitsType.kPSFFmt : BCUnitTool.UnitsType.kPSIFmt, isMetric ? 2 : 0, true, false, BCUnitTool.Tens.Zero);
      rows[0][2].AddParagraph(Resources.Language.COMPRESSIONPERPENDICULARTOGRAIN + " = " + _cpr);
    }

    /// <summary>
    /// Creates one table row per paragraph, in order, with the paragraph in column 0, and appends
    /// each row to rows so callers can address it by index. I-joists get seven rows: E, K, EI, EIc,
    /// shear, moment and vibration span. Other products get E, EI and Emin, plus EIc and vibration
    /// span when the product class is joist.
    /// </summary>
    private void DisplayProductDataVariables(ref Table table, ref List<Row> rows, HorizontalEngineeringData horizontalEngineeringData, bool isMemberTypeIJoist)
    {
      bool isMetric = ReportGeneralInformation.IsMetric;
      ControlValueDO vibrationControlValue = MemberReportData.Solution.rawControlValuesColl.Where(x => x.complianceType == ComplianceTypeEnum.MAXIMUMALLOWABLESPANBASEDONVIBRATION).FirstOrDefault();
      // Shows 0 when the solution has no vibration-based maximum span control value; only the
      // first match is used.
      string vibrationSpan = vibrationControlValue == null ? "0" : UnitUtils.GetControlValue(vibrationControlValue, isMetric, true);
      Paragraph _mE = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>(){ new ScriptElement("E", ScriptElement.FormattedTextType.DEFAULT, string.Empty), new ScriptElement(" = "+ UnitUtils.ConvertFromPascalToPSI(horizontalEngineeringData.mE, isMetric, 2, true, BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, string.Empty),});
      // K uses Tens.Zero in metric and Tens.Mega in imperial, unlike E and Emin, which use Mega in
      // both systems.
      Paragraph _K = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>(){ new ScriptElement("K", ScriptElement.FormattedTextType.DEFAULT, string.Empty), new ScriptElement(" = "+ UnitUtils.ConvertFromNewtonsToPound(horizontalEngineeringData.K, isMetric, 2, true, isMetric ? BCUnitTool.Tens.Zero : BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, string.Empty)});
      Paragraph _EI = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>() { new ScriptElement("EI", ScriptElement.FormattedTextType.DEFAULT, string.Empty), new ScriptElement(" = " + UnitUtils.ConvertFromNewtonMeterSquaredToPoundInchSquared(horizontalEngineeringData.EI, isMetric), ScriptElement.FormattedTextType.DEFAULT, string.Empty) });
      Paragraph _EIC = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>() { new ScriptElement("EI", ScriptElement.FormattedTextType.SUBSCRIPT, "c"), new ScriptElement(" = " + UnitUtils.ConvertFromNewtonMeterSquaredToPoundInchSquared(horizontalEngineeringData.EIc, isMetric), ScriptElement.FormattedTextType.DEFAULT, string.Empty) });
      Paragraph _Emin = TableUtils.InitParagraphAndDisplayFormattedElements(new List<ScriptElement>(){ new ScriptElement("E", ScriptElement.FormattedTextType.SUBSCRIPT, "min"), new ScriptElement(" = "+ UnitUtils.ConvertFromPascalToPSI(horizontalEngineeringData.Exx05, isMetric, 2, true, BCUnitTool.Tens.Mega), ScriptElement.FormattedTextType.DEFAULT, string.Empty)});
      string _shear = UnitUtils.ConvertFromNewtonsToPound(horizontalEngineeringData.shear, isMetric, isMetric ? 2 : 0, true, BCUnitTool.Tens.Zero);
      string _moment = UnitUtils.ConvertFromNewtonsMetersToFeetPound(horizontalEngineeringData.moment, isMetric, isMetric ? 2 : 0, true);

      List<Paragraph> paragraphAsPerType = new List<Paragraph>();

      if (isMemberTypeIJoist)
      {
        paragraphAsPerType = new List<Paragraph>() { _mE, _K, _EI, _EIC,
          TableUtils.InitParagraphAndDisplayText(Resources.Language.SHEAR + " = " + _shear),
          TableUtils.InitParagraphAndDisplayText(Resources.Language.MOMENT + " = " + _moment),
        TableUtils.InitParagraphAndDisplayText(Resources.Language.VIBRATIONLIMITEDSPAN + " = " + vibrationSpan)
        };
      }
      else
      {
        paragraphAsPerType = new List<Paragraph>() { _mE, _EI, _Emin };
        if (MemberReportData.ProductClassID() == ProductClassID.Joist)
        {
          paragraphAsPerType.AddRange(new List<Paragraph>() { _EIC, TableUtils.InitParagraphAndDisplayText(Resources.Language.VIBRATIONLIMITEDSPAN + " = " + vibrationSpan) });
        }
      }

      foreach (Paragraph paragrah in paragraphAsPerType)
      {
        Row newRow = table.AddRow();
        newRow.Cells[0].Add(paragrah);
        rows.Add(newRow);
      }
    }

    /// <summary>
    /// Writes one reaction block's two header rows into rows 0 and 1, using columns 1–3 for end
    /// reactions and 4–6 for intermediate ones. The title cell merges right by 2 to span its block.
    /// Row 1 labels length, no web stiffener and with web stiffener, each with a bottom border. The
    /// right borders on cell 1 of row 0 and cell 3 of row 1 are set on each call.
    /// </summary>
    private void DisplayBearingTableHeader(ComplianceTypeEnum complianceType, ref List<Row> rows)
    {
      string endReaction = (complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? Resources.Language.ENDREACTION : Resources.Language.INTERMEDIATEREACTION;

      rows[0].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].AddParagraph(endReaction+" (lbs)");
      rows[0].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].MergeRight = 2;
      rows[0].Cells[1].Borders.Right.Width = 1;

      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].AddParagraph(Resources.Web.LENGTH);
      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].Borders.Bottom.Width = 1;
      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 2 : 5].AddParagraph(Resources.Language.NOWEBSTIFFENER);
      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 2 : 5].Borders.Bottom.Width = 1;
      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 3 : 6].AddParagraph(Resources.Language.WITHWEBSTIFFENER);
      rows[1].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 3 : 6].Borders.Bottom.Width = 1;
      rows[1].Cells[3].Borders.Right.Width = 1;
    }

    /// <summary>
    /// Writes the first bearing of the given compliance type into the chosen row, in the same
    /// column block as its header. Nothing is written when the list has no bearing of that type.
    /// Lengths show 3 decimals and reactions none.
    /// </summary>
    private void DisplayDefaultBearingValues(List<AdditionalBearing> bearingList, ComplianceTypeEnum complianceType, ref List<Row> rows, int rowIndex)
    {
      bool isMetric = ReportGeneralInformation.IsMetric;

      int controlSpaceValuesRoundTo = 3;
      var lengthData = bearingList.Where(x => x.complianceType == complianceType).FirstOrDefault();
      if (lengthData != null)
      {
        // NA when the product is deeper than the 16-inch limit.
        string lengthWithoutWS = (MemberReportData.ProductDepth() <= MAXDEPTHVALUEFORWEBSTIFFENER) ? UnitUtils.ConvertFromNewtonsToPound(lengthData.lengthNoWS, isMetric, 0, false, BCUnitTool.Tens.Zero) : "NA";
        rows[rowIndex].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].AddParagraph(UnitUtils.GetLength(lengthData.length, isMetric, controlSpaceValuesRoundTo));
        rows[rowIndex].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 2 : 5].AddParagraph(lengthWithoutWS);
        rows[rowIndex].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 3 : 6].AddParagraph(UnitUtils.ConvertFromNewtonsToPound(lengthData.lengthWithWS, isMetric, 0, false, BCUnitTool.Tens.Zero));
      }
    }

    /// <summary>
    /// Writes one row per bearing of the given type, starting at row 3, and returns how many were
    /// written. A new table row is added only when the index passes the rows that already exist,
    /// including those added when the other reaction type ran.
    /// </summary>
    private int DisplayDynamicBearingValues(List<AdditionalBearing> bearingList, ComplianceTypeEnum complianceType, ref Table table, ref List<Row> rows)
    {
      bool isMetric = ReportGeneralInformation.IsMetric;

      int controlSpaceValuesRoundTo = 3;
      int rows_MaxrowsBeforeInsert = 7;
      // Rows 0–2 already hold the block headers and the minimum values.
      int startingRowIndex = 3;
      int rowIndexToAdd = 0;
      var bearings = bearingList.Where(x => x.complianceType == complianceType).ToList();
      int count = bearings.Count;
      for (int i = 0; i < count; i++)
      {
        rowIndexToAdd = startingRowIndex + i;
        // Because the end-reaction call runs first, the intermediate call reuses any rows it
        // added. For example, 5 end bearings fill rows 3–7, adding row 7, and 2 intermediate
        // bearings then fit into rows 3 and 4 without adding any.
        if (rowIndexToAdd >= rows.Count)
          rows.Add(table.AddRow());

        var data = bearings[i];
        string lengthWithoutWS = (MemberReportData.ProductDepth() <= MAXDEPTHVALUEFORWEBSTIFFENER) ? UnitUtils.ConvertFromNewtonsToPound(data.lengthNoWS, isMetric, 0, false, BCUnitTool.Tens.Zero) : "NA";

        rows[rowIndexToAdd].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 1 : 4].AddParagraph(UnitUtils.GetLength(data.length, isMetric, controlSpaceValuesRoundTo));
        rows[rowIndexToAdd].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 2 : 5].AddParagraph(lengthWithoutWS);
        rows[rowIndexToAdd].Cells[(complianceType == ComplianceTypeEnum.TOTALENDREACTION) ? 3 : 6].AddParagraph(UnitUtils.ConvertFromNewtonsToPound(data.lengthWithWS, isMetric, 0, false, BCUnitTool.Tens.Zero));
      }

      // The count, not the last index, is returned; callers add the starting row 3 themselves.
      return count;
    }
  }
}
