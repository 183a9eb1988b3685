/*
 * Supplies builder rows to the report engine under the command name "Builder", with four include
 * parameters that default to "True". Create builds the object: the constructor has
 * DataProviderManagerBC define the fields, handing it a query parameter list and four
 * additional-item lists. ProcessCommand then fetches the Builders data set unless only the schema
 * is wanted. Each later GetRecordData call fills FieldData for the next item, passing the same
 * four lists back in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using LormeNix.Management.Reporting.Entities.Lists.ReportingData;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
    [CommandName("Builder")]
    [QueryParameter ("IncludeAdditionalPhoneNumbers", "QueryParameter_Description_AdditionalPhoneNumbers", "QueryParameter_Name_AdditionalPhoneNumbers", InitialValue= "True")]
    [QueryParameter ("IncludeAdditionalPostalAddresses", "QueryParameter_Description_AdditionalPostalAddresses", "QueryParameter_Name_AdditionalPostalAddresses", InitialValue = "True")]
    [QueryParameter ("IncludeAdditionalBillingAddresses", "QueryParameter_Description_AdditionalBillingAddresses", "QueryParameter_Name_AdditionalBillingAddresses", InitialValue = "True")]
    [QueryParameter ("IncludeAdditionalEmailAddresses", "QueryParameter_Description_AdditionalEmailAddresses", "QueryParameter_Name_AdditionalEmailAddresses", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Admin")]
    public class BuilderResult : LormeNixDataResult
    {
        /// <summary>
        /// Rows of the Builders data set; ProcessCommand replaces them with the fetched set, or
        /// with null when that set is not an IList&lt;BuilderData&gt;.
        /// </summary>
        private IList<BuilderData> _data;
        private IList<string> _additionalPhoneNumbers;
        private IList<string> _additionalPostalAddresses;
        /// <summary>
        /// Handed to AddBuilderFields while fields are defined and later to GetReportingDataSet, so
        /// this one list links field definition to the data fetch.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        private IList<string> _additionalBillingAddresses;
        private IList<string> _additionalEmailAddresses;
        /// <summary>
        /// The constructor runs DefineFields before ProcessCommand, so the query parameter list has
        /// already been through AddBuilderFields when data is fetched.
        /// </summary>
        public static BuilderResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var data = new BuilderResult(dataProvider, command);
            data.ProcessCommand(command, schemaOnly, currentDataSelection);
            return data;
        }
        private BuilderResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            // The lists are created before DefineFields, so the same instances reach
            // AddBuilderFields now and AddBuilderData in every GetRecordData call.
            _data = new List<BuilderData>();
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
            // The cursor moves before the bounds check, so each call targets the next item; once
            // it reaches _data.Count the method returns false and leaves FieldData untouched.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                var item = _data[CurrentRecord];
                // AddBuilderData receives the lists that AddBuilderFields was given during field
                // definition.
                DataProviderManagerBC.Instance.AddBuilderData(item, FieldData, _additionalPhoneNumbers, _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.Builders);
                foundData = true;
            }
            return foundData;
        }
        void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddBuilderFields(command, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, _additionalPhoneNumbers, _additionalPostalAddresses, _additionalBillingAddresses, _additionalEmailAddresses, ReportingDataSetsEnum.Builders);
        }

        /// <summary>
        /// Load data into this results field/value pairs
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // When schemaOnly is true, _data stays the empty list from the constructor.
            CreateEmptyData();
            if (!schemaOnly)
            {
                // The as cast yields null for any other result type, and GetRecordData then
                // reports no data.
                _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Builders, currentDataSelection, _queryParameters) as IList<BuilderData>;
            }
        }
    }
}
