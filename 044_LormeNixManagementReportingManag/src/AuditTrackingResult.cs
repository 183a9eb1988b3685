/*
 * Produces the "Audit Tracking" report. The constructor registers ten fixed columns,
 * ProcessCommand loads the audit entries unless only the schema is wanted, and GetRecordData
 * returns them one row per call with the values in column order.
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
    [CommandName("Audit Tracking")]
    [CategoryResourceKey("Command_Category_Project")]
    public class AuditTrackingResult : LormeNixDataResult
    {
        /// <summary>
        /// Starts as an empty list, so a schema-only result yields no rows; in a full run it is
        /// replaced by the fetched set.
        /// </summary>
        private IList<AuditTrackingData> _data;

        /// <summary>
        /// Creates the result of this command by passing the data count objects
        /// </summary>
        public static AuditTrackingResult Create(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            var result = new AuditTrackingResult(dataProvider, command);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private AuditTrackingResult(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command)
            : base(dataProvider)
        {
            _data = new List<AuditTrackingData>();
            DefineFields(command);
        }

        /// <summary>
        /// Return the data for the current record
        /// </summary>
        public override bool GetRecordData()
        {
            // Advance first, then read. The null check covers a fetch result that was not an
            // IList<AuditTrackingData>; in that case no rows are returned.
            CurrentRecord++;
            if (_data != null && CurrentRecord < _data.Count)
            {
                AuditTrackingData auditTracking = _data[CurrentRecord];
                FieldData.Clear();
                // Ten values follow in the same order as the AddField calls in DefineFields, so
                // each lands under its column, for example Id under AuditTrackingId and Reason
                // last.
                FieldData.Add(auditTracking.Id);
                FieldData.Add(auditTracking.OwnerId);
                FieldData.Add(auditTracking.OwnerType);
                FieldData.Add(auditTracking.FacilityId);
                FieldData.Add(auditTracking.EventTime);
                FieldData.Add(auditTracking.Description);
                FieldData.Add(auditTracking.UserName);
                FieldData.Add(auditTracking.OldValue);
                FieldData.Add(auditTracking.NewValue);
                FieldData.Add(auditTracking.Reason);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Defines the columns for this command
        /// </summary>
        private void DefineFields(LormeNixOutputCommand command)
        {
            // The command is not consulted, so this column list is the same for every run. Both
            // identifiers are long, FacilityId is a Guid, EventTime is a DateTime and the
            // remaining columns are strings.
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "AuditTrackingId", "AuditTrackingField_Id");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(long), "OwnerId", "AuditTrackingField_OwnerId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType), "OwnerType", "AuditTrackingField_OwnerType");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(Guid), "FacilityId", "AuditTrackingField_FacilityId");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(DateTime), "EventTime", "AuditTrackingField_EventTime");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Description", "AuditTrackingField_Description");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "UserName", "AuditTrackingField_UserName");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "OldValue", "AuditTrackingField_OldValue");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "NewValue", "AuditTrackingField_NewValue");
            DataProviderManagerBC.Instance.AddField(FieldNames, FieldTypes, FieldDescriptions, FieldDisplayNames, typeof(string), "Reason", "AuditTrackingField_Reason");
        }

        /// <summary>
        /// Evaluates the command and prepares the DataContainer
        /// per Record, this class will process the command to create a dataset.
        /// the query result will then iterate through the data in the date set on a per row basis.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // CreateEmptyData runs in both modes, and only a full run fetches data. The as cast
            // leaves _data null when the returned set has another type, and GetRecordData then
            // reports no rows.
            CreateEmptyData();
            if (!schemaOnly)
            {
                _data = DataProviderManagerBC.Instance.GetAuditTrackingDataSet(ReportingDataSetsEnum.AuditTrackings, currentDataSelection) as IList<AuditTrackingData>;
            }
        }
    }
}
