/*
 * Builds a material costing report: it reads report parameters, loads the named material list
 * properties, gathers entities from the job, and turns the list manager's cost tables into rows of
 * one costing table. DoQuery first adds a template row holding the shared display flags and tax
 * fields, and CreateRow copies that row's settings into each data row it appends. Inclusion tables
 * decide which material types and categories are kept, and the small sort-number helpers number
 * categories, types and levels in the order they first appear. After all rows exist, passes over
 * the table clear the hide flags for subtotal, hanger and wall framing sections when any row needs
 * them.
 */
namespace LormeNix.Structure.Reporting.Panel.GlobalMaterialCosting
{
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Structure.Reporting.DataSets.DataSet;
  using LormeNix.Structure.Reporting.General.Utils;
  using LormeNix.Structure.Reporting.OfsDataProvider;
  using LormeNix.Structure.Reporting.Panel.CRIUtil;
  using LormeNix.Structure.Reporting.Utils;
  using LormeNix.Utilities;
  using Daldaren;
  using Daldaren.DisplayProperties;
  using Daldaren.EntityManager;
  using Daldaren.Interfaces;
  using Daldaren.Materials;
  using Daldaren.Security;
  using Daldaren.ServiceInterfaces;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Report query registered under its reporting engine key; the table it fills is created by
  /// CreateTable and filled by DoQuery.
  /// </summary>
  public class GlobalMaterialCostingQuery : LormeNix.Structure.Reporting.Utils.BaseQuery
  {
    /// <summary>
    /// Starts as the default unit converter and is replaced by the job's converter at the start of
    /// DoQuery, so lengths and depths are shown in the job's units.
    /// </summary>
    private Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
    /// <summary>
    /// Set once CostType has been read, so a null costing type is cached too and the parameters are
    /// parsed only once per instance.
    /// </summary>
    private bool costInitialized;
    private System.Nullable<Daldaren.Materials.CostingType> costType;

    public override string ReportingEngineKey
    {
      get
      {
        return "GlobalMaterialCosting";
      }
    }

    protected override IEnumerable<DataContextType> PreferredReportingType
    {
      get
      {
        // An empty array, so no reporting data context type is preferred.
        return new DataContextType[0];
      }
    }

    /// <summary>
    /// True only when the parameter exists, is an output parameter and converts to true; otherwise
    /// false.
    /// </summary>
    private bool UseJobSelection
    {
      get
      {
        string parameterString = ReportConstStrings.GetParameterString("UseJobSelection");
        if (base.Parameters.Contains(parameterString))
        {
          LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter parameter = base.Parameters[parameterString] as LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter;
          if (parameter != null)
            return Convert.ToBoolean(parameter.Value);
        }
        return false;
      }
    }

    /// <summary>
    /// Unlike UseJobSelection, this casts the value directly, so it must hold a boxed bool rather
    /// than anything Convert.ToBoolean would accept.
    /// </summary>
    private bool UseJobSettings
    {
      get
      {
        string parameterString = ReportConstStrings.GetParameterString("UseJobSettings");
        if (base.Parameters.Contains(parameterString))
        {
          LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter parameter = base.Parameters[parameterString] as LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter;
          if (parameter != null)
            return (bool) parameter.Value;
        }
        return false;
      }
    }

    /// <summary>
    /// Read lazily from the report parameters on first use; a null result means no costing type is
    /// set.
    /// </summary>
    private System.Nullable<Daldaren.Materials.CostingType> CostType
    {
      get
      {
        if (!this.costInitialized)
        {
          this.costType = GeneralUtils.GetCostingType(base.Parameters);
          this.costInitialized = true;
        }
        return this.costType;
      }
    }

    public override IReportingTable CreateTable()
    {
      return (IReportingTable) new GlobalMaterialCostingTable();
    }

