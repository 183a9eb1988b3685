/*
 * Exposes contact records, each paired with a role and an owner, as a report source that is read
 * one row at a time. Create builds the object and then calls ProcessCommand. The constructor lays
 * out the column schema through DataProviderManagerBC. ProcessCommand fetches the contact list
 * unless only the schema is wanted. GetRecordData then walks that list one record per call and
 * writes values into FieldData in the same order the columns were declared. Four private lists
 * link the schema step to the data steps: the query parameters and the lists for additional phone,
 * postal and email columns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
  /// <summary>
  /// The command is published as "Contact" under the admin category. It has three query parameters
  /// whose initial value is the string "True", and their names and descriptions come from resource
  /// keys rather than literal text.
  /// </summary>
  [CommandName("Contact")]
  [QueryParameter("IncludeAdditionalPhoneNumbers", nameof(Properties.Resources.QueryParameter_Description_AdditionalPhoneNumbers), nameof(Properties.Resources.QueryParameter_Name_AdditionalPhoneNumbers), InitialValue = "True")]
  [QueryParameter("IncludeAdditionalPostalAddresses", nameof(Properties.Resources.QueryParameter_Description_AdditionalPostalAddresses), nameof(Properties.Resources.QueryParameter_Name_AdditionalPostalAddresses), InitialValue = "True")]
  [QueryParameter("IncludeAdditionalEmailAddresses", nameof(Properties.Resources.QueryParameter_Description_AdditionalEmailAddresses), nameof(Properties.Resources.QueryParameter_Name_AdditionalEmailAddresses), InitialValue = "True")]

  [CategoryResourceKey(nameof(Properties.Resources.Command_Category_Admin))]
  public class ContactResult : LormeNixDataResult
  {
    /// <summary>
    /// Starts as an empty list, so GetRecordData returns false at once when ProcessCommand runs in
    /// schema-only mode. It becomes null if the fetched data set is not an
    /// IList&lt;AssignedContactData&gt;, and GetRecordData also reads that as no records.
    /// </summary>
    private IList<AssignedContactData> _data;
    private IList<string> _additionalPhoneNumbers;
    private IList<string> _additionalPostalAddresses;
    /// <summary>
    /// Handed to each AddQueryParameterFields call and then to GetReportingDataSet, so the data
    /// request sees whatever the schema step left in it.
    /// </summary>
    private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
    private IList<string> _additionalEmailAddresses;

    public static ContactResult Create(ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // The constructor defines the fields before ProcessCommand runs. That order means
      // _queryParameters has passed through DefineFields before it is used to fetch data.
      var result = new ContactResult(dataProvider, command);
      result.ProcessCommand(command, schemaOnly, currentDataSelection);
      return result;
    }

    private ContactResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
      : base(dataProvider)
    {
      _data = new List<AssignedContactData>();
      _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
      _additionalPhoneNumbers = new List<string>();
      _additionalPostalAddresses = new List<string>();
      _additionalEmailAddresses = new List<string>();

      DefineFields(command);
    }

    public override bool GetRecordData()
    {
      // The cursor moves before the bounds test, so each call consumes one record. A false return
      // means the list is exhausted or absent.
      ++CurrentRecord;
      if (_data != null && CurrentRecord < _data.Count)
      {
        var assignedContactData = _data[CurrentRecord];
        var data = assignedContactData.ContactData;

        // Values are positional. The list is rebuilt for each row and must follow DefineFields
        // exactly: six fixed values, then the note, personnel and email/phone/postal groups, then
        // the three dynamic groups. Swapping any pair misaligns every later column.
        FieldData.Clear();

        FieldData.Add(data.Id);
        FieldData.Add(data.CustomerId);
        FieldData.Add(data.MainFlag);
        FieldData.Add(assignedContactData.Role);
        FieldData.Add(assignedContactData.OwnerId);
        FieldData.Add(assignedContactData.OwnerType);

        DataProviderManagerBC.Instance.AddNoteData(FieldData, data.Note);
        DataProviderManagerBC.Instance.AddPersonnelData(FieldData, data.PersonnelData);
        DataProviderManagerBC.Instance.AddEmailPhoneAndPostalData(FieldData, data.EmailPhoneAndPostalData);

        // Each dynamic call pairs a column list built in DefineFields with the record's values for
        // those columns. The phone, postal and email order here must match the three
        // AddQueryParameterFields calls.
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPhoneNumbers,
          data.AdditionalPhoneNumbers);
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalPostalAddresses,
          data.AdditionalPostalAddresses);
        DataProviderManagerBC.Instance.AddDynamicData(FieldData, _additionalEmailAddresses,
          data.AdditionalEmailAddresses);

        return true;
      }
      return false;
    }

    private void DefineFields(LormeNixOutputCommand command)
    {
      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames,
        typeof(string), "ContactId", nameof(Properties.Resources.ContactsField_ContactsId));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "CustomerId", nameof(Properties.Resources.ResultField_CustomerId));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(bool),
        "MainFlag", nameof(Properties.Resources.ContactsField_MainFlag));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "Role", nameof(Properties.Resources.ContactsField_Role));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long),
        "OwnerId", nameof(Properties.Resources.ContactsField_OwnerId));

      DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string),
        "OwnerType", nameof(Properties.Resources.ContactsField_OwnerType));


      DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
      DataProviderManagerBC.Instance.AddPersonnelFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
      DataProviderManagerBC.Instance.AddEmailPhoneAndPostalFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      // These three calls extend the schema and also receive the lists that GetRecordData reuses
      // for every row, which ties the extra columns to their per-record values.
      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.IncludePhoneTypes, _additionalPhoneNumbers, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.IncludePostalAddressTypes, _additionalPostalAddresses, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

      DataProviderManagerBC.Instance.AddQueryParameterFields(command,
        QueryParameterObjectEnum.IncludeEmailAddressTypes, _additionalEmailAddresses, _queryParameters,
        FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
    }

    protected override void ProcessCommand(LormeNixOutputCommand command,
      bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // CreateEmptyData runs in both modes because it comes before the schemaOnly test.
      CreateEmptyData();
      if (!schemaOnly)
      {
        _data =
          DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.ContactList, currentDataSelection, _queryParameters) as IList<AssignedContactData>;
      }
    }
  }
}
