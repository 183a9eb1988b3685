/*
 * Exposes set records to the report engine as a field schema plus a row cursor. The private
 * constructor defines the common id columns and the structure, parent, reference, description,
 * type, sort order and level height columns. It then adds the pricing and note columns and the
 * optional consolidation columns, collecting the consolidation column names and query parameters
 * as it goes. Create then runs ProcessCommand, which fetches the set data with those parameters
 * unless only the schema is requested. GetRecordData steps through the fetched rows, rebuilding
 * FieldData for each row in the order the columns were defined.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.Attributes;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.DataProvider;

    /// <summary>
    /// Provides setup to the Set Result
    /// </summary>
    [CommandName("Set")]
    [CategoryResourceKey("Command_Category_Project")]
    [QueryParameter("IncludeConsolidationFields", "QueryParameter_Description_ConsolidationFields", "QueryParameter_Name_ConsolidationFields", InitialValue = "True")]
    public class SetResult : LormeNixDataResult
    {
        /// <summary>
        /// Empty from the constructor and replaced by the fetched set; it is null if the fetch
        /// result is not an IList&lt;SetData&gt;, which makes GetRecordData report no rows.
        /// </summary>
        private IList<SetData> _data;
        /// <summary>
        /// Shared with AddQueryParameterFields in DefineFields and then passed to
        /// GetReportingDataSet, so it is only complete once construction has finished.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Consolidation column names filled while fields are defined and passed along with each
        /// row's aggregate piece count when that row's data is added.
        /// </summary>
        private IList<string> _consolidationFields;

        #region "Creation Methods"
        /// <summary>
        /// Creates an instance of the SetResult class.
        /// </summary>
        /// <param name="dataProvider">Management output data provider.</param>
        /// <param name="command">The output command from the class library.</param>
        /// <param name="schemaOnly">True if only the schema has been requested.</param>
        /// <param name="currentDataSelection">List of item IDs to use as the scope.</param>
        /// <returns>Set result.</returns>
        public static SetResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Constructing first defines the fields and builds the query parameters that
            // ProcessCommand needs for the fetch.
            var result = new SetResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        private SetResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<SetData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _consolidationFields = new List<string>();

            this.DefineFields(command);
        }
        #endregion

        #region "Data Access Methods"

        /// <summary>
        /// Moves to the next record and loads its field data.
        /// </summary>
        /// <returns>True if a record was loaded; otherwise false.</returns>
        public override bool GetRecordData()
        {
            // Move to the next row in the query results
            this.CurrentRecord++;
            // The index is advanced before this test, so once it reaches the row count every
            // further call returns false; a null list gives false at once.
            if (_data != null && this.CurrentRecord < _data.Count)
            {
                SetData dataRow = _data[this.CurrentRecord];
                this.FieldData.Clear();

                // Add data to FieldData for each of the fields
                DataProviderManagerBC.Instance.AddCommonIntIdFieldsData(FieldData, dataRow);
                // These positional values must follow the column order of DefineFields:
                // StructureId, ParentSetId, Reference, Description and Type, then SortOrder and
                // LevelHeight, which take ItemOrderInParent and DatumHeight.
                FieldData.Add(dataRow.StructureId);
                FieldData.Add(dataRow.ParentSetId);
                FieldData.Add(dataRow.Reference);
                FieldData.Add(dataRow.Description);
                FieldData.Add(dataRow.Type);
                FieldData.Add(dataRow.ItemOrderInParent);
                FieldData.Add(dataRow.DatumHeight);
                // Pricing, note and consolidation values come last, matching the order of the
                // group calls at the end of DefineFields.
                DataProviderManagerBC.Instance.AddPricingData(FieldData, dataRow.Pricing, ReportingDataSetsEnum.Set);
                DataProviderManagerBC.Instance.AddNoteData(FieldData, dataRow.Note);
                DataProviderManagerBC.Instance.AddConsolidationData(FieldData, _consolidationFields, dataRow.AggregatePieceCount);

                return true;
            }

            return false;
        }
        #endregion

        private void DefineFields(LormeNixOutputCommand command)
        {
            // The common id columns come first, matching AddCommonIntIdFieldsData being the first
            // call in GetRecordData.
            DataProviderManagerBC.Instance.AddCommonIntIdFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "StructureId", "ResultField_ParentStructureId");
            // ParentSetId and LevelHeight are declared nullable, so a row may carry no parent set
            // or no height.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long?), "ParentSetId", "SetField_ParentSetId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reference", "ResultField_Reference");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Description", "ResultField_Description");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Type", "SetField_Type");
            // The SortOrder and LevelHeight columns are filled from ItemOrderInParent and
            // DatumHeight respectively, not from members of the same name.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(int), "SortOrder", "ItemField_SortOrder");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(double?), "LevelHeight", "SetField_LevelHeight");

            // The Set data set value here is the same one passed to AddPricingData in
            // GetRecordData, so the pricing columns and values are built for the same data set.
            DataProviderManagerBC.Instance.AddPricingFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, ReportingDataSetsEnum.Set);
            DataProviderManagerBC.Instance.AddNoteFields(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);

            // Query Parameters
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.SetConsolidationField, _consolidationFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Empty data is created before the schemaOnly check, and _data keeps its empty
            // constructor value, so a schema-only result has defined fields but no rows.
            this.CreateEmptyData();
            if (schemaOnly)
            {
                return;
            }

            // The as cast yields null instead of throwing when the set has another type, which
            // GetRecordData treats as having no rows.
            _data = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Set, currentDataSelection, _queryParameters) as IList<SetData>;
        }
    }
}