    protected override void DoQuery(IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
    {
      IJob job;
      string projectName;
      IJobPortalEx jobPortal;
      // GetJobInfo supplies the job portal, the job and the project name; only the portal and job
      // are used below.
      JobUtils.GetJobInfo(out jobPortal, out job, out projectName);
      this.units = job.UnitConvert;
      OutputType outputType = this.GetOutputType;
      GlobalMaterialCostingTable materialCostingTable = dataTable as GlobalMaterialCostingTable;
      // The template row is added to the table first and stays in it; CreateRow copies its display
      // settings into every data row, so its flags must be set before any row is created.
      GlobalMaterialCostingRow globalMaterialCostingRow = new GlobalMaterialCostingRow();
      materialCostingTable.Add((IDataRow) globalMaterialCostingRow);
      IMaterialListManager listManager = (IMaterialListManager) null;
      // The loop does not stop at the first match, so if several managers are material list
      // managers the last one is used; with none, the table holds only the template row.
      foreach (EntityManagerBase manager in jobPortal.Managers)
      {
        if (manager is IMaterialListManager)
          listManager = manager as IMaterialListManager;
      }
      if (listManager != null)
      {
        // The properties are chosen by the report name parameter and may be null if no library
        // report matches.
        MaterialReportProperties properties = this.GetMaterialListProperties(this.GetMaterialListReportType);
        // With job settings, the named properties are merged with the job's, and both unit and
        // total pricing are forced to the costing type from the parameters.
        if (this.UseJobSettings)
        {
          properties = (MaterialReportProperties) listManager.MergeProperties((IMaterialInclusionProperties) properties);
          properties.ShowUnitPricing = this.CostType;
          properties.ShowTotalPricing = this.CostType;
        }
        if (properties != null)
        {
          bool showTaxes = properties.ShowTaxes;
          _ = properties.ShowAdditionalCharges;
          // A total pricing setting with any value shows prices; only a null value hides them.
          bool showTotalPricing = properties.ShowTotalPricing.HasValue;
          globalMaterialCostingRow.HidePrice = !showTotalPricing;
          globalMaterialCostingRow.HideListPrice = !properties.ShowUnitPricing.HasValue;
          globalMaterialCostingRow.ReportTitle = properties.ReportTitle;
          // Taxes are hidden when the properties turn them off, or when all four per-tax hide
          // flags on the template row are set.
          bool hideTaxes = !showTaxes || globalMaterialCostingRow.HideTaxOne && globalMaterialCostingRow.HideTaxTwo && globalMaterialCostingRow.HideTaxThree && globalMaterialCostingRow.HideTaxFour;
          globalMaterialCostingRow.HideTaxes = hideTaxes;
          ReportTableCollection inclusionTables = properties.GetReportData();
          // These four maps are keyed by the material type of each inclusion table; Add throws if
          // the same type appears in two inclusion tables.
          Dictionary<MaterialEntityType, MaterialTypeInclusionFlag> inclusionFlags = new Dictionary<MaterialEntityType, MaterialTypeInclusionFlag>();
          Dictionary<MaterialEntityType, string> categories = new Dictionary<MaterialEntityType, string>();
          Dictionary<string, int> categorySortNumbers = new Dictionary<string, int>();
          Dictionary<MaterialEntityType, int> typeSortNumbers = new Dictionary<MaterialEntityType, int>();
          foreach (IReportTable reportTable in (CollectionBase) inclusionTables)
          {
            if (reportTable is MaterialInclusionTable)
            {
              MaterialInclusionTable materialInclusionTable = reportTable as MaterialInclusionTable;
              // Each Include switch adds one bit, so for example a table including dimension
              // lumber and steel stores DimensionLumber | Steel.
              MaterialTypeInclusionFlag key = MaterialTypeInclusionFlag.None;
              if (materialInclusionTable.IncludeDimensionLumber)
                key |= MaterialTypeInclusionFlag.DimensionLumber;
              if (materialInclusionTable.IncludeEWP)
                key |= MaterialTypeInclusionFlag.EWP;
              if (materialInclusionTable.IncludeUDM)
                key |= MaterialTypeInclusionFlag.UDM;
              if (materialInclusionTable.IncludeSteel)
                key |= MaterialTypeInclusionFlag.Steel;
              inclusionFlags.Add((reportTable as MaterialInclusionTable).TypeID, key);
              categories.Add((reportTable as MaterialInclusionTable).TypeID, (reportTable as MaterialInclusionTable).Category);
              // Categories and types are numbered in the order their inclusion tables appear, for
              // example categories A, B, A give A = 1 and B = 2.
              this.PopulateSortNumbers((reportTable as MaterialInclusionTable).Category, categorySortNumbers);
              this.PopulateSortNumbers((reportTable as MaterialInclusionTable).TypeID, typeSortNumbers);
            }
          }
          Dictionary<string, int> levelSortNumbers = new Dictionary<string, int>();
          // Levels are lumped only for the consolidated output type, and even then not when a
          // specific level is passed in.
          bool lumpLevels = outputType == OutputType.AllLevelsConsolidated;
          List<BribeLio> specificLevels = new List<BribeLio>();
          foreach (LormeNix.Reporting.ReportEngine.DataContext.DataContextPart allPart in allParts)
          {
            // Only the first part whose data is a BribeLio is used, because of the break, so at
            // most one level is listed.
            if (allPart.ApplicationData is BribeLio)
            {
              lumpLevels = false;
              specificLevels.Add(allPart.ApplicationData as BribeLio);
              break;
            }
          }
          EntityCollection entityCollection;
          // Job selection gathers entities from the parts' IFloorPanel parents and then adds each
          // floor panel's reportable entities, skipping ones already in the collection; otherwise
          // GetReportingEntities picks them by level or selection.
          if (this.UseJobSelection)
          {
            entityCollection = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof (IEntity), typeof (IFloorPanel)).Select<Tuple<IEntity, IJobPortalEx>, IEntity>((Func<Tuple<IEntity, IJobPortalEx>, IEntity>) (e => e.Item1)));
            foreach (IFloorPanel floorPanel in entityCollection.GetAllEntitiesOfType(typeof (IFloorPanel), false))
              entityCollection.AddUnique((IList<IEntity>) floorPanel.ReportableEntities.ToList<IEntity>());
          }
          else
            entityCollection = this.GetReportingEntities(jobPortal, outputType != OutputType.CurrentLevelOrSelection, specificLevels);
          ReportTableCollection materialListTables = listManager.GetReportingDataForEntities(entityCollection, lumpLevels, properties.Consolidate, (LormeNix.DisplayProperties.IPropertiesBase) properties);
          bool hasLormeNixEquivalentAccess = SecurityChecker.IsLicensedForLormeNixEquivalentProduct;
          bool isDualSpecs = SecurityChecker.IsLicensedForDualSpec;
          // Only material and connector cost tables become rows; other table kinds are skipped.
          foreach (IReportTable reportTable in (CollectionBase) materialListTables)
          {
            if (reportTable is MaterialCostTable)
            {
              MaterialCostTable materialCostTable = reportTable as MaterialCostTable;
              // A material row needs its type listed in an inclusion table and its material
              // category allowed by that table's flags.
              if (inclusionFlags.ContainsKey(materialCostTable.TypeID))
              {
                if (this.VerifyMaterialTypeInclusion(materialCostTable.TypeID, materialCostTable.MaterialTypeID, inclusionFlags))
                {
                  GlobalMaterialCostingRow row = this.CreateRow(materialCostingTable, globalMaterialCostingRow, properties);
                  row.PlotID = materialCostTable.Label;
                  // Lengths and depths go through the job's unit converter set at the start of
                  // DoQuery.
                  row.Length = this.units.DistanceToSuite(materialCostTable.Length);
                  row.Product = materialCostTable.Product;
                  row.Plies = materialCostTable.Ply.ToString();
                  row.NetQty = materialCostTable.Quantity.ToString();
                  row.ListPrice = materialCostTable.MaterialCost;
                  row.Price = materialCostTable.TotalCost;
                  row.PartCode = materialCostTable.PartCode;
                  row.TypeName = EnumDataExtractor.ExtractDisplayName((Enum) materialCostTable.TypeID);
                  // The lookup cannot miss, because categories and inclusionFlags are filled
                  // together and the type was checked against inclusionFlags.
                  row.Category = categories[materialCostTable.TypeID];
                  row.Level = materialCostTable.Level;
                  row.ActualDepth = this.units.DistanceToSuite(materialCostTable.ActualDepth);
                  row.NominalDepth = this.units.DistanceToSuite(materialCostTable.NominalDepth);
                  row.UnitCost = materialCostTable.UnitCost;
                  row.UnitPrice = materialCostTable.UnitPrice;
                  row.TotalMaterialCost = materialCostTable.TotalMaterialCost;
                  row.TotalMaterialPrice = materialCostTable.TotalMaterialPrice;
                  // Levels get sort numbers in the order rows first meet them, shared between
                  // material and connector rows.
                  this.GetLevelSortOrder(row, levelSortNumbers);
                  row.MaterialSortID = materialCostTable.SortID;
                  if (typeSortNumbers.ContainsKey(materialCostTable.TypeID))
                    row.EntityTypeSortNumber = typeSortNumbers[materialCostTable.TypeID].ToString();
                  // Wall Framing rows get no category sort number; instead they set their own ply
                  // column and length header.
                  if (!row.Category.Equals("Wall Framing"))
                  {
                    if (categorySortNumbers.ContainsKey(row.Category))
                      row.CategorySortNumber = categorySortNumbers[row.Category].ToString();
                  }
                  else
                  {
                    // Only header and post materials show the wall framing ply column.
                    if (materialCostTable.TypeID == MaterialEntityType.HeaderMaterial || materialCostTable.TypeID == MaterialEntityType.PostMaterial)
                      row.HideWallFramingPlyColumn = false;
                    // The length column header depends on the type; other types keep whatever
                    // header the row had.
                    switch (materialCostTable.TypeID)
                    {
                      case MaterialEntityType.StudMaterial:
                      case MaterialEntityType.LedgerMaterial:
                        row.WallFramingLengthColumnHeader = "Nominal Length";
                        break;
                      case MaterialEntityType.JoistMaterial:
                        row.WallFramingLengthColumnHeader = "Total Length";
                        break;
                      case MaterialEntityType.RafterMaterial:
                        row.WallFramingLengthColumnHeader = "Size";
                        break;
                    }
                  }
                  row.TypeID = materialCostTable.TypeID.ToString();
                  if (materialCostTable.SubTypeID != null)
                    row.SubTypeID = materialCostTable.SubTypeID.ToString();
                }
              }
            }
            else
            {
              ConnectorCostTable connectorCostTable = reportTable as ConnectorCostTable;
              // Connector rows are kept when their type appears in any inclusion table; no
              // material category check applies.
              if (connectorCostTable != null && inclusionFlags.ContainsKey(connectorCostTable.TypeID))
              {
                GlobalMaterialCostingRow row = this.CreateRow(materialCostingTable, globalMaterialCostingRow, properties);
                row.RowContainsHangerInfo = true;
                row.Product = connectorCostTable.Product;
                row.ProductType = EnumDataExtractor.ExtractDisplayName((Enum) connectorCostTable.ProductType);
                // Saddles report face and member nails directly, cut-backs use general fasteners
                // as member nails, and every other product maps supporting member fasteners to
                // face nails and supported member fasteners to member nails.
                switch (connectorCostTable.ProductType)
                {
                  case ConnectorProductType.Saddle:
                    row.FaceNails = connectorCostTable.FaceNails;
                    row.MemberNails = connectorCostTable.MemberNails;
                    break;
                  case ConnectorProductType.CutBack:
                    row.MemberNails = connectorCostTable.Fasteners;
                    row.FaceNails = connectorCostTable.FaceNails;
                    break;
                  default:
                    row.FaceNails = connectorCostTable.SupportingMemberFasteners;
                    row.MemberNails = connectorCostTable.SupportedMemberFasteners;
                    break;
                }
                row.TopNails = connectorCostTable.TopNails;
                row.Flange = connectorCostTable.Flange;
                row.NetQty = connectorCostTable.Quantity.ToString();
                row.ListPrice = connectorCostTable.MaterialCost;
                row.Price = connectorCostTable.TotalCost;
                row.PartCode = connectorCostTable.PartCode;
                row.ConnectorManufacturer = connectorCostTable.ConnectorManufacturer;
                // The equivalent product is shown only when the licensing checks and the
                // manufacturer allow it; otherwise the field is empty.
                row.LormenixEquivalent = GeneralUtils.IsEquivalentProductAllowed(hasLormeNixEquivalentAccess, isDualSpecs, connectorCostTable.ConnectorManufacturer) ? connectorCostTable.LormenixEquivalent : string.Empty;
                row.TypeName = EnumDataExtractor.ExtractDisplayName((Enum) connectorCostTable.TypeID);
                row.Category = categories[connectorCostTable.TypeID];
                row.Level = connectorCostTable.Level;
                row.UnitCost = connectorCostTable.UnitCost;
                row.UnitPrice = connectorCostTable.UnitPrice;
                row.TotalMaterialCost = connectorCostTable.TotalMaterialCost;
                row.TotalMaterialPrice = connectorCostTable.TotalMaterialPrice;
                row.Skew = connectorCostTable.Skew;
                row.Slope = connectorCostTable.Slope;
                this.GetLevelSortOrder(row, levelSortNumbers);
                row.MaterialSortID = connectorCostTable.SortID;
                row.TypeID = connectorCostTable.TypeID.ToString();
              }
            }
          }
          // The flag passes below run after all rows exist, because each one asks whether any row
          // needs a section.
          bool noAdditionalCharges = true;
          foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
          {
            if (dataRow.RowContainsAdditionalChargeInfo)
            {
              noAdditionalCharges = false;
              break;
            }
          }
          // The subtotal is hidden when total pricing is off, or when no row has additional
          // charges and taxes are hidden.
          bool hideCurrentSubtotal = !showTotalPricing || noAdditionalCharges && hideTaxes;
          // The loop runs only when the subtotal is shown and then clears the flag on every row;
          // when hidden, rows keep the value copied from the template.
          if (!hideCurrentSubtotal)
          {
            foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
              dataRow.HideCurrentSubtotal = hideCurrentSubtotal;
          }
          bool noHangers = true;
          foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
          {
            if (dataRow.RowContainsHangerInfo)
            {
              noHangers = false;
              break;
            }
          }
          // If any row holds hanger data, every row, the template included, shows the hanger
          // section.
          if (!noHangers)
          {
            foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
              dataRow.HideHangers = noHangers;
          }
          bool noWallFraming = true;
          foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
          {
            if (dataRow.Category.Equals("Wall Framing"))
            {
              noWallFraming = false;
              break;
            }
          }
          // When no row is in the Wall Framing category the rows keep their wall framing flag as
          // is; otherwise every row shows the section.
          if (noWallFraming)
            return;
          foreach (GlobalMaterialCostingRow dataRow in materialCostingTable.DataRows)
            dataRow.HideWallFraming = noWallFraming;
        }
      }
    }

