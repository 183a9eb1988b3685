using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DataResults
{
    /// <summary>
    /// Class for the option data item results
    /// </summary>
	[CommandName("Option")]
    [CategoryResourceKey("Command_Category_Project")]
    public class OptionResult : LormeNixDataResult
    {
        /// <summary>
        /// List the option data items for the results
        /// </summary>
        private IList<OptionData> _data;

        /// <summary>
        /// Creates and loads the result class for Option
        /// </summary>
        public static OptionResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new OptionResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        /// <summary>
        /// Construct the Option result object
        /// </summary>
        private OptionResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<OptionData>();

            DefineFields(command);
        }

        /// <summary>
        /// Calculate the metric data for each record in the result set
        /// </summary>
        public override bool GetRecordData()
        {
            var foundData = false;
            // CurrentRecord is advanced before the bounds check, so the first call reads index
            // zero only if it starts one below.
            CurrentRecord++;

            if (_data != null && CurrentRecord < _data.Count)
            {
                var item = _data[CurrentRecord];
                FieldData.Clear();
                // The common id values come first, matching AddCommonIntIdFields being called
                // first in DefineFields.
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(FieldData, item);
                // These values must be added in the same order and with the same types as the
                // fields defined in DefineFields: Name, Code, Price, CreatedDate, StructureId.
                FieldData.Add(item.Name);
                FieldData.Add(item.Code);
                FieldData.Add(item.Price);
                FieldData.Add(item.CreatedDate);
                FieldData.Add(item.StructureId);
                foundData = true;
            }

            return foundData;
        }

        /// <summary>
        /// Define the metric data items for each record in the result set.
        /// The type, display name, and any additional descriptions are also set.
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // The order of these field definitions is the column order; GetRecordData appends
            // values in exactly this order, so a change here must be mirrored there.
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Name", "OptionResultField_Name");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Code", "OptionResultField_Code");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(decimal), "Price", "OptionResultField_Price");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime), "CreatedDate", "OptionResultField_CreatedDate");
            // StructureId is declared as a nullable long, so an option with no parent structure
            // reports null.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long?), "StructureId", "ResultField_ParentStructureId");
        }

        /// <summary>
        /// Load data into this results field/value pairs
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            if (!schemaOnly)
            {
                // Only the major options data set is read for the current selection; a schema-only
                // request leaves _data as the empty list.
                _data = DataProviderManagerBC.Instance.GetOptionDataSet(ReportingDataSetsEnum.MajorOptions, currentDataSelection);
            }
        }
    }
}
