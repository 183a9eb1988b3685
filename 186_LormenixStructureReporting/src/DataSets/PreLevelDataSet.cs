/*
 * Describes the PreLevel report data set as three fields, Name, ThisRow and Value, together with
 * fixed metadata properties. Like the other creators it keeps no state and builds a new list on
 * every call.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
  public class PreLevelDataSet : IDataSetCreator
  {
    public List<DataSetField> GetDataSetItems()
    {
      // ThisRow alone is typed IDataRow, defaults to this creator instance rather than a value,
      // and passes an extra sixth argument, false.
      return new List<DataSetField>()
      {
        new DataSetField("Name", ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_NAME_NAME, ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_DESCRIPTION_NAME, typeof (string), string.Empty),
        new DataSetField("ThisRow", ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_NAME_THISROW, ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_DESCRIPTION_THISROW, typeof (IDataRow), (object) this, false),
        new DataSetField("Value", ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_NAME_VALUE, ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_DESCRIPTION_VALUE, typeof (string), string.Empty)
      };
    }

    public string DataSetName => "PreLevel";

    public List<Type> TableInterfaces => new List<Type>();

    public List<Type> RowInterfaces => new List<Type>();

    public List<QueryParameterField> QueryParameters => new List<QueryParameterField>();

    public ReportStrings.ID DisplayName => ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_TYPE_DISPLAY_NAME;

    public ReportStrings.ID Description => ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_TYPE_DESCRIPTION;

    public ReportStrings.ID Category => ReportStrings.ID.SID_REPORTING_DATASET_PRELEVEL_TYPE_CATAGORY;

    /// <summary>
    /// A constant false, unlike PlanViewMaterialList, which returns true.
    /// </summary>
    public bool ValidLicensing => false;

    public bool IsVisible => true;
  }
}
