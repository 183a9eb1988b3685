/*
 * Defines the "NotchMaster" report data set: a fixed schema of ten typed fields, each with a
 * localized name and description key and a default value, plus display metadata. GetDataSetItems
 * builds a new field list on every call, and the list properties also return new empty lists, so
 * no state is shared between callers.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class NotchDataSet : IDataSetCreator
  {
  #region Implementation of IDataSetCreator
  /// <summary>
  /// Each default matches its declared type: Guid fields use Guid.Empty, measurements use 0.0f,
  /// Side uses string.Empty and UniqueNotchNumber uses 0.
  /// </summary>
  public List<DataSetField> GetDataSetItems()
  {
    return new List<DataSetField> {
      new DataSetField("BottomOfNotch", ReportStrings.ID.NotchMaster_BottomOfNotch, ReportStrings.ID.NotchMaster_BottomOfNotch_Description, typeof(float), 0.0f),
      new DataSetField("ComponentID", ReportStrings.ID.NotchMaster_ComponentID, ReportStrings.ID.NotchMaster_ComponentID_Description, typeof(Guid), Guid.Empty),
      new DataSetField("MFRefUnitID", ReportStrings.ID.NotchMaster_MFRefUnitID, ReportStrings.ID.NotchMaster_MFRefUnitID_Description, typeof(Guid), Guid.Empty),
      new DataSetField("Angle", ReportStrings.ID.NotchMaster_Angle, ReportStrings.ID.NotchMaster_Angle_Description, typeof(float), 0.0f),
      new DataSetField("Depth", ReportStrings.ID.NotchMaster_Depth, ReportStrings.ID.NotchMaster_Depth_Description, typeof(float), 0.0f),
      new DataSetField("NotchedMemberID", ReportStrings.ID.NotchMaster_NotchedMemberID, ReportStrings.ID.NotchMaster_NotchedMemberID_Description, typeof(Guid), Guid.Empty),
      new DataSetField("Side", ReportStrings.ID.NotchMaster_Side, ReportStrings.ID.NotchMaster_Side_Description, typeof(string), string.Empty),
      new DataSetField("Width", ReportStrings.ID.NotchMaster_Width, ReportStrings.ID.NotchMaster_Width_Description, typeof(float), 0.0f),
      new DataSetField("UniqueNotchNumber", ReportStrings.ID.NotchMaster_UniqueNotchNumber, ReportStrings.ID.NotchMaster_UniqueNotchNumber_Description, typeof(int), 0),
      new DataSetField("WallID", ReportStrings.ID.NotchMaster_WallID, ReportStrings.ID.NotchMaster_WallID_Description, typeof(Guid), Guid.Empty)
    };
  }

  public string DataSetName
  {
    get { return "NotchMaster"; }
  }

  /// <summary>
  /// No table or row interfaces are declared, so this getter and RowInterfaces each return a new
  /// empty list.
  /// </summary>
  public List<Type> TableInterfaces
  {
    get { return new List<Type> { }; }
  }

  public List<Type> RowInterfaces
  {
    get { return new List<Type> { }; }
  }

  /// <summary>
  /// The list is empty, so this data set declares no query parameters.
  /// </summary>
  public List<QueryParameterField> QueryParameters
  {
    get { return new List<QueryParameterField> { }; }
  }

  public ReportStrings.ID DisplayName
  {
    get { return ReportStrings.ID.NotchMaster_DisplayName; }
  }

  public ReportStrings.ID Description
  {
    get { return ReportStrings.ID.NotchMaster_Description; }
  }

  public ReportStrings.ID Category
  {
    get { return ReportStrings.ID.NotchMaster_Category; }
  }

  /// <summary>
  /// Both flags are constant true, with no licensing or visibility condition checked.
  /// </summary>
  public bool ValidLicensing
  {
    get { return true; }
  }
  public bool IsVisible
  {
    get { return true; }
  }
  #endregion
  }
}