    /// <summary>
    /// Sets the name and value of one of four tax slots and shows that slot; any index other than 1
    /// to 4 changes nothing.
    /// </summary>
    private void SetTaxRowValues(float taxValue, string taxName, GlobalMaterialCostingRow row, int taxIndex)
    {
      if (taxIndex == 1)
      {
        row.TaxOneName = taxName;
        row.TaxOneValue = taxValue;
        row.HideTaxOne = false;
      }
      else if (taxIndex == 2)
      {
        row.TaxTwoName = taxName;
        row.TaxTwoValue = taxValue;
        row.HideTaxTwo = false;
      }
      else if (taxIndex == 3)
      {
        row.TaxThreeName = taxName;
        row.TaxThreeValue = taxValue;
        row.HideTaxThree = false;
      }
      else
      {
        if (taxIndex != 4)
          return;
        row.TaxFourName = taxName;
        row.TaxFourValue = taxValue;
        row.HideTaxFour = false;
      }
    }

    /// <summary>
    /// Gives the row the sort number already assigned to its level, or assigns the next free
    /// number, so the first level seen gets 1.
    /// </summary>
    private void GetLevelSortOrder(GlobalMaterialCostingRow row, Dictionary<string, int> levelSortNumbers)
    {
      if (!levelSortNumbers.ContainsKey(row.Level))
      {
        int nextSortNumber = this.FindNextSortNumber(levelSortNumbers);
        levelSortNumbers.Add(row.Level, nextSortNumber);
        row.LevelSortNumber = nextSortNumber.ToString();
      }
      else
        row.LevelSortNumber = levelSortNumbers[row.Level].ToString();
    }

