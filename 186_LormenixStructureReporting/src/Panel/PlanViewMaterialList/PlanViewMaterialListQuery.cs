/*
 * Turns a job's print-list report tables into the rows of the plan-view material list report.
 * DoQuery first picks the source collection: the job's own report tables when the first context
 * part is not a plan-view material list, otherwise tables built by the material-list manager for
 * each part. It then reads that collection twice. The first pass collects the price display
 * settings and the level sort numbers, and the second adds one row per PrintListsDataTable. Each
 * data row is made by CreateRow, which copies the hide-price flags from a first row added before
 * both passes, and distances are converted with the job's units, which DoQuery sets before any
 * conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.Panel.PlanViewMaterialList
{
  public class PlanViewMaterialListQuery : BaseQuery
  {
    /// <summary>
    /// Holds only the default until DoQuery replaces it with the job's unit converter, and every
    /// distance conversion below reads this field after that assignment.
    /// </summary>
    private Units units = UnitsFactory.DefaultInstance;
    public override string ReportingEngineKey => "PlanViewMaterialList";
    protected override IEnumerable<DataContextType> PreferredReportingType => new DataContextType[1] { DataContextType.PlanViewMaterialsList };

    public override IReportingTable CreateTable()
    {
      return new PlanViewMaterialListTable();
    }

    protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
    {
      // Only the portal and the job are used; the third out value is discarded.
      JobUtils.GetJobInfo(out IJobPortalEx jobPortal, out IJob job, out string _);

      // Set units
      units = job.UnitConvert;

      // The table must be one made by CreateTable, because every row is added through this typed
      // reference.
      PlanViewMaterialListTable planViewMaterialListTable = dataTable as PlanViewMaterialListTable;
      // This first row is added before any data row and only gets the hide-price flags in the
      // first pass; CreateRow copies those flags into each data row.
      PlanViewMaterialListRow row = new PlanViewMaterialListRow();
      planViewMaterialListTable.Add(row);

      ReportTableCollection reportTableCollection = null;

      // Want the new panel material list.
      if (allParts.First().ContextType != DataContextType.PlanViewMaterialsList)
      {
        reportTableCollection = job.ReportTableCollection;
      }
      else
      {
        reportTableCollection = new ReportTableCollection();

        // Each part's application data is passed as an IPlanViewMaterialList, and the tables from
        // all parts are merged into one collection.
        foreach (DataContextPart dataContextPart in allParts)
        {
          reportTableCollection.Add(jobPortal.Managers.ManagerMaterialList.GetReportingTables(
            dataContextPart.ApplicationData as IPlanViewMaterialList));
        }
      }

      // Maps a level name to its sort number, filled in the first pass and read for every data row
      // in the second; Add throws if two level tables share a name.
      Dictionary<string, int> levelDict = new Dictionary<string, int>();
      CostingType? materialCosting_UnitByPrice = null;
      CostingType? materialCosting_TotalByPrice = null;

      // This pass has to finish before the row pass, since each data row reads levelDict and the
      // costing values. If several parameter tables appear, the last one's values are kept.
      foreach (IReportTable reportTable in (CollectionBase)reportTableCollection)
      {
        if (reportTable is PrintListsParamsTable)
        {
          PrintListsParamsTable printListsParamsTable = reportTable as PrintListsParamsTable;
          // A missing unit or total costing type hides that price column; a present one is kept to
          // set the costing flags on each row.
          row.HideListPrice = !printListsParamsTable.ShowUnitPrices.HasValue;
          row.HideTotalPrice = !printListsParamsTable.ShowTotalPrices.HasValue;
          materialCosting_UnitByPrice = printListsParamsTable.ShowUnitPrices;
          materialCosting_TotalByPrice = printListsParamsTable.ShowTotalPrices;
        }
        else if (reportTable is PrintListsLevelTable)
        {
          PrintListsLevelTable printListsLevelTable = reportTable as PrintListsLevelTable;
          levelDict.Add(printListsLevelTable.Level, printListsLevelTable.SortNumber);
        }
      }

      // The licence checks are read once here rather than once per row.
      bool isLormeNixEquivalentEnabled = SecurityChecker.IsLicensedForLormeNixEquivalentProduct;
      bool isDualSpecEnabled = SecurityChecker.IsLicensedForDualSpec;

      foreach (object obj in (CollectionBase)reportTableCollection)
      {
        // Only PrintListsDataTable entries produce rows; parameter and level tables were handled
        // in the first pass.
        if (obj is PrintListsDataTable printListsDataTable)
        {
          // The row is already in the table when CreateRow returns, and its fields are filled in
          // place.
          PlanViewMaterialListRow planViewMaterialListRow = CreateRow(planViewMaterialListTable, row);
          planViewMaterialListRow.PlotID = printListsDataTable.PlotID;
          planViewMaterialListRow.Length = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.Length);
          planViewMaterialListRow.Product = printListsDataTable.Product;
          planViewMaterialListRow.Plies = printListsDataTable.Ply.ToString();
          planViewMaterialListRow.ListPrice = printListsDataTable.ListPrice;
          planViewMaterialListRow.TotalPrice = printListsDataTable.Price;
          planViewMaterialListRow.Bundle = printListsDataTable.BundleAssoc;
          planViewMaterialListRow.OpeningLabel = printListsDataTable.OpeningLabel;
          planViewMaterialListRow.Height = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.Height);
          planViewMaterialListRow.PanelThickness = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.PanelThickness);
          planViewMaterialListRow.StudSize = printListsDataTable.StudSize;
          planViewMaterialListRow.LoadBearing = printListsDataTable.IsPanelLoadBearing;
          planViewMaterialListRow.Sheathing = printListsDataTable.SheathingType;
          planViewMaterialListRow.Header = printListsDataTable.HeaderLabel;
          planViewMaterialListRow.Quantity = printListsDataTable.Quantity.ToString();
          planViewMaterialListRow.Width = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.Width);
          planViewMaterialListRow.DoorSwing = printListsDataTable.DoorSwing;
          planViewMaterialListRow.HeaderHeight = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.HeaderHeight);
          planViewMaterialListRow.HeaderMaterial = printListsDataTable.HeaderMaterial;
          planViewMaterialListRow.KingStud = printListsDataTable.KingStudQuantity;
          planViewMaterialListRow.Trimmers = printListsDataTable.TrimmerQuantity;
          planViewMaterialListRow.Manufacturer = printListsDataTable.Manufacturer;
          // The equivalent product is shown only when GeneralUtils allows it for these licences
          // and this manufacturer; otherwise the cell is empty.
          planViewMaterialListRow.LormenixEquivalent = GeneralUtils.IsEquivalentProductAllowed(isLormeNixEquivalentEnabled, isDualSpecEnabled, printListsDataTable.Manufacturer) ? printListsDataTable.LormenixEquivalent : string.Empty;
          planViewMaterialListRow.FaceNails = printListsDataTable.FaceNails;
          planViewMaterialListRow.TopNails = printListsDataTable.TopNails;
          planViewMaterialListRow.MemberNails = printListsDataTable.MemberNails;
          planViewMaterialListRow.Skew = printListsDataTable.Skew;
          planViewMaterialListRow.Slope = printListsDataTable.Slope;
          planViewMaterialListRow.SupportingMaterial = printListsDataTable.SupportingMember;
          planViewMaterialListRow.BackerBlocks = printListsDataTable.BackerBlocks;
          planViewMaterialListRow.SupportedMaterial = printListsDataTable.SupportedMember;
          planViewMaterialListRow.WebStiffeners = printListsDataTable.WebStiffeners;
          planViewMaterialListRow.Location = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.InternalLocation);
          planViewMaterialListRow.Face = printListsDataTable.Face;
          planViewMaterialListRow.ChordType = printListsDataTable.ChordType;
          planViewMaterialListRow.Level = printListsDataTable.Level;
          planViewMaterialListRow.ListName = printListsDataTable.ListName;
          planViewMaterialListRow.PanelLength = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.PanelLength);
          planViewMaterialListRow.PanelHeight = ConvertUtils.ConvertDistanceToReportInternal(units, printListsDataTable.PanelHeight);
          planViewMaterialListRow.PanelLabel = printListsDataTable.PanelLabel;
          // The level must have come from a PrintListsLevelTable in the first pass, or the lookup
          // throws. The stored number is raised by one, so a level with SortNumber 0 gets "1".
          planViewMaterialListRow.LevelSortNumber = (levelDict[planViewMaterialListRow.Level] + 1).ToString();
          planViewMaterialListRow.MaterialListSortNumber = GetMaterialListSortNumber(planViewMaterialListRow.ListName);
          planViewMaterialListRow.MaterialUserDefined = printListsDataTable.MaterialUserDefined;
          planViewMaterialListRow.ConnectorUserDefined = printListsDataTable.ConnectorUserDefined;
          planViewMaterialListRow.EstimateName = printListsDataTable.EstimateName;
          planViewMaterialListRow.EstimateSelection = printListsDataTable.EstimateSelection;
          planViewMaterialListRow.EstimateFormula = printListsDataTable.EstimateFormula;
          planViewMaterialListRow.EstimateCalculation = printListsDataTable.EstimateCalculation;
          planViewMaterialListRow.EstimateMbaItem = printListsDataTable.EstimateMbaItem;
          planViewMaterialListRow.ShowEstimateMbaItem = printListsDataTable.ShowEstimateMbaItem;
          planViewMaterialListRow.HoleScheduleMemberLabel = printListsDataTable.HoleScheduleMemberLabel;
          planViewMaterialListRow.HoleScheduleDisplayQuantity = printListsDataTable.HoleScheduleDisplayQuantity;
          planViewMaterialListRow.HoleScheduleObstruction = printListsDataTable.HoleScheduleObstruction;
          planViewMaterialListRow.HoleScheduleShape = printListsDataTable.HoleScheduleShape;
          planViewMaterialListRow.HoleScheduleWidth = printListsDataTable.HoleScheduleWidth;
          planViewMaterialListRow.HoleScheduleHeight = printListsDataTable.HoleScheduleHeight;
          planViewMaterialListRow.HoleScheduleStartDistance = printListsDataTable.HoleScheduleStartDistance;
          planViewMaterialListRow.HoleScheduleTopDistance = printListsDataTable.HoleScheduleTopDistance;
          planViewMaterialListRow.Flange = printListsDataTable.Flange;
          planViewMaterialListRow.Attachment = printListsDataTable.Attachment;

          // The flags are set only when a total costing type was given, otherwise they keep the
          // row's defaults. For example, Cost gives TotalByCost true and TotalByPrice false.
          if (materialCosting_TotalByPrice.HasValue)
          {
            planViewMaterialListRow.MaterialCosting_TotalByCost = materialCosting_TotalByPrice.GetValueOrDefault() == CostingType.Cost;
            planViewMaterialListRow.MaterialCosting_TotalByPrice = materialCosting_TotalByPrice == CostingType.Price;
          }

          // Works the same way for unit prices: for example, Price gives UnitByPrice true and
          // UnitByCost false.
          if (materialCosting_UnitByPrice.HasValue)
          {
            planViewMaterialListRow.MaterialCosting_UnitByCost = materialCosting_UnitByPrice.GetValueOrDefault() == CostingType.Cost;
            planViewMaterialListRow.MaterialCosting_UnitByPrice = materialCosting_UnitByPrice == CostingType.Price;
          }

          planViewMaterialListRow.PartCode = printListsDataTable.PartCode;
        }
      }
    }

    /// <summary>
    /// Adds a new row to the table and copies only the hide-price flags from the given row, leaving
    /// every other field for the caller to fill.
    /// </summary>
    private PlanViewMaterialListRow CreateRow(
      PlanViewMaterialListTable table,
      PlanViewMaterialListRow planViewMaterialListRow)
    {
      PlanViewMaterialListRow row = new PlanViewMaterialListRow();
      table.Add(row);

      row.HideListPrice = planViewMaterialListRow.HideListPrice;
      row.HideTotalPrice = planViewMaterialListRow.HideTotalPrice;

      return row;
    }

    /// <summary>
    /// Gives the fixed order of the known lists as a string, matching names exactly and
    /// case-sensitively. For example, "Wall Framing" gives "2" and any other name gives "0". A null
    /// name throws on the first Equals call.
    /// </summary>
    private string GetMaterialListSortNumber(string listName)
    {
      if (listName.Equals("Products"))
        return "1";
      if (listName.Equals("Wall Framing"))
        return "2";
      if (listName.Equals("Accessories"))
        return "3";
      return listName.Equals("Blocking") ? "4" : "0";
    }
  }
}
