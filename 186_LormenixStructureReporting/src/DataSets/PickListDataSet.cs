/*
 * Describes the "PickList" report data set to the reporting layer through IDataSetCreator: the
 * columns each row carries, the interfaces each row object must implement, the parameters a report
 * run accepts, and the string-resource IDs used for its name, description and category. The class
 * has no fields, so nothing is shared between calls. Every property and GetDataSetItems builds a
 * fresh list and fresh field objects each time, so a caller that edits a returned list does not
 * affect later callers. Nothing here depends on the order in which members are called.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
  /// <summary>
  /// Defines the Pick List DataSet.
  /// </summary>
  public class PickListDataSet : IDataSetCreator
  {
    /// <summary>
    /// The DataSet fields.
    /// </summary>
    /// <returns>The DataSet fields.</returns>
    public List<DataSetField> GetDataSetItems()
    {
      // Builds the column schema. Each DataSetField takes, in order, the column key string, a
      // ReportStrings.ID for its caption, a ReportStrings.ID for its description, the CLR type of
      // the column and a default value. The default literal is always written in the declared
      // type, such as string.Empty for string, 0f for float, false for bool, Guid.Empty for Guid
      // and -1 for int, so the boxed default and the declared type agree. Int columns default to
      // -1 rather than 0, so a sort order, quantity or sheet count that was never set stays
      // distinct from a real zero. The key string and the caption ID are independent:
      // "SheathingBoardFootage" uses the ActualBoardFootage caption, while the
      // "ActualBoardFootage" column uses AXBF. Renaming one therefore leaves the other unchanged.
      return new List<DataSetField>
      {
        new DataSetField("MaterialSorting",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Sorting,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Sorting_Description,
          typeof(string), string.Empty),

        new DataSetField("MaterialName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Name,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Name_Description,
          typeof(string), string.Empty),

        new DataSetField("MaterialExactLength",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Length_Actual,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Length_Actual_Description,
          typeof(float), 0f),

        new DataSetField("MaterialDepth",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Depth,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Depth_Description,
          typeof(float), 0f),

        new DataSetField("IsSheetMaterial",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsSheetMaterial,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsSheetMaterial_Description, 
          typeof(bool), false),

        new DataSetField("RowID",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ID,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ID_Description,
          typeof(Guid), Guid.Empty),
        
        new DataSetField("GroupingName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.GroupingName,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.GroupingName_Description,
          typeof(string), string.Empty),

        new DataSetField("MethodUsedToGroup",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MethodUsedToGroup,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MethodUsedToGroup_Description,
          typeof(string), string.Empty),

        new DataSetField("GroupingSorting",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.GroupingSorting,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.GroupingSorting_Description,
          typeof(int), -1),

        new DataSetField("MethodUsedToGroupSorting",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MethodUsedToGroupSorting,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MethodUsedToGroupSorting_Description,
          typeof(int), -1),

        new DataSetField("MaterialQuantity",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ActualQty,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ActualQty_Description,
          typeof(float), 0f),

        new DataSetField("RoundedMaterialQuantity",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Qty,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Qty_Description,
          typeof(int), -1),

        new DataSetField("ConfiguredMethodUsed",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ConfiguredMethodUsed,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ConfiguredMethodUsed_Description,
          typeof(bool), false),

        new DataSetField("JobName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.JobName,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.JobName_Description,
          typeof(string), string.Empty),

        new DataSetField("LevelName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.LevelName,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.LevelName_Description,
          typeof(string), string.Empty),

        new DataSetField("MaterialPieceLength",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Length,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Length_Description,
          typeof(float), 0f),

        new DataSetField("SheathingBoardFootage",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ActualBoardFootage,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ActualBoardFootage_Description,
          typeof(float), 0f),

        new DataSetField("SheathingSqFootage",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.SheathingSqFootage,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.SheathingSqFootage_Description,
          typeof(float), 0f),

        new DataSetField("NumberOfFullSheetsNeeded",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.QtyRoundedUp,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.QtyRoundedUp_Description,
          typeof(int), -1),

        new DataSetField("BundleName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.BundleName,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.BundleName_Description,
          typeof(string), string.Empty),

        new DataSetField("BundleID",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.BundleID,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.BundleID_Description,
          typeof(string), string.Empty),

        new DataSetField("PricePerCostMethod",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PricePerCostMethod,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PricePerCostMethod_Description,
          typeof(float), 0f),

        new DataSetField("PriceEach",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Price,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Price_Description,
          typeof(float), 0f),

        new DataSetField("PricingMethod",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PricingMethod,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PricingMethod_Description,
          typeof(string), string.Empty),

        new DataSetField("WasteFactor",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.WasteFactor,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.WasteFactor_Description,
          typeof(float), 0f),

        new DataSetField("WasteFactorType",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.WasteFactorType,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.WasteFactorType_Description,
          typeof(string), string.Empty),

        new DataSetField("DistributedSheathingCost",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.DistributedSheathingCost,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.DistributedSheathingCost_Description,
          typeof(float), 0f),

        new DataSetField("IsRoofSheathingRow",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsRoofSheathingRow,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsRoofSheathingRow_Description, 
          typeof(bool), false),

        new DataSetField("IsFloorSheathingRow",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsFloorSheathingRow,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsFloorSheathingRow_Description, 
          typeof(bool), false),
        
        new DataSetField( "MaterialType",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PanelType,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PanelType_Description,
          typeof(string), string.Empty),

        new DataSetField("MaterialInfo_MaterialID",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_ID,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_ID_Description,
          typeof(Guid), Guid.Empty),

        new DataSetField("MaterialInfo_StockLength",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_StockLength, 
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_StockLength_Description, 
          typeof(float), 0f),

        new DataSetField("MaterialInfo_PanelType", 
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_PanelType, 
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_PanelType_Description, 
          typeof(string), string.Empty),

        new DataSetField("MaterialInfo_ActualBoardLength",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_ActualBoardLength,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_ActualBoardLength_Description,
          typeof(float), 0f),

        new DataSetField("MaterialInfo_IsPrecut",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_IsCutToStock,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Material_IsCutToStock_Description,
          typeof(bool), false),

        new DataSetField("PartCode",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PartCode,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PartCode_Description,
          typeof(string), string.Empty),
        
        new DataSetField("ActualBoardFootage",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.AXBF,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.AXBF_Description,
          typeof(float), 0f
        ),

        new DataSetField("StockBoardFootage",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.SXBF,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.SXBF_Description,
          typeof(float), 0f
        ),

        new DataSetField("ManufacturerID",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ManufacturerID,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ManufacturerID_Description,
          typeof(string), string.Empty),

        new DataSetField("ApplicationCategory",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ApplicationCategory,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ApplicationCategory_Description,
          typeof(string), string.Empty),

        new DataSetField("MaterialCategory",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MaterialCategory,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MaterialCategory_Description,
          typeof(string), string.Empty),

        new DataSetField("IsCustomSectionSheathingRow",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsCustomSectionSheathingRow,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IsCustomSectionSheathingRow_Description,
          typeof(bool), false),
          
          new DataSetField("OriginalMaterialName",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.OriginalMaterialName,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.OriginalMaterialName_Description,
          typeof(string), string.Empty),
          
          new DataSetField("LooseMaterial",
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.LooseMaterial,
          LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.LooseMaterial_Description,
          typeof(bool), false),
        };
    }

    /// <summary>
    /// Gets the DataSet name that identifies this DataSet.
    /// </summary>
    public string DataSetName
    {
      // The getter returns a fixed literal rather than a resource ID. This value is the key that
      // identifies the data set, while DisplayName supplies the text shown to users.
      get
      {
        // Changing this literal changes the data set's identity. Anything that looks the data set
        // up by the string "PickList" would then no longer find it, even though DisplayName and
        // all columns stay the same.
        return "PickList";
      }
    }

    /// <summary>
    /// Gets the DataSet interfaces required for each DataSet object.
    /// </summary>
    /// <returns>The table interface.</returns>
    public List<Type> TableInterfaces
    {
      // Returns an empty list, so callers get a list with no table-level interface requirements
      // rather than null, and can iterate it without a null check.
      get
      {
        // A new empty list is created on each call, so adding a type to the returned list affects
        // only that caller's copy.
        return new List<Type>();
      }
    }

    /// <summary>
    /// Gets the DataSet interfaces required for each DataRow object.
    /// </summary>
    /// <returns>The row interface.</returns>
    public List<Type> RowInterfaces
    {
      // Row-level requirements, unlike the table-level list above, are not empty: every row object
      // in this data set is expected to implement both interfaces listed below.
      get
      {
        // Lists exactly two interfaces, IReportOnMaterialInfoRow and IReportOnBoardFootage. A new
        // list is built per call, so appending to it does not change what later callers see.
        return new List<Type> { typeof(IReportOnMaterialInfoRow), typeof(IReportOnBoardFootage) };
      }
    }

    /// <summary>
    /// Gets The query parameters.
    /// </summary>
    /// <returns>The query parameter fields.</returns>
    public List<QueryParameterField> QueryParameters
    {
      // Declares the inputs a pick list run accepts. Unlike DataSetField, each QueryParameterField
      // is built from only a key string and two ReportStrings.ID values, with no type or default
      // value given here.
      get
      {
        // Seven parameters are returned, in this order: MaterialGroup, the four Include…Sheathing
        // switches (wall, floor, roof, custom section), ConsolidateBy and OutputCostingAs. The key
        // strings are the names by which the parameters are identified. Changing one changes which
        // parameter a caller must supply under that name, independently of the captions.
        return new List<QueryParameterField>
        {
          new QueryParameterField("MaterialGroup",
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MaterialGroup,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MaterialGroup),
          new QueryParameterField("IncludeWallSheathing",  
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeWallSheathing,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeWallSheathing_Description),

          new QueryParameterField("IncludeFloorSheathing",  
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeFloorSheathing,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeFloorSheathing_Description),

          new QueryParameterField("IncludeRoofSheathing",  
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeRoofSheathing,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeRoofSheathing_Description),
          new QueryParameterField("IncludeCustomSectionSheathing",
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeCustomSectionSheathing, 
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.IncludeCustomSectionSheathing_Description),

          new QueryParameterField("ConsolidateBy",
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ConsolidateBy,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.ConsolidateBy_Description),  
            new QueryParameterField("OutputCostingAs",  
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.OutputCostingAs,
            LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.OutputCostingAs_Description)
        };
      }
    }

    /// <summary>
    /// The report display name.
    /// </summary>
    /// <returns>The ReportStrings.ID of the report.</returns>
    public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID DisplayName
    {
      // Returns a resource ID rather than text, so the name shown to users is looked up through
      // ReportStrings. It can differ from the fixed DataSetName key without affecting lookups by
      // that key.
      get
      {
        // PickList_Name is paired with PickList_Description in the Description property below.
        // Both IDs belong to this data set alone, whereas the Category value is a shared grouping
        // ID.
        return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PickList_Name;
      }
    }

    /// <summary>
    /// The report description.
    /// </summary>
    /// <returns>The ReportStrings.ID of the report.</returns>
    public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID Description
    {
      // Like DisplayName, this returns an ID rather than a literal string. The text a user reads
      // comes from the same ReportStrings resource used for every column caption in
      // GetDataSetItems.
      get
      {
        // Only the ID changes between DisplayName and Description. Swapping the two IDs would show
        // the description where the name is expected and the name where the description is
        // expected.
        return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.PickList_Description;
      }
    }

    /// <summary>
    /// The report type category related to this report.
    /// </summary>
    /// <returns>The ReportStrings.ID of the report.</returns>
    public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID Category
    {
      // Returns the category under which this data set is grouped with other reports. The value is
      // a ReportStrings.ID, so the category's label is resolved the same way as DisplayName.
      get
      {
        // The category returned is Pricing, not a pick-list-specific ID. This matches the pricing
        // columns in the schema, such as PriceEach, PricePerCostMethod, PricingMethod and
        // DistributedSheathingCost.
        return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.Pricing;
      }
    }

    /// <summary>
    /// Gets if the DataSet has valid licensing.
    /// </summary>
    public bool ValidLicensing
    {
      // The getter performs no license lookup and has no inputs, so its result cannot change at
      // run time.
      get
      {
        // Returns the constant true, so this data set reports valid licensing in every case.
        return true;
      }
    }

    /// <summary>
    /// Gets if the DataSet should be displayed.
    /// </summary>
    public bool IsVisible
    {
      // Like ValidLicensing, this has no inputs or state, so it returns the same result on every
      // call.
      get
      {
        // Returns the constant true, so the data set always reports itself as one to display.
        return true;
      }
    }
  }
}