    /// <summary>
    /// Adds the key with the next free number only if it is not present, so repeated keys keep
    /// their first number.
    /// </summary>
    private void PopulateSortNumbers(string key, Dictionary<string, int> sortNumbers)
    {
      if (sortNumbers.ContainsKey(key))
        return;
      int sortNumber = this.FindNextSortNumber(sortNumbers);
      sortNumbers.Add(key, sortNumber);
    }

    /// <summary>
    /// Returns one more than the largest number stored, or 1 for an empty map; for numbers 1 and 3
    /// it returns 4.
    /// </summary>
    private int FindNextSortNumber(Dictionary<string, int> sortNumbers)
    {
      int num = 0;
      foreach (string key in sortNumbers.Keys)
      {
        if (sortNumbers[key] > num)
          num = sortNumbers[key];
      }
      return num + 1;
    }

    /// <summary>
    /// Same as the string overload, but keyed by material type.
    /// </summary>
    private void PopulateSortNumbers(MaterialEntityType key, Dictionary<MaterialEntityType, int> sortNumbers)
    {
      if (sortNumbers.ContainsKey(key))
        return;
      int sortNumber = this.FindNextSortNumber(sortNumbers);
      sortNumbers.Add(key, sortNumber);
    }

    private int FindNextSortNumber(Dictionary<MaterialEntityType, int> sortNumbers)
    {
      int num = 0;
      foreach (MaterialEntityType key in sortNumbers.Keys)
      {
        if (sortNumbers[key] > num)
          num = sortNumbers[key];
      }
      return num + 1;
    }

