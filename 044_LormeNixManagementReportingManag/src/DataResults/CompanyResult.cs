/*
 * Supplies customer rows from the Clients data set to the report engine under the command name
 * "Company". It declares four include parameters that default to "True" and a company type
 * parameter. Create constructs the object, and the constructor defines the fields through
 * DataProviderManagerBC, handing it lists that later steps reuse. ProcessCommand fetches the data
 * unless only the schema is requested, and each GetRecordData call fills FieldData for the next
 * customer. Customer fields are defined before the company type parameter fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Reporting.Entities.Reports;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Reporting.Controls.Filter;
using LormeNix.Reporting.Controls.FilterControls;
using LormeNix.Reporting.Controls.Interfaces.Filter;
using System;
using LormeNix.Management.Reporting.Entities.Lists.ReportingData;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
    [CommandName("Company")]
    [QueryParameter ("IncludeAdditionalPhoneNumbers", "QueryParameter_Description_AdditionalPhoneNumbers", "QueryParameter_Name_AdditionalPhoneNumbers", InitialValue= "True")]
    [QueryParameter ("IncludeAdditionalPostalAddresses", "QueryParameter_Description_AdditionalPostalAddresses", "QueryParameter_Name_AdditionalPostalAddresses", InitialValue = "True")]
    [QueryParameter ("IncludeAdditionalBillingAddresses", "QueryParameter_Description_AdditionalBillingAddresses", "QueryParameter_Name_AdditionalBillingAddresses", InitialValue = "True")]
    [QueryParameter ("IncludeAdditionalEmailAddresses", "QueryParameter_Description_AdditionalEmailAddresses", "QueryParameter_Name_AdditionalEmailAddresses", InitialValue = "True")]
    [QueryParameter ("ParameterCompanyTypes", "QueryParameter_Description_ParameterCompanyTypes", "QueryParameter_Name_ParameterCompanyTypes")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class CompanyResult : LormeNixDataResult
    {
        /// <summary>
        /// Customer rows; null after ProcessCommand if the fetched set is not an
        /// IList&lt;CustomerData&gt;.
        /// </summary>
        private IList<CustomerData> _data;
        private IList<string> _companyTypeFields;
        /// <summary>
        /// Passed to both field definition calls and then to GetReportingDataSet, so anything
        /// recorded in it while fields are defined reaches the data query.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        private IList<string> _additionalPhoneNumbers;
        private IList<string> _additionalPostalAddresses;
        private IList<string> _additionalBillingAddresses;
        private IList<string> _additionalEmailAddresses;
        /// <summary>
        /// Construction runs DefineFields first, so ProcessCommand always sees the query parameter
        /// list that field definition has already used.
        /// </summary>
        public static CompanyResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var data = new CompanyResult(dataProvider, command);
            data.ProcessCommand(command, schemaOnly, currentDataSelection);
            return data;
        }
        private CompanyResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // Created before DefineFields so the same list instances go to AddCustomerFields here
            // and to AddCustomerData for every record.
            _data = new List<CustomerData>();
            _companyTypeFields = new List<string>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _additionalPhoneNumbers = new List<string>();
            _additionalPostalAddresses = new List<string>();
            _additionalBillingAddresses = new List<string>();
            _additionalEmailAddresses = new List<string>();

            DefineFields(command);
        }

        public override bool GetRecordData()
        {
            bool foundData = false;
            // The cursor advances before the bounds check, so repeated calls walk the list and
            // return false once it reaches _data.Count.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                var item = _data[CurrentRecord];
                // Uses ReportingDataSetsEnum.Clients, the same value used when defining fields and
                // fetching data.
                DataProviderManagerBC.Instance.AddCustomerData(item, FieldData, _additionalPhoneNumbers, _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.Clients);
                foundData = true;
            }
            return foundData;
        }
        void DefineFields(LormeNixOutputCommand command)
        {
            // The customer fields are defined first; the company type parameter fields are then
            // added to the same field lists and the same _queryParameters.
            DataProviderManagerBC.Instance.AddCustomerFields(command, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, _additionalPhoneNumbers, _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.Clients);
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyType, null, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
        }

        /// <summary>
        /// Load data into this results field/value pairs
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // When schemaOnly is true, _data keeps the empty list from the constructor and only
            // the field definitions are available.
            CreateEmptyData();
            if (!schemaOnly)
            {
                // With the as cast, any result that is not an IList<CustomerData> leaves _data
                // null, and GetRecordData then returns false.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Clients, currentDataSelection, _queryParameters) as IList<CustomerData>;
            }
        }
    }
}
