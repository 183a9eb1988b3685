/*
 * Exposes customer records as a report source that is read one row at a time, and hands nearly all
 * schema and row work to DataProviderManagerBC. Create runs the constructor, which defines the
 * columns through AddCustomerFields, and then ProcessCommand, which fetches the customer list
 * unless only the schema is requested. GetRecordData advances one record per call and passes it to
 * AddCustomerData. It passes the same four additional-column lists and the same CustomerList data
 * set value that the schema step used, so columns and values stay matched.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
  /// <summary>
  /// Published as "Customer" under the admin category. Unlike the contact command it adds a
  /// billing-address query parameter, giving four parameters, each with an initial value of "True".
  /// </summary>
  [CommandName("Customer")]
  [QueryParameter("IncludeAdditionalPhoneNumbers", nameof(Properties.Resources.QueryParameter_Description_AdditionalPhoneNumbers), nameof(Properties.Resources.QueryParameter_Name_AdditionalPhoneNumbers), InitialValue = "True")]
  [QueryParameter("IncludeAdditionalPostalAddresses", nameof(Properties.Resources.QueryParameter_Description_AdditionalPostalAddresses), nameof(Properties.Resources.QueryParameter_Name_AdditionalPostalAddresses), InitialValue = "True")]
  [QueryParameter("IncludeAdditionalBillingAddresses", nameof(Properties.Resources.QueryParameter_Description_AdditionalBillingAddresses), nameof(Properties.Resources.QueryParameter_Name_AdditionalBillingAddresses), InitialValue = "True")]
  [QueryParameter("IncludeAdditionalEmailAddresses", nameof(Properties.Resources.QueryParameter_Description_AdditionalEmailAddresses), nameof(Properties.Resources.QueryParameter_Name_AdditionalEmailAddresses), InitialValue = "True")]

  [CategoryResourceKey(nameof(Properties.Resources.Command_Category_Admin))]
  public class CustomerResult : LormeNixDataResult
  {
    /// <summary>
    /// Stays empty unless data is fetched, so schema-only results yield no rows. A fetched set of
    /// another type makes it null, and GetRecordData also reads that as no rows.
    /// </summary>
    private IList<CustomerData> _data;
    private IList<string> _additionalPhoneNumbers;
    private IList<string> _additionalPostalAddresses;
    private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
    private IList<string> _additionalBillingAddresses;
    private IList<string> _additionalEmailAddresses;

    public static CustomerResult Create(ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      var result = new CustomerResult(dataProvider, command);
      result.ProcessCommand(command, schemaOnly, currentDataSelection);
      return result;
    }

    private CustomerResult(ManagementOutputDataProvider dataProvider,
      LormeNixOutputCommand command)
      : base(dataProvider)
    {
      _data = new List<CustomerData>();
      _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
      _additionalPhoneNumbers = new List<string>();
      _additionalPostalAddresses = new List<string>();
      _additionalBillingAddresses = new List<string>();
      _additionalEmailAddresses = new List<string>();

      DefineFields(command);
    }

    public override bool GetRecordData()
    {
      ++CurrentRecord;
      if (_data != null && CurrentRecord < _data.Count)
      {
        var customerData = _data[CurrentRecord];
        // Row filling is left entirely to AddCustomerData. Passing the lists in the same order as
        // AddCustomerFields, with the same data set value, keeps values aligned with the schema.
        DataProviderManagerBC.Instance.AddCustomerData(customerData, FieldData, _additionalPhoneNumbers, _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.CustomerList);

        return true;
      }
      return false;
    }

    private void DefineFields(LormeNixOutputCommand command)
    {
      // _queryParameters is passed here before ProcessCommand passes it to GetReportingDataSet, so
      // Create has to build the object before it processes the command.
      DataProviderManagerBC.Instance.AddCustomerFields(command, _queryParameters, FieldNames,
          FieldTypes, FieldDescriptions, FieldDisplayNames, _additionalPhoneNumbers,
          _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.CustomerList);
    }

    protected override void ProcessCommand(LormeNixOutputCommand command,
      bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      CreateEmptyData();
      if (!schemaOnly)
      {
        _data =
          DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.CustomerList, currentDataSelection, _queryParameters) as IList<CustomerData>;
      }
    }
  }
}