    /// <summary>
    /// Appends a new row to the table and copies the template's price, tax and section flags into
    /// it, so the template must be fully set up before this is called.
    /// </summary>
    private GlobalMaterialCostingRow CreateRow(GlobalMaterialCostingTable table, GlobalMaterialCostingRow globalMaterialCostingRow, MaterialListPropertiesBase props)
    {
      GlobalMaterialCostingRow materialCostingRow = new GlobalMaterialCostingRow();
      table.Add((IDataRow) materialCostingRow);
      materialCostingRow.HidePrice = globalMaterialCostingRow.HidePrice;
      materialCostingRow.HideListPrice = globalMaterialCostingRow.HideListPrice;
      materialCostingRow.HideTaxes = globalMaterialCostingRow.HideTaxes;
      materialCostingRow.ReportTitle = globalMaterialCostingRow.ReportTitle;
      materialCostingRow.TaxOneName = globalMaterialCostingRow.TaxOneName;
      materialCostingRow.TaxOneValue = globalMaterialCostingRow.TaxOneValue;
      materialCostingRow.TaxTwoName = globalMaterialCostingRow.TaxTwoName;
      materialCostingRow.TaxTwoValue = globalMaterialCostingRow.TaxTwoValue;
      materialCostingRow.TaxThreeName = globalMaterialCostingRow.TaxThreeName;
      materialCostingRow.TaxThreeValue = globalMaterialCostingRow.TaxThreeValue;
      materialCostingRow.TaxFourName = globalMaterialCostingRow.TaxFourName;
      materialCostingRow.TaxFourValue = globalMaterialCostingRow.TaxFourValue;
      materialCostingRow.HideTaxOne = globalMaterialCostingRow.HideTaxOne;
      materialCostingRow.HideTaxTwo = globalMaterialCostingRow.HideTaxTwo;
      materialCostingRow.HideTaxThree = globalMaterialCostingRow.HideTaxThree;
      materialCostingRow.HideTaxFour = globalMaterialCostingRow.HideTaxFour;
      materialCostingRow.HideCurrentSubtotal = globalMaterialCostingRow.HideCurrentSubtotal;
      materialCostingRow.HideHangers = globalMaterialCostingRow.HideHangers;
      // The cost or price flags are set only when the pricing option has a value; for example a
      // total pricing of Price gives TotalByCost false and TotalByPrice true, and a null setting
      // leaves both at their defaults.
      if (props.ShowTotalPricing.HasValue)
      {
        materialCostingRow.MaterialCosting_TotalByCost = props.ShowTotalPricing.GetValueOrDefault() == CostingType.Cost;
        materialCostingRow.MaterialCosting_TotalByPrice = props.ShowTotalPricing.GetValueOrDefault() == CostingType.Price && props.ShowTotalPricing.HasValue;
      }
      if (props.ShowUnitPricing.HasValue)
      {
        materialCostingRow.MaterialCosting_UnitByCost = props.ShowUnitPricing.GetValueOrDefault() == CostingType.Cost;
        materialCostingRow.MaterialCosting_UnitByPrice = props.ShowUnitPricing.GetValueOrDefault() == CostingType.Price && props.ShowUnitPricing.HasValue;
      }
      return materialCostingRow;
    }

