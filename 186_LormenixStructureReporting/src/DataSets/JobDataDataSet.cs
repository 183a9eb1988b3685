/*
 * Describes the job-level report data set through the IDataSetCreator members: a fixed name,
 * string identifiers for display name, description and category, two query parameters, two
 * always-true flags, and a flat list of field definitions. The table and row interface lists are
 * both empty, so the field list from GetDataSetItems is the only data shape this creator
 * describes. Each member builds its result from literals and ReportStrings.ID identifiers alone,
 * reads no instance state and keeps none. Members can therefore be called in any order and any
 * number of times. The two bracing capacity fields pass JobQuery.IncludeBracingCheck, whose name
 * matches the IncludeBracingCheck entry that QueryParameters returns.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using rs = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets
{
  /// <summary>
  /// Stateless creator: it has no fields or constructor logic, so one instance or many give
  /// identical results, and nothing here needs setup before a member is read.
  /// </summary>
  public class JobDataDataSet : IDataSetCreator
  {
    /// <summary>
    /// Builds the full field catalogue for the JobData set from scratch on every call, so each
    /// caller receives its own list. Adding, removing or reordering entries in a returned list
    /// cannot affect another caller or a later call. To add a field, append a new DataSetField to
    /// the initializer below; no other member here needs to change unless the field depends on a
    /// query parameter.
    /// </summary>
    public List<DataSetField> GetDataSetItems()
    {
      // Entries come back in the order written. Most calls pass five arguments: a field name
      // string, two ReportStrings.ID values, a Type, and a fifth value. String fields pass
      // string.Empty as that fifth value, BuildingCode_ImportanceLevel (short) and DealerNumber
      // (int) pass -1, the two bracing floats pass 0, and ReferenceMergeWarning (bool) passes
      // false. The sixteen JobLabel and sixteen JobValue entries are numbered 1 to 16, and each is
      // tied to the identifiers carrying the same number. Every entry from LocationName through
      // ActualFinish uses SquareBracketWithBlank as its third argument. Only BracingCapacityXAxis
      // and BracingCapacityYAxis add a sixth argument, true, and a seventh,
      // JobQuery.IncludeBracingCheck.
      return new List<DataSetField>
      {
        new DataSetField(
          "JobName",
          rs.ReportStrings.ID.JobNameLabel,
          rs.ReportStrings.ID.JobNameValue,
          typeof(string),
          string.Empty),
        new DataSetField("JobLabel1", rs.ReportStrings.ID.JobAddressLine1, rs.ReportStrings.ID.JobTracker1, typeof(string), string.Empty),
        new DataSetField("JobLabel2", rs.ReportStrings.ID.JobAddressLine2, rs.ReportStrings.ID.JobTracker2, typeof(string),string.Empty),
        new DataSetField("JobLabel3", rs.ReportStrings.ID.JobAddressLine3, rs.ReportStrings.ID.JobTracker3, typeof(string),string.Empty),
        new DataSetField("JobLabel4", rs.ReportStrings.ID.JobAddressLine4, rs.ReportStrings.ID.JobTracker4, typeof(string),string.Empty),
        new DataSetField("JobLabel5", rs.ReportStrings.ID.JobAddressLine5, rs.ReportStrings.ID.JobTracker5, typeof(string),string.Empty),
        new DataSetField("JobLabel6", rs.ReportStrings.ID.JobAddressLine6, rs.ReportStrings.ID.JobTracker6, typeof(string),string.Empty),
        new DataSetField("JobLabel7", rs.ReportStrings.ID.JobAddressLine7, rs.ReportStrings.ID.JobTracker7, typeof(string),string.Empty),
        new DataSetField("JobLabel8", rs.ReportStrings.ID.JobAddressLine8, rs.ReportStrings.ID.JobTracker8, typeof(string),string.Empty),
        new DataSetField("JobLabel9", rs.ReportStrings.ID.JobAddressLine9, rs.ReportStrings.ID.JobTracker9, typeof(string),string.Empty),
        new DataSetField("JobLabel10", rs.ReportStrings.ID.JobAddressLine10, rs.ReportStrings.ID.JobTracker10, typeof(string),string.Empty),
        new DataSetField("JobLabel11", rs.ReportStrings.ID.JobAddressLine11, rs.ReportStrings.ID.JobTracker11, typeof(string),string.Empty),
        new DataSetField("JobLabel12", rs.ReportStrings.ID.JobAddressLine12, rs.ReportStrings.ID.JobTracker12, typeof(string),string.Empty),
        new DataSetField("JobLabel13", rs.ReportStrings.ID.JobAddressLine13, rs.ReportStrings.ID.JobTracker13, typeof(string),string.Empty),
        new DataSetField("JobLabel14", rs.ReportStrings.ID.JobAddressLine14, rs.ReportStrings.ID.JobTracker14, typeof(string),string.Empty),
        new DataSetField("JobLabel15", rs.ReportStrings.ID.JobAddressLine15, rs.ReportStrings.ID.JobTracker15, typeof(string),string.Empty),
        new DataSetField("JobLabel16", rs.ReportStrings.ID.JobAddressLine16, rs.ReportStrings.ID.JobTracker16, typeof(string),string.Empty),
        new DataSetField("JobValue1", rs.ReportStrings.ID.JobTrackerValue1, rs.ReportStrings.ID.JobAddressValue1, typeof(string),string.Empty),
        new DataSetField("JobValue2", rs.ReportStrings.ID.JobAddressValue2, rs.ReportStrings.ID.JobTrackerValue2, typeof(string),string.Empty),
        new DataSetField("JobValue3", rs.ReportStrings.ID.JobAddressValue3, rs.ReportStrings.ID.JobTrackerValue3, typeof(string),string.Empty),
        new DataSetField("JobValue4", rs.ReportStrings.ID.JobAddressValue4, rs.ReportStrings.ID.JobTrackerValue4, typeof(string),string.Empty),
        new DataSetField("JobValue5", rs.ReportStrings.ID.JobAddressValue5, rs.ReportStrings.ID.JobTrackerValue5, typeof(string),string.Empty),
        new DataSetField("JobValue6", rs.ReportStrings.ID.JobAddressValue6, rs.ReportStrings.ID.JobTrackerValue6, typeof(string),string.Empty),
        new DataSetField("JobValue7", rs.ReportStrings.ID.JobAddressValue7, rs.ReportStrings.ID.JobTrackerValue7, typeof(string),string.Empty),
        new DataSetField("JobValue8", rs.ReportStrings.ID.JobAddressValue8, rs.ReportStrings.ID.JobTrackerValue8, typeof(string),string.Empty),
        new DataSetField("JobValue9", rs.ReportStrings.ID.JobAddressValue9, rs.ReportStrings.ID.JobTrackerValue9, typeof(string),string.Empty),
        new DataSetField("JobValue10", rs.ReportStrings.ID.JobTrackerValue10, rs.ReportStrings.ID.JobAddressValue10, typeof(string),string.Empty),
        new DataSetField("JobValue11", rs.ReportStrings.ID.JobTrackerValue11, rs.ReportStrings.ID.JobAddressValue11, typeof(string),string.Empty),
        new DataSetField("JobValue12", rs.ReportStrings.ID.JobTrackerValue12, rs.ReportStrings.ID.JobAddressValue12, typeof(string),string.Empty),
        new DataSetField("JobValue13", rs.ReportStrings.ID.JobTrackerValue13, rs.ReportStrings.ID.JobAddressValue13, typeof(string),string.Empty),
        new DataSetField("JobValue14", rs.ReportStrings.ID.JobTrackerValue14, rs.ReportStrings.ID.JobAddressValue14, typeof(string),string.Empty),
        new DataSetField("JobValue15", rs.ReportStrings.ID.JobTrackerValue15, rs.ReportStrings.ID.JobAddressValue15, typeof(string),string.Empty),
        new DataSetField("JobValue16", rs.ReportStrings.ID.JobTrackerValue16, rs.ReportStrings.ID.JobAddressValue16, typeof(string),string.Empty),
        new DataSetField( "LicenseStatus_WallPanels", rs.ReportStrings.ID.OptionalLicenseAppValueLabel, rs.ReportStrings.ID.LicensingInfoSoftwareOptionValue, typeof(bool),string.Empty),
        new DataSetField("SoftwareVersion",rs.ReportStrings.ID.SoftwareVersionLabel, rs.ReportStrings.ID.SoftwareVersionValue,typeof(string),string.Empty),
        new DataSetField("Designer", rs.ReportStrings.ID.Designer, rs.ReportStrings.ID.DesignerValue, typeof(string),string.Empty), 
        new DataSetField("DateValueOne", rs.ReportStrings.ID.DataLabelOne, rs.ReportStrings.ID.FirstDateValue,typeof(string),string.Empty),
        new DataSetField("DateValueTwo",rs.ReportStrings.ID.DataValueOne, rs.ReportStrings.ID.SecondDateValue, typeof(string),string.Empty),
        new DataSetField("DateLabelOne", rs.ReportStrings.ID.FirstCustomDateLabel, rs.ReportStrings.ID.FirstCustomDateValue,typeof(string),string.Empty),
        new DataSetField("DateLabelTwo", rs.ReportStrings.ID.SecondCustomDateLabel,rs.ReportStrings.ID.SecondCustomDateValue, typeof(string),string.Empty),
        new DataSetField("LastJobSaveDate", rs.ReportStrings.ID.LastJobSaveDateLabel, rs.ReportStrings.ID.LastJobSaveDateValue,typeof(string),string.Empty),
        new DataSetField("BuildingCode_Name",rs.ReportStrings.ID.BuildingCodeField, rs.ReportStrings.ID.BuildingCodeValue, typeof(string),string.Empty),      
        new DataSetField("BuildingCode_Class", rs.ReportStrings.ID.RiskCategoryAndClassField,rs.ReportStrings.ID.RiskCategoryAndClassValue,  typeof(string),string.Empty),
        new DataSetField("BuildingCode_ImportanceLevel", rs.ReportStrings.ID.ImportanceLevelField, rs.ReportStrings.ID.ImportanceLevelValue, typeof(short),-1),
        new DataSetField( "MMDLPath",rs.ReportStrings.ID.LormeNixForintDLFilePath, rs.ReportStrings.ID.LormeNixForintDLFilePathValue,typeof(string),string.Empty),
        new DataSetField( "RoofTrussMaterialsScheme",rs.ReportStrings.ID.ProductCodeTitle_RoofTrusses,rs.ReportStrings.ID.ProductCodeTitle_RoofTrusses, typeof(string),string.Empty),
        new DataSetField( "FloorTrussMaterialsScheme",rs.ReportStrings.ID.ProductCodeTitle_FloorTrusses, rs.ReportStrings.ID.ProductCodeTitle_FloorTrusses,typeof(string),string.Empty),
        new DataSetField( "BracingCapacityXAxis",rs.ReportStrings.ID.XBaceCapacityLabel, rs.ReportStrings.ID.XBraceCapacityValue,typeof(float),0,true,JobQuery.IncludeBracingCheck),
        new DataSetField( "BracingCapacityYAxis",rs.ReportStrings.ID.YBaceCapacityLabel, rs.ReportStrings.ID.YBraceCapacityValue,typeof(float),0, true,JobQuery.IncludeBracingCheck),
        new DataSetField("LocationName",rs.ReportStrings.ID.LocationNameString, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "LocationType",rs.ReportStrings.ID.LocationType,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "LocationParent",rs.ReportStrings.ID.LocationParent, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "LocationAddressLineOne",rs.ReportStrings.ID.LocationAddressLineOne, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField("LocationAddressLineTwo", rs.ReportStrings.ID.LocationAddressLineTwo,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "LocationCity",rs.ReportStrings.ID.LocationCity, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "LocationState",rs.ReportStrings.ID.LocationState, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "LocationZipPostal",rs.ReportStrings.ID.LocationZipPostal, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "LocationPhone",rs.ReportStrings.ID.LocationPhone, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField("LocationStoreNumber", rs.ReportStrings.ID.LocationStoreNumber,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "DealerName",rs.ReportStrings.ID.DealerName,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("DealerNumber", rs.ReportStrings.ID.DealerNumber,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(int),-1),
        new DataSetField( "DealerAddressOne",rs.ReportStrings.ID.DealerAddressLineOne, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "DealerAddressTwo", rs.ReportStrings.ID.DealerAddressLineTwo,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "DealerCity",rs.ReportStrings.ID.DealerCity, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "DealerState",rs.ReportStrings.ID.DealerState, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "DealerPostalCode",rs.ReportStrings.ID.DealerZipPostal, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "DealerPhoneNumber", rs.ReportStrings.ID.DealerPhone,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "BuilderName",rs.ReportStrings.ID.BuilderName,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "BuilderCustomerNumber",rs.ReportStrings.ID.BuilderCustomerNumber,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("BuilderStatus",rs.ReportStrings.ID.BuilderStatus, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("BuilderProjectsPerYear", rs.ReportStrings.ID.BuilderProjectsPerYear,rs.ReportStrings.ID.SquareBracketWithBlank,  typeof(string),string.Empty),
        new DataSetField("BuilderAddressOne",rs.ReportStrings.ID.BuilderAddressLineOne, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "BuilderAddressTwo", rs.ReportStrings.ID.BuilderAddressLineTwo,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "BuilderCity", rs.ReportStrings.ID.BuilderCity,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "BuilderState", rs.ReportStrings.ID.BuilderState,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("BuilderPostalCode", rs.ReportStrings.ID.BuilderZipPostal,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("BuilderPhoneNumber",rs.ReportStrings.ID.BuilderPhone, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("ProjectName", rs.ReportStrings.ID.ProjectName,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "ProjectAddressOne",rs.ReportStrings.ID.ProjectAddressLineOne,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "ProjectAddressTwo",rs.ReportStrings.ID.ProjectAddressLineTwo, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "PlanName",rs.ReportStrings.ID.PlanName,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "BuildingOption",rs.ReportStrings.ID.BuildingOption, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField("ProjectCity",rs.ReportStrings.ID.ProjectCity, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField( "ProjectState",rs.ReportStrings.ID.ProjectState, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "ProjectPostalCode",rs.ReportStrings.ID.ProjectZipPostal, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "ProjectNumber",rs.ReportStrings.ID.ProjectNumber,rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField( "PurchaseOrderNumber",rs.ReportStrings.ID.PONumber, rs.ReportStrings.ID.SquareBracketWithBlank,typeof(string),string.Empty),
        new DataSetField("ProjectType",rs.ReportStrings.ID.ProjectType, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("ProjectStatus",rs.ReportStrings.ID.ProjectStatus,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("SpecifierPlanNumber",rs.ReportStrings.ID.SpecifierPlanNumber, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("DesignServiceTicket", rs.ReportStrings.ID.DesignServiceTicketNumber,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("DesignServiceTicketStatus", rs.ReportStrings.ID.DesignServiceTicketStatus,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("DesignService", rs.ReportStrings.ID.DesignService,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty), 
        new DataSetField("DesignServiceTicketDesigner", rs.ReportStrings.ID.DesignServiceTicketDesigner,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty), 
        new DataSetField("RequestedFinish", rs.ReportStrings.ID.RequestedFinish,rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("ActualFinish",rs.ReportStrings.ID.ActualFinish, rs.ReportStrings.ID.SquareBracketWithBlank, typeof(string),string.Empty),
        new DataSetField("ApplicationProduct",rs.ReportStrings.ID.ApplicationProductLabel,rs.ReportStrings.ID.ApplicationProductValue, typeof(string),string.Empty),
        new DataSetField("ReferenceMergeWarning",rs.ReportStrings.ID.ReferenceMergeWarningLabel, rs.ReportStrings.ID.ReferenceMergeWarningValue,typeof(bool),false),
      };
    }

    /// <summary>
    /// Fixed identifier for this data set. Because it is a literal rather than a ReportStrings.ID,
    /// it does not change with the display language.
    /// </summary>
    public string DataSetName
    {
      // Anything that looks the data set up by name depends on this exact text. Renaming it means
      // updating every place that refers to "JobData".
      get { return "JobData"; }
    }

    /// <summary>
    /// Returns a new empty list on each read, so this data set declares no table interfaces. Its
    /// data is described only by the single-valued fields from GetDataSetItems.
    /// </summary>
    public List<Type> TableInterfaces
    {
      // A fresh instance per read means a caller that adds to the returned list does not change
      // what the next caller sees.
      get { return new List<Type>(); }
    }

    /// <summary>
    /// Like TableInterfaces, this is always empty and newly built on each read, so no row-level
    /// interfaces are declared for this data set.
    /// </summary>
    public List<Type> RowInterfaces
    {
      // The empty list is a new object every time, not shared between callers.
      get { return new List<Type>(); }
    }

    /// <summary>
    /// Lists the parameters a query against this data set can accept. There are exactly two, in
    /// this order: IncludeMBAAttributes first, then IncludeBracingCheck.
    /// </summary>
    public List<QueryParameterField> QueryParameters
    {
      // The list is rebuilt on every read, so callers can change their copy freely.
      get
      {
        // Each QueryParameterField pairs a parameter name string with two ReportStrings.ID values,
        // one for display name and one for description. The IncludeBracingCheck name here matches
        // JobQuery.IncludeBracingCheck, which the two bracing capacity fields in GetDataSetItems
        // pass. Renaming one side without the other would break that match.
        return new List<QueryParameterField>
        {
          new QueryParameterField(
            "IncludeMBAAttributes",
            rs.ReportStrings.ID.IncludeMBAAttributesParameterDisplayName,
            rs.ReportStrings.ID.IncludeMBAAttributesParameterDescription),
            new QueryParameterField(
            "IncludeBracingCheck",
            rs.ReportStrings.ID.IncludeBracingCheckParameterDisplayName,
            rs.ReportStrings.ID.IncludeBracingCheckParameterDescription)


        };
      }
    }

    /// <summary>
    /// Gives the display name as a ReportStrings.ID identifier, not as resolved text, so turning it
    /// into words is left to whatever consumes the identifier.
    /// </summary>
    public rs.ReportStrings.ID DisplayName
    {
      // Constant: every read returns the same identifier.
      get { return rs.ReportStrings.ID.JobDataDataSetDisplayName; }
    }

    /// <summary>
    /// Gives the description as a ReportStrings.ID identifier, paired with DisplayName and resolved
    /// the same way.
    /// </summary>
    public rs.ReportStrings.ID Description
    {
      // Constant identifier, the same on every read.
      get { return rs.ReportStrings.ID.JobDataDataSetDescription; }
    }

    /// <summary>
    /// Groups this data set under the category identifier returned below. That is a panels report
    /// category, not a job-specific one.
    /// </summary>
    public rs.ReportStrings.ID Category
    {
      // Constant: any code that sorts or filters data sets by Category will always find this one
      // under PanelsReportCategory.
      get { return rs.ReportStrings.ID.PanelsReportCategory; }
    
    }
    
    /// <summary>
    /// Always true, so this creator never reports a licensing restriction, whatever the licence
    /// state at run time. The LicenseStatus_WallPanels field in the list is a separate data value
    /// and does not feed this property.
    /// </summary>
    public bool ValidLicensing
    {
      // No checks are made before returning; the value is a literal.
      get { return true; }
    }

    /// <summary>
    /// Always true, so this data set is never reported as hidden.
    /// </summary>
    public bool IsVisible
    {
      // Literal value with no conditions, so visibility cannot vary between calls or between
      // callers.
      get { return true; }
    }
  }
}
