/*
 * Produces the "Banding Pack" report of group records. The constructor registers the common group
 * columns, the parent structure ids and the tracking-point columns requested through the command,
 * and fills the query-parameter list that ProcessCommand then passes to the banding-pack fetch.
 * GetRecordData emits one row per call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [CommandName("Banding Pack")]
    [CategoryResourceKey("Command_Category_Project")]
    public class BandingPackResult : LormeNixDataResult
    {
        /// <summary>
        /// Empty until ProcessCommand fetches, so a schema-only result has no rows.
        /// </summary>
        private IList<BandingPackData> _groupData;
        /// <summary>
        /// Filled in DefineFields and reused in ProcessCommand, which is why Create constructs the
        /// result before processing it.
        /// </summary>
        private IList<Tuple<QueryParameterObjectEnum, object>> _queryParameters;
        /// <summary>
        /// Tracking-point names chosen in DefineFields; GetRecordData requests values for exactly
        /// these names.
        /// </summary>
        private IList<string> _trackingPointDefinedFields;

        /// <summary>
        /// Creates the result of this command by passing the data count objects
        /// </summary>
        public static BandingPackResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new BandingPackResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private BandingPackResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _groupData = new List<BandingPackData>();
            _queryParameters = new List<Tuple<QueryParameterObjectEnum, object>>();
            _trackingPointDefinedFields = new List<string>();
            DefineFields(command);
        }

        /// <summary>
        /// Return the data for the current record
        /// </summary>
        public override bool GetRecordData()
        {
            // Advance first, then read; a null list or an index at the end stops the iteration
            // with false.
            CurrentRecord++;
            if (_groupData != null && CurrentRecord < _groupData.Count)
            {
                BandingPackData groupData = _groupData[CurrentRecord];

                // The value order mirrors DefineFields: the common group fields, then StructureId,
                // then the nullable StructureDeliveryGroupId, then the tracking-point values.
                FieldData.Clear();
                DataProviderManagerBC.Instance.AddCommonFieldsDataForGroups(FieldData, groupData);
                FieldData.Add(groupData.StructureId);
                FieldData.Add(groupData.StructureDeliveryGroupId);

                DataProviderManagerBC.Instance.AddDynamicData(FieldData, _trackingPointDefinedFields, groupData.TrackingPointFields);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defines the columns for this command
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            DataProviderManagerBC.Instance.AddCommonFieldsForGroups(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames);
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "StructureId", "ResultField_ParentStructureId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long?), "StructureDeliveryGroupId", "ResultField_ParentStructureDeliveryGroupId");
            // Uses the banding-pack tracking point group. The chosen names go into
            // _trackingPointDefinedFields for GetRecordData, and the parameters go into
            // _queryParameters for the fetch.
            DataProviderManagerBC.Instance.AddQueryParameterFields(command, QueryParameterObjectEnum.BandingPackTrackingPoints, _trackingPointDefinedFields, _queryParameters, FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, false);
        }


        /// <summary>
        /// Evaluates the command and prepares the DataContainer
        /// per Record, this class will process the command to create a dataset.
        /// the query result will then iterate through the data in the date set on a per row basis.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();

            if (schemaOnly)
            {
                return;
            }

            // If the returned set is not an IList<BandingPackData>, the cast gives null and
            // GetRecordData returns false on its first call.
            _groupData = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.BandingPacks, currentDataSelection, _queryParameters) as IList<BandingPackData>;
        }

    }
}
