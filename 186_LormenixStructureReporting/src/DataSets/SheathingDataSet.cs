/*
 * Describes the "Sheathing" report data set: its columns, three query parameters and the
 * ReportStrings IDs for its name, description and category. Members only return constants or newly
 * built lists, so there is no shared state and no required call order. Unlike RakedWall, its
 * availability is gated: ValidLicensing asks SecurityChecker whether the Modify license category
 * is selected. The System and collection imports supply Type and List, which the schema and
 * interface members rely on.
 */
using System;
using System.Collections.Generic;
using Daldaren.Security;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using ReportStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class SheathingDataSet : IDataSetCreator
  {
    /// <summary>
    /// Each DataSetField pairs a field name with caption and description string IDs, a CLR type and
    /// a default. The int columns Layer and CostMethod default to -1, float columns to 0.0f, bool
    /// columns to false and string columns to string.Empty. LengthRoundingSettings is typed object
    /// with a string.Empty default, so any value, including a string, fits that column.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // Size columns come in two sets. Height, Width and Area describe the piece itself, while
      // WidthOfFullSheet, HeightOfFullSheet and AreaOfFullSheet describe the full sheet.
      // LeftHeight, RightHeight, BottomWidth and TopWidth give each edge its own value alongside
      // the single Height and Width. The list is built fresh per call.
      return new List<DataSetField>
      {
        new DataSetField( "MaterialName", ReportStrings.ID.Sheathing_MaterialName, ReportStrings.ID.Sheathing_MaterialName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MFBaseUnit", ReportStrings.ID.Sheathing_MFBaseUnit, ReportStrings.ID.Sheathing_MFBaseUnit_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MFRefUnit", ReportStrings.ID.Sheathing_MFRefUnit, ReportStrings.ID.Sheathing_MFRefUnit_Description, typeof ( string ), string.Empty ),
        new DataSetField( "WallName", ReportStrings.ID.Sheathing_WallName, ReportStrings.ID.Sheathing_WallName_Description, typeof ( string ), string.Empty ),

        new DataSetField( "JobName", ReportStrings.ID.Sheathing_JobName, ReportStrings.ID.Sheathing_JobName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "LevelName", ReportStrings.ID.Sheathing_LevelName, ReportStrings.ID.Sheathing_LevelName_Description, typeof ( string ), string.Empty ),
        
        new DataSetField( "BundleName", ReportStrings.ID.Sheathing_BundleName, ReportStrings.ID.Sheathing_BundleName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "BundleMemberNumber", ReportStrings.ID.Sheathing_BundleMemberNumber, ReportStrings.ID.Sheathing_BundleMemberNumber_Description, typeof ( string ), string.Empty ),
        new DataSetField( "Layer", ReportStrings.ID.Sheathing_Layer, ReportStrings.ID.Sheathing_Layer_Description, typeof ( int ), -1 ),
        new DataSetField( "Height", ReportStrings.ID.Sheathing_Height, ReportStrings.ID.Sheathing_Height_Description, typeof ( float ), 0.0f ),
        new DataSetField( "Width", ReportStrings.ID.Sheathing_Width, ReportStrings.ID.Sheathing_Width_Description, typeof ( float ), 0.0f ),
        new DataSetField( "Thickness", ReportStrings.ID.Sheathing_Thickness, ReportStrings.ID.Sheathing_Thickness_Description, typeof ( float ), 0.0f ),
        new DataSetField( "PerCost", ReportStrings.ID.Sheathing_PerCost, ReportStrings.ID.Sheathing_PerCost_Description, typeof ( float ), 0.0f ),
        new DataSetField( "Area", ReportStrings.ID.Sheathing_Area, ReportStrings.ID.Sheathing_Area_Description, typeof ( float ), 0.0f ),
        new DataSetField( "AreaOfFullSheet", ReportStrings.ID.Sheathing_AreaOfFullSheet, ReportStrings.ID.Sheathing_AreaOfFullSheet_Description, typeof ( float ), 0.0f ),
        new DataSetField( "CostMethod", ReportStrings.ID.Sheathing_CostMethod, ReportStrings.ID.Sheathing_CostMethod_Description, typeof ( int ), -1 ),
        new DataSetField( "LengthRoundingSettings", ReportStrings.ID.Sheathing_LengthRoundingSettings, ReportStrings.ID.Sheathing_LengthRoundingSettings_Description, typeof ( object ), string.Empty ),
        new DataSetField( "PanelUniqueID", ReportStrings.ID.Sheathing_PanelUniqueID, ReportStrings.ID.Sheathing_PanelUniqueID_Description, typeof ( string ), string.Empty ),
        new DataSetField( "BundleUniqueID", ReportStrings.ID.Sheathing_BundleUniqueID, ReportStrings.ID.Sheathing_BundleUniqueID_Description, typeof ( string ), string.Empty ),
        new DataSetField( "WidthOfFullSheet", ReportStrings.ID.Sheathing_WidthOfFullSheet, ReportStrings.ID.Sheathing_WidthOfFullSheet_Description, typeof ( float ), 0.0f ),
        new DataSetField( "HeightOfFullSheet", ReportStrings.ID.Sheathing_HeightOfFullSheet, ReportStrings.ID.Sheathing_HeightOfFullSheet_Description, typeof ( float ), 0.0f ),
        new DataSetField( "PartLabel", ReportStrings.ID.Sheathing_PartLabel, ReportStrings.ID.Sheathing_PartLabel_Description, typeof ( string ), string.Empty ),

        new DataSetField( "IsRipped", ReportStrings.ID.Sheathing_IsRipped, ReportStrings.ID.Sheathing_IsRipped_Description, typeof ( bool ), false ),
        new DataSetField( "IsCrossCut", ReportStrings.ID.Sheathing_IsCrossCut, ReportStrings.ID.Sheathing_IsCrossCut_Description, typeof ( bool ), false ),
        new DataSetField( "IsSquare", ReportStrings.ID.Sheathing_IsSquare, ReportStrings.ID.Sheathing_IsSquare_Description, typeof ( bool ), false ),
        new DataSetField( "LeftHeight", ReportStrings.ID.Sheathing_LeftHeight, ReportStrings.ID.Sheathing_LeftHeight_Description, typeof ( float ), 0.0f ),
        new DataSetField( "RightHeight", ReportStrings.ID.Sheathing_RightHeight, ReportStrings.ID.Sheathing_RightHeight_Description, typeof ( float ), 0.0f ),
        new DataSetField( "BottomWidth", ReportStrings.ID.Sheathing_BottomWidth, ReportStrings.ID.Sheathing_BottomWidth_Description, typeof ( float ), 0.0f ),
        new DataSetField( "TopWidth", ReportStrings.ID.Sheathing_TopWidth, ReportStrings.ID.Sheathing_TopWidth_Description, typeof ( float ), 0.0f ),
        new DataSetField( "IsVertical", ReportStrings.ID.Sheathing_IsVertical, ReportStrings.ID.Sheathing_IsVertical_Description, typeof ( bool ), false ),
      };
    }

    /// <summary>
    /// Plain string key for the data set, separate from the DisplayName string ID.
    /// </summary>
    public string          DataSetName     => "Sheathing";
    /// <summary>
    /// No table or row interfaces are declared. Both lists are empty and newly created on each
    /// read.
    /// </summary>
    public List<Type>      TableInterfaces => new List<Type>();
    public List<Type>      RowInterfaces   => new List<Type>();

    /// <summary>
    /// GroupBySelected, IncludeWallTypes and OutputCostingAs are the query parameters. Each is a
    /// name with caption and description string IDs, and a new list is returned on every read.
    /// </summary>
    public List<QueryParameterField> QueryParameters =>
      new List<QueryParameterField>
      {
        new QueryParameterField( "GroupBySelected", ReportStrings.ID.Sheathing_GroupBySelected_Parameter, ReportStrings.ID.Sheathing_GroupBySelected_Parameter_Description ),
        new QueryParameterField( "IncludeWallTypes", ReportStrings.ID.Sheathing_IncludeWallTypes_Parameter, ReportStrings.ID.Sheathing_IncludeWallTypes_Parameter_Description ),
        new QueryParameterField( "OutputCostingAs", ReportStrings.ID.Sheathing_OutputCostingAs_Parameter, ReportStrings.ID.Sheathing_OutputCostingAs_Parameter_Description ),
      };

    /// <summary>
    /// All three string IDs come from the Sheathing_ group of ReportStrings.ID.
    /// </summary>
    public ReportStrings.ID DisplayName    => ReportStrings.ID.Sheathing_DataSetName;
    public ReportStrings.ID Description    => ReportStrings.ID.Sheathing_DataSetDescription;
    public ReportStrings.ID Category       => ReportStrings.ID.Sheathing_DataSetCategory;
    /// <summary>
    /// Being an expression-bodied property, ValidLicensing calls SecurityChecker.IsOptionSelected
    /// with LicenseCategory.Modify on every read; the result is not cached. IsVisible stays true
    /// regardless, so licensing and visibility are separate flags.
    /// </summary>
    public bool             ValidLicensing => SecurityChecker.IsOptionSelected( LicenseCategory.Modify );
    public bool             IsVisible      => true;
  }
}