    /// <summary>
    /// Gathers entities in one of three modes: the given specific levels, the current selection or
    /// current level, or all levels. In every mode an entity is skipped when its job's layering
    /// container marks it model-only; entities with no containing job are kept.
    /// </summary>
    private EntityCollection GetReportingEntities(IJobPortalEx jobPortal, bool outputAllLevels, List<BribeLio> specificLevels)
    {
      EntityCollection entityCollection = new EntityCollection();
      if (specificLevels.Count > 0)
      {
        List<IEntityContainer> entityContainerList = new List<IEntityContainer>();
        if (specificLevels != null)
        {
          foreach (BribeLio level in specificLevels)
            entityContainerList.Add((IEntityContainer) level);
        }
        foreach (IEntityContainer entityContainer in entityContainerList)
        {
          foreach (IEntity internalEntity in entityContainer.InternalEntities)
          {
            if (internalEntity.ContainingJob == null || !internalEntity.ContainingJob.LayeringContainer.IsModelOnlyEntity(internalEntity.ID))
              entityCollection.Add(internalEntity);
          }
        }
      }
      else if (!outputAllLevels)
      {
        // If any reportable item is selected, only the selection is used; selected items that are
        // not reportable are skipped.
        if (jobPortal.Job.SelectedItems.CountOf(typeof (IReportable)) > 0)
        {
          foreach (HitTestDetail selectedItem in jobPortal.Job.SelectedItems)
          {
            IReportable entity = selectedItem.Entity as IReportable;
            if (entity != null && ((entity as IEntity).ContainingJob == null || !(entity as IEntity).ContainingJob.LayeringContainer.IsModelOnlyEntity((entity as IEntity).ID)))
              entityCollection.Add(entity as IEntity);
          }
        }
        else
        {
          foreach (IEntity internalEntity in (IEnumerable<IEntity>) jobPortal.Job.CurrentLevel.InternalEntities)
          {
            if (internalEntity.ContainingJob == null || !internalEntity.ContainingJob.LayeringContainer.IsModelOnlyEntity(internalEntity.ID))
              entityCollection.Add(internalEntity);
          }
        }
      }
      else
      {
        // Level containers are walked two deep, through each container they hold, while other
        // containers at the top are walked one deep; top-level entities that are not containers
        // add nothing.
        foreach (IEntity internalEntity in (IEnumerable<IEntity>) jobPortal.Job.InternalEntities)
        {
          BribeLioContainer levelContainer = internalEntity as BribeLioContainer;
          if (levelContainer != null)
          {
            foreach (IEntityContainer entityContainer in levelContainer.InternalEntities)
            {
              foreach (IEntity internalEntity1 in entityContainer.InternalEntities)
              {
                if (internalEntity1.ContainingJob == null || !internalEntity1.ContainingJob.LayeringContainer.IsModelOnlyEntity(internalEntity1.ID))
                  entityCollection.Add(internalEntity1);
              }
            }
          }
          else
          {
            IEntityContainer entityContainer = internalEntity as IEntityContainer;
            if (entityContainer != null)
            {
              foreach (IEntity internalEntity1 in entityContainer.InternalEntities)
              {
                if (internalEntity1.ContainingJob == null || !internalEntity1.ContainingJob.LayeringContainer.IsModelOnlyEntity(internalEntity1.ID))
                  entityCollection.Add(internalEntity1);
              }
            }
          }
        }
      }
      return entityCollection;
    }

