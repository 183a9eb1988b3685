/*
 * Defines a report data set named "SettingInfo" with four float fields for top and bottom chord
 * live and dead roof loads, each defaulting to 0.0f. It declares no table or row interfaces and no
 * query parameters, is always visible, and is licensed only when SecurityChecker.IsStructure is
 * true.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class SettingInfoDataSet : IDataSetCreator
  {
    public List<DataSetField> GetDataSetItems()
    {
      // Builds a fresh list on every call, so a caller that changes it does not affect later
      // calls.
      return new List<DataSetField>()
      {
        new DataSetField("RoofLoadingTopChordLiveLoad", ReportStrings.ID.TOPLIVELOAD, ReportStrings.ID.TOPLIVELOADITEMS, typeof (float), 0.0f),
        new DataSetField("RoofLoadingTopChordDeadLoad", ReportStrings.ID.TOPDEADLOAD, ReportStrings.ID.TOPDEADLOADITEMS, typeof (float), 0.0f),
        new DataSetField("RoofLoadingBottomChordLiveLoad", ReportStrings.ID.LIVELOAD, ReportStrings.ID.LIVELOADITEMS, typeof (float), 0.0f),
        new DataSetField("RoofLoadingBottomChordDeadLoad", ReportStrings.ID.DEADLOAD, ReportStrings.ID.DEADLOADITEMS, typeof (float), 0.0f)
      };
    }

    public string DataSetName => "SettingInfo";

    /// <summary>
    /// Each of these expression-bodied properties returns a new empty list on every read.
    /// </summary>
    public List<Type> TableInterfaces => new List<Type>();

    public List<Type> RowInterfaces => new List<Type>();

    public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

    public ReportStrings.ID DisplayName => ReportStrings.ID.SETTINGSDATASET_NAME;

    public ReportStrings.ID Description => ReportStrings.ID.SETTINGSDATASET_DESC;

    public ReportStrings.ID Category => ReportStrings.ID.SETTINGSDATASET_CAT;

    /// <summary>
    /// Re-evaluated on each read, so licensing follows the current SecurityChecker.IsStructure
    /// value.
    /// </summary>
    public bool ValidLicensing => SecurityChecker.IsStructure;

    public bool IsVisible => true;
  }
}
