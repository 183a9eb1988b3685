/*
 * Describes the "RakedWall" report data set to the reporting layer: its column list, two query
 * parameters and the ReportStrings IDs for its display name, description and category. Nothing
 * here reads job data. Every member returns a constant or a newly built list, so the class holds
 * no state and its members can be called in any order. Column names such as JobName, MFBaseUnit,
 * MFRefUnit, BundleName and LevelName are spelled the same way in the Sheathing and
 * StackingPlacement data sets.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using ReportStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class RakedWallDataSet : IDataSetCreator
  {
    /// <summary>
    /// Builds the column schema. Each DataSetField takes a field name, a caption string ID, a
    /// description string ID, the column's CLR type and a default of that type. So int
    /// MemberQuantity defaults to -1, float MemberLength to 0.0f, and every string column to
    /// string.Empty.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // A new list is built on each call, so a caller that adds or removes entries does not change
      // what the next caller gets. Blank lines group the columns into job, panel, unit, member,
      // bundle and overall sets.
      return new List<DataSetField>
      {
        new DataSetField( "JobName", ReportStrings.ID.RakedWall_JobName, ReportStrings.ID.RakedWall_JobName_Description, typeof ( string ), string.Empty ),

        new DataSetField( "PanelName", ReportStrings.ID.RakedWall_PanelName, ReportStrings.ID.RakedWall_PanelName_Description, typeof ( string ), string.Empty ),

        new DataSetField( "MFBaseUnit", ReportStrings.ID.RakedWall_MFBaseUnit, ReportStrings.ID.RakedWall_MFBaseUnit_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MFRefUnit", ReportStrings.ID.RakedWall_MFRefUnit, ReportStrings.ID.RakedWall_MFRefUnit_Description, typeof ( string ), string.Empty ),

        new DataSetField( "MemberLabel", ReportStrings.ID.RakedWall_MemberLabel, ReportStrings.ID.RakedWall_MemberLabel_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberName", ReportStrings.ID.RakedWall_MemberName, ReportStrings.ID.RakedWall_MemberName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberMaterial", ReportStrings.ID.RakedWall_MemberMaterial, ReportStrings.ID.RakedWall_MemberMaterial_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberQuantity", ReportStrings.ID.RakedWall_MemberQuantity, ReportStrings.ID.RakedWall_MemberQuantity_Description, typeof ( int ), -1 ),
        new DataSetField( "MemberLength", ReportStrings.ID.RakedWall_MemberLength, ReportStrings.ID.RakedWall_MemberLength_Description, typeof ( float ), 0.0f ),
        new DataSetField( "MemberLeftBevel", ReportStrings.ID.RakedWall_MemberLeftBevel, ReportStrings.ID.RakedWall_MemberLeftBevel_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberRightBevel", ReportStrings.ID.RakedWall_MemberRightBevel, ReportStrings.ID.RakedWall_MemberRightBevel_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberLeftMiter", ReportStrings.ID.RakedWall_MemberLeftMiter, ReportStrings.ID.RakedWall_MemberLeftMiter_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MemberRightMiter", ReportStrings.ID.RakedWall_MemberRightMiter, ReportStrings.ID.RakedWall_MemberRightMiter_Description, typeof ( string ), string.Empty ),
        new DataSetField( "LevelName", ReportStrings.ID.RakedWall_LevelName, ReportStrings.ID.RakedWall_LevelName_Description, typeof ( string ), string.Empty ),

        new DataSetField( "BundleName", ReportStrings.ID.RakedWall_BundleName, ReportStrings.ID.RakedWall_BundleName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "BundleMemberNumber", ReportStrings.ID.RakedWall_BundleMemberNumber, ReportStrings.ID.RakedWall_BundleMemberNumber_Description, typeof ( string ), string.Empty ),
        
        new DataSetField( "OverallBundleName", ReportStrings.ID.RakedWall_OverallBundleName, ReportStrings.ID.RakedWall_OverallBundleName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "BundleOverallLevelName", ReportStrings.ID.RakedWall_BundleOverallLevelName, ReportStrings.ID.RakedWall_BundleOverallLevelName_Description, typeof ( string ), string.Empty ),
        
        new DataSetField( "OverallLevelName", ReportStrings.ID.RakedWall_OverallLevelName, ReportStrings.ID.RakedWall_OverallLevelName_Description, typeof ( string ), string.Empty ),
      };
    }

    /// <summary>
    /// DataSetName is a plain string key, unlike DisplayName below, which is a ReportStrings ID.
    /// </summary>
    public string          DataSetName     => "RakedWall";
    /// <summary>
    /// Both interface lists are empty and rebuilt on every read, so this data set declares no table
    /// or row interfaces.
    /// </summary>
    public List<Type>      TableInterfaces => new List<Type>();
    public List<Type>      RowInterfaces   => new List<Type>();

    /// <summary>
    /// Offers WallTypes and SortOrder as query parameters. Each QueryParameterField carries a name
    /// plus caption and description string IDs, and the list is rebuilt on every read.
    /// </summary>
    public List<QueryParameterField> QueryParameters =>
      new List<QueryParameterField>
      {
        new QueryParameterField( "WallTypes", ReportStrings.ID.RakedWall_WallTypes_Parameter, ReportStrings.ID.RakedWall_WallTypes_Parameter_Description ),
        new QueryParameterField( "SortOrder", ReportStrings.ID.RakedWall_SortOrder_Parameter, ReportStrings.ID.RakedWall_SortOrder_Parameter_Description )
      };

    public ReportStrings.ID DisplayName    => ReportStrings.ID.RakedWall_DataSetName;
    public ReportStrings.ID Description    => ReportStrings.ID.RakedWall_DataSetDescription;
    public ReportStrings.ID Category => ReportStrings.ID.RakedWall_DataSetCategory;
    /// <summary>
    /// No license check is made here, unlike the Sheathing and StackingPlacement data sets.
    /// ValidLicensing and IsVisible both always return true.
    /// </summary>
    public bool             ValidLicensing => true;
    public bool             IsVisible      => true;
  }
}
