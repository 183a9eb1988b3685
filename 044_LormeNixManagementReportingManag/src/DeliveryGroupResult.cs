/*
 * Exposes delivery groups as a report source that is read one row at a time. Create runs the
 * constructor, which declares the column schema, and then ProcessCommand, which fetches the group
 * list unless only the schema is wanted. Columns are built in four stages: common group fields
 * from a shared helper, thirteen group-specific fields, three dynamic groups driven by query
 * parameters (tracking points, user-defined fields and calendar-assigned entities), and a final
 * purchase order number. GetRecordData writes one record's values in that same order and converts
 * the nominal volume along the way. The three dynamic lists and _queryParameters are shared
 * between the schema and data steps.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Foundation.Units.UI;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
  /// <summary>
  /// Published as "Delivery Group" under the project category. The calendar-name parameter has no
  /// initial value, while the other two default to "True".
  /// </summary>
  [CommandName("Delivery Group")]
  [QueryParameter("IncludeTrackingPoints", nameof(Properties.Resources.QueryParameter_Description_TrackingPoints), nameof(Properties.Resources.QueryParameter_Name_TrackingPoints), InitialValue = "True")]
  [QueryParameter("IncludeUserDefinedFields", nameof(Properties.Resources.QueryParameter_Description_UserDefinedFields), nameof(Properties.Resources.QueryParameter_Name_UserDefinedFields), InitialValue = "True")]
  [QueryParameter("AssignedEntitiesByCalendarName", nameof(Properties.Resources.QueryParameter_Description_AssignedEntitiesByCalendarName), nameof(Properties.Resources.QueryParameter_Name_AssignedEntitiesByCalendarName))]

  [CategoryResourceKey(nameof(Properties.Resources.Command_Category_Project))]
  public class DeliveryGroupResult : LormeNixDataResult
  {
    /// <summary>
    /// Starts empty, so a schema-only result yields no rows. It becomes null if the fetched set is
    /// not an IList&lt;DeliveryGroupData&gt;, and GetRecordData also reads that as no rows.
    /// </summary>
    private IList<DeliveryGroupData> _groupData;
    private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
    private IList<string> _trackingPointDefinedFields;
    private IList<string> _userDefinedFields;
    private IList<string> _assignedCalendarFields;
    /// <summary>
    /// One converter instance per result, reused for the volume value of every row.
    /// </summary>
    private VolumeConverter _volumeConverter = new VolumeConverter();

    public static DeliveryGroupResult Create(ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      var result = new DeliveryGroupResult(dataProvider, command);
      result.ProcessCommand(command, schemaOnly, currentDataSelection);
      return result;
    }

    private DeliveryGroupResult(ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command)
      : base(dataProvider)
    {
      _groupData = new List<DeliveryGroupData>();
      _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
      _trackingPointDefinedFields = new List<string>();
      _userDefinedFields = new List<string>();
      _assignedCalendarFields = new List<string>();

      DefineFields(command);
    }

    public override bool GetRecordData()
    {
      // Advancing before the bounds check means each call reads the next record, and a false
      // return leaves the cursor past the end.
      ++CurrentRecord;
      if (_groupData != null && CurrentRecord < _groupData.Count)
      {
        var data = _groupData[CurrentRecord];
        FieldData.Clear();

        // Common group values go first because AddCommonFieldsForGroups is the first schema call.
        // Every value after this is positional against DefineFields.
        DataProviderManagerBC.Instance.AddCommonFieldsDataForGroups(FieldData, data);

        FieldData.Add(data.StructureId);
        FieldData.Add(data.ProjectId);
        FieldData.Add(data.DeliveryDetailsGroupType);
        FieldData.Add(data.ValidDeliveryDays);
        FieldData.Add(data.TotalComponentQuantity);
        FieldData.Add(data.TotalUniqueDesigns);
        FieldData.Add(data.MaximumShippingHeight);
        FieldData.Add(data.MaximumShippingLength);
        FieldData.Add(Convert.ToDouble(((IValueConverter)_volumeConverter).Convert(data.TotalComponentNominalVolume, null, "Medium", null)));
        FieldData.Add(data.TotalWeight);
        FieldData.Add(data.TotalSpecialOrderItemQuantity);
        FieldData.Add(data.MaximumAlternateShippingHeight);
        FieldData.Add(data.MaximumAlternateShippingLength);

        // Dynamic values follow the thirteen fixed ones in the order tracking points, user-defined
        // fields, calendar fields. This matches the order of the three AddQueryParameterFields
        // calls.
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields,
          data.TrackingPointFields);
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _userDefinedFields,
          data.UserDefinedFields);
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _assignedCalendarFields,
          data.CalendarFields);

        // Must stay last, because its column is declared after the dynamic groups and its position
        // depends on how many dynamic columns come before it.
        FieldData.Add(data.PurchaseOrderNumber);

        return true;
      }
      return false;
    }

    private void DefineFields(LormeNixOutputCommand command)
    {
      DataProviderManagerBC.Instance.AddCommonFieldsForGroups(FieldNames, FieldTypes,
        FieldDescriptions, FieldDisplayNames);

      // From here on, each AddField call fixes one column's name, type and resource key. Its place
      // in this sequence is the index that GetRecordData must fill.
      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long?),
        "StructureId", nameof(Properties.Resources.ResultField_ParentStructureId));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
        "ProjectId", nameof(Properties.Resources.ResultField_ParentProjectId));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "DeliveryDetailsGroupType", nameof(Properties.Resources.GroupField_DeliveryDetailsGroupType));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "ValidDeliveryDays", nameof(Properties.Resources.ResultField_ValidDeliveryDays));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
        "TotalComponentQuantity", nameof(Properties.Resources.GroupField_TotalComponentQuantity));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
        "TotalUniqueDesigns", nameof(Properties.Resources.GroupField_TotalUniqueDesigns));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "MaximumShippingHeight", nameof(Properties.Resources.GroupField_MaximumShippingHeight));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "MaximumShippingLength", nameof(Properties.Resources.GroupField_MaximumShippingLength));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "TotalComponentNominalVolume", nameof(Properties.Resources.GroupField_TotalComponentNominalVolume));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "TotalWeight", nameof(Properties.Resources.GroupField_TotalWeight));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int),
        "TotalSpecialOrderItemQuantity", nameof(Properties.Resources.GroupField_TotalSpecialOrderItemQuantity));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "MaximumAlternateShippingHeight", nameof(Properties.Resources.GroupField_MaximumAlternateShippingHeight));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(float),
        "MaximumAlternateShippingLength", nameof(Properties.Resources.GroupField_MaximumAlternateShippingLength));

      // Each call gets the list that GetRecordData later passes to AddDynamicData, along with the
      // shared _queryParameters that ProcessCommand sends with the data request.
      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.IncludeTrackingPoints, _trackingPointDefinedFields, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.IncludeUserDefinedFields, _userDefinedFields, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.AssignedEntitiesByCalendarName, _assignedCalendarFields, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      // Declared after the dynamic groups, matching the final value added in GetRecordData.
      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "PurchaseOrderNumber", nameof(Properties.Resources.GroupField_PurchaseOrderNumber));
    }

    protected override void ProcessCommand(LormeNixOutputCommand command,
      bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      CreateEmptyData();
      // The early return skips only the fetch. CreateEmptyData has already run and _groupData
      // keeps its empty list, so no rows are produced.
      if (schemaOnly)
      {
        return;
      }

      _groupData =
        DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.GroupList, currentDataSelection, _queryParameters) as IList<DeliveryGroupData>;
    }
  }
}