    private OutputType GetOutputType
    {
      get
      {
        // Without an OutputSetting parameter, levels are output separately.
        OutputType outputType = OutputType.AllLevelsSeperated;
        if (base.Parameters.Contains(ReportConstStrings.GetParameterString("OutputSetting")))
        {
          LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter parameter = (LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter) base.Parameters[ReportConstStrings.GetParameterString("OutputSetting")];
          outputType = this.DetermineOutputType(parameter.Value as string);
        }
        return outputType;
      }
    }

    private OutputType DetermineOutputType(string outputType)
    {
      // The value must be non-null since Equals is called on it; the comparison is case-sensitive,
      // and any string that is not one of the first two names gives separated levels.
      if (outputType.Equals("currentLevelOrSelection"))
        return OutputType.CurrentLevelOrSelection;
      if (outputType.Equals("allLevelsConsolidated"))
        return OutputType.AllLevelsConsolidated;
      outputType.Equals("allLevelsSeperated");
      return OutputType.AllLevelsSeperated;
    }

    private string GetMaterialListReportType
    {
      get
      {
        // The report name falls back to "<Default>" when the parameter is absent.
        string str = "<Default>";
        if (base.Parameters.Contains(ReportConstStrings.GetParameterString("MaterialListReportType")))
          str = (base.Parameters[ReportConstStrings.GetParameterString("MaterialListReportType")] as LormeNix.Reporting.ReportEngine.DataProvider.LormeNixOutputParameter).Value as string;
        return str;
      }
    }

