namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Management.Reporting.Entities.DataItems;
    using LormeNix.Reporting.ReportEngine.Attributes;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.DataProvider;

    /// <summary>
    /// Provides setup to the OTReferenceHistoryResult
    /// </summary>
    [CommandName("OT Reference History")]
    [CategoryResourceKey("Command_Category_Project")]
    public class OTReferenceHistoryResult : LormeNixDataResult
    {
        /// <summary>
        /// Starts as an empty list so that GetRecordData returns false at once for schema-only
        /// requests.
        /// </summary>
        private IList<OTReferenceHistoryData> _data;

        #region "Creation Methods"
        /// <summary>
        /// Creates an instance of the OTReferenceHistoryResult class.
        /// </summary>
        /// <param name="dataProvider">Management output data provider.</param>
        /// <param name="command">The output command from the class library.</param>
        /// <param name="schemaOnly">True if only the schema has been requested.</param>
        /// <param name="currentDataSelection">List of item IDs to use as the scope.</param>
        /// <returns>OT reference history result.</returns>
        public static OTReferenceHistoryResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new OTReferenceHistoryResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);

            return result;
        }

        private OTReferenceHistoryResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<OTReferenceHistoryData>();

            // This result takes no query parameters, so its field list is fixed and the command is
            // not read here.
            DefineFields(command);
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
            // CurrentRecord is incremented before this test, so the first row is index 0 only if
            // it starts at -1; a null list returns false.
            if (_data != null && this.CurrentRecord < _data.Count)
            {
                OTReferenceHistoryData dataRow = _data[this.CurrentRecord];
                this.FieldData.Clear();

                // Add data to FieldData for each of the fields
                FieldData.Add(dataRow.OTId);
                // Values are added by position and must follow the order of the AddField calls:
                // OTID, OTStatus, OTRef.
                FieldData.Add(dataRow.Status);
                FieldData.Add(dataRow.Reference);

                return true;
            }

            return false;
        }
        #endregion

        private void DefineFields(LormeNixOutputCommand command)
        {
            // These three fields must stay in the same order as the values written in
            // GetRecordData.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OTID", "OTRefField_OTId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "OTStatus", "OTRefField_Status");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "OTRef", "OTRefField_Reference");
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            this.CreateEmptyData();
            if (schemaOnly)
            {
                return;
            }

            // This uses its own loader instead of GetReportingDataSet, and passes only the
            // selection with no query parameters.
            _data = DataProviderManagerBC.Instance.GetOTRefHistoryDataSet(currentDataSelection);
        }
    }
}
