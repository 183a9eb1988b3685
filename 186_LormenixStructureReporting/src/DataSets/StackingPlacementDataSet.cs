/*
 * Describes the "StackingPlacement" report data set: its columns for walls, bundles, bundle rows
 * and wall offsets, with no query parameters. It uses the same Modify-license gate as Sheathing.
 * Like the other data sets it keeps no state, and each member returns a constant or a new list.
 * System.Windows is imported for the Point type used by the WallPlanPoints column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Daldaren.Security;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using ReportStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class StackingPlacementDataSet : IDataSetCreator
  {
    /// <summary>
    /// Each DataSetField pairs a name with caption and description string IDs, a CLR type and a
    /// default. Floats default to 0.0f, BundleRow to -1, bools to false and strings to
    /// string.Empty. CountInBundle and BundleCount are declared as string columns, not int.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // ThisRow is the only field built with a sixth argument (false), and it passes this data set
      // instance as its default under the IDataRow type. Bundle is typed object with a
      // string.Empty default. WallPlanPoints defaults to Array.Empty<Point>(), a zero-length array
      // rather than null, so reading its Length on the default needs no null check.
      return new List<DataSetField>
      {
        new DataSetField( "JobName", ReportStrings.ID.StackingPlacement_JobName, ReportStrings.ID.StackingPlacement_JobName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "WallName", ReportStrings.ID.StackingPlacement_WallName, ReportStrings.ID.StackingPlacement_WallName_Description, typeof ( string ), string.Empty ),

        new DataSetField( "BundleName", ReportStrings.ID.StackingPlacement_BundleName, ReportStrings.ID.StackingPlacement_BundleName_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MFBaseUnit", ReportStrings.ID.StackingPlacement_MFBaseUnit, ReportStrings.ID.StackingPlacement_MFBaseUnit_Description, typeof ( string ), string.Empty ),
        new DataSetField( "MFRefUnit", ReportStrings.ID.StackingPlacement_MFRefUnit, ReportStrings.ID.StackingPlacement_MFRefUnit_Description, typeof ( string ), string.Empty ),
        new DataSetField( "CountInBundle", ReportStrings.ID.StackingPlacement_CountInBundle, ReportStrings.ID.StackingPlacement_CountInBundle_Description, typeof ( string ), string.Empty ),
        new DataSetField( "WallOffsetFromLast", ReportStrings.ID.StackingPlacement_WallOffsetFromLast, ReportStrings.ID.StackingPlacement_WallOffsetFromLast_Description, typeof ( float ), 0.0f ),
        new DataSetField( "BundleRow", ReportStrings.ID.StackingPlacement_BundleRow, ReportStrings.ID.StackingPlacement_BundleRow_Description, typeof ( int ), -1 ),
        new DataSetField( "WallContainedLevel", ReportStrings.ID.StackingPlacement_WallContainedLevel, ReportStrings.ID.StackingPlacement_WallContainedLevel_Description, typeof ( string ), string.Empty ),
        new DataSetField( "BundleCount", ReportStrings.ID.StackingPlacement_BundleCount, ReportStrings.ID.StackingPlacement_BundleCount_Description, typeof ( string ), string.Empty ),
        new DataSetField( "WallOffset", ReportStrings.ID.StackingPlacement_WallOffset, ReportStrings.ID.StackingPlacement_WallOffset_Description, typeof ( float ), 0.0f ),
        new DataSetField( "WallGapType", ReportStrings.ID.StackingPlacement_WallGapType, ReportStrings.ID.StackingPlacement_WallGapType_Description, typeof ( string ), string.Empty ),
        new DataSetField( "DriverInstructions", ReportStrings.ID.StackingPlacement_DriverInstructions, ReportStrings.ID.StackingPlacement_DriverInstructions_Description, typeof ( string ), string.Empty ),
        new DataSetField( "ThisRow", ReportStrings.ID.StackingPlacement_ThisRow, ReportStrings.ID.StackingPlacement_ThisRow_Description, typeof ( IDataRow ), this, false ),
        new DataSetField( "Bundle", ReportStrings.ID.StackingPlacement_Bundle, ReportStrings.ID.StackingPlacement_Bundle_Description, typeof ( object ), string.Empty ),
        new DataSetField( "WallPlanPoints", ReportStrings.ID.StackingPlacement_WallPlanPoints, ReportStrings.ID.StackingPlacement_WallPlanPoints_Description, typeof ( Point[] ), System.Array.Empty<Point>() ),
        new DataSetField( "IsWallStacked", ReportStrings.ID.StackingPlacement_IsWallStacked, ReportStrings.ID.StackingPlacement_IsWallStacked_Description, typeof ( bool ), false ),
        new DataSetField( "IsEmptyRow", ReportStrings.ID.StackingPlacement_IsEmptyRow, ReportStrings.ID.StackingPlacement_IsEmptyRow_Description, typeof ( bool ), false ),
        new DataSetField( "EmptyRowThickness", ReportStrings.ID.StackingPlacement_EmptyRowThickness, ReportStrings.ID.StackingPlacement_EmptyRowThickness_Description, typeof ( float ), 0.0f ),

        new DataSetField( "BundleUniqueID", ReportStrings.ID.StackingPlacement_BundleUniqueID, ReportStrings.ID.StackingPlacement_BundleUniqueID_Description, typeof ( string ), string.Empty )
      };
    }

    /// <summary>
    /// Plain string key, separate from the DisplayName string ID.
    /// </summary>
    public string          DataSetName     => "StackingPlacement";
    /// <summary>
    /// No table or row interfaces; both lists are empty and recreated per read.
    /// </summary>
    public List<Type>      TableInterfaces => new List<Type>();
    public List<Type>      RowInterfaces   => new List<Type>();

    /// <summary>
    /// This data set takes no query parameters, and each read returns a new empty list rather than
    /// null.
    /// </summary>
    public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

    /// <summary>
    /// All three string IDs come from the StackingPlacement_ group of ReportStrings.ID.
    /// </summary>
    public ReportStrings.ID DisplayName    => ReportStrings.ID.StackingPlacement_DataSetName;
    public ReportStrings.ID Description    => ReportStrings.ID.StackingPlacement_DataSetDescription;
    public ReportStrings.ID Category       => ReportStrings.ID.StackingPlacement_DataSetCategory;
    /// <summary>
    /// Same gate as Sheathing: SecurityChecker.IsOptionSelected(LicenseCategory.Modify) is
    /// evaluated on each read, while IsVisible is always true.
    /// </summary>
    public bool             ValidLicensing => SecurityChecker.IsOptionSelected( LicenseCategory.Modify );
    public bool             IsVisible      => true;
  }
}