    private MaterialReportProperties GetMaterialListProperties(string propertiesName)
    {
      // Returns the properties of the first library report whose name matches exactly and whose
      // properties are material report properties, or null when none match.
      foreach (var report in LibraryManager.GetReports())
      {
        if (report != null && report.properties is MaterialReportProperties && report.ReportName.Equals(propertiesName))
          return report.properties as MaterialReportProperties;
      }
      return (MaterialReportProperties) null;
    }

    /// <summary>
    /// Checks the inclusion bit that matches the material category, for example a type with
    /// DimensionLumber | Steel and the engineered wood category gives false; categories not listed
    /// are always excluded.
    /// </summary>
    private bool VerifyMaterialTypeInclusion(MaterialEntityType materialEntityType, MaterialTypeCategory materialTypeCategory, Dictionary<MaterialEntityType, MaterialTypeInclusionFlag> inclusionData)
    {
      switch (materialTypeCategory)
      {
        case MaterialTypeCategory.DimensionLumber:
          return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.DimensionLumber) != MaterialTypeInclusionFlag.None;
        case MaterialTypeCategory.EngineeredWoodProduct:
          return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.EWP) != MaterialTypeInclusionFlag.None;
        case MaterialTypeCategory.UniversalDesignMember:
          return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.UDM) != MaterialTypeInclusionFlag.None;
        case MaterialTypeCategory.Steel:
          return (inclusionData[materialEntityType] & MaterialTypeInclusionFlag.Steel) != MaterialTypeInclusionFlag.None;
        default:
          return false;
      }
    }
  }
}
