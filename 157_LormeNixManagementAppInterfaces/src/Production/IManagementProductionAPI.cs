/*
 * Production job calls: searches and lists of jobs, job details and actuals by group type,
 * tracking points at item, group or owner level, items, third-party references and credentials,
 * calendar units, materials, sending groups to production, delivery dates and production status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IManagementProductionAPI
    {
        IEnumerable<Search> GetProductionJobSearches();

        /// <summary>
        /// Overloads: this one takes a search ID and returns a DataTable; the other takes a
        /// reference and a GroupType and returns JobData.
        /// </summary>
        DataTable GetAvailableProductionJobs(Guid searchId);

        IEnumerable<JobData> GetAvailableProductionJobs(string reference, GroupType groupType, bool includeAllGroups = false);

        /// <summary>
        /// The two detail overloads pick groups by IDs or by structure ID. They share the same
        /// optional flags, and exportType defaults to ExportDataType.Design.
        /// </summary>
        IEnumerable<GroupData> GetProductionJobDetails(GroupType groupType, IEnumerable<long> groupIds, bool includeAllItems = false, bool includePieces = false, bool includeCalendars = false, ExportDataType exportType = ExportDataType.Design, bool useModelFilePath = false);

        IEnumerable<GroupData> GetProductionJobDetails(long structureId, GroupType groupType, bool includeAllItems = false, bool includePieces = false, bool includeCalendars = false, ExportDataType exportType = ExportDataType.Design, bool useModelFilePath = false);

        IEnumerable<PackData> GetProductionJobActuals(GroupType groupType, IEnumerable<long> groupIds);

        /// <summary>
        /// Errors come back through the out array next to the returned details.
        /// </summary>
        IEnumerable<TrackingPointDetail> GetTrackingPointDetails(long jobId, TrackingPointLevel trackingPointLevel, IEnumerable<Guid> trackingPointConfigurationIds, out string[] errors);

		/// <summary>
		/// This overload and the group overload below take the same arguments and differ only in
		/// whether the ID is an item or a group.
		/// </summary>
		bool SetProductionTrackingPoint(long itemId, Guid productionTrackingPointId, string userName, int quantityCompleted,
			DateTime dateTimeCompleted, bool fromproduction = false);
        bool SetProductionGroupTrackingPoint(long groupId, Guid productionTrackingPointId, string userName, int quantityCompleted,
            DateTime dateTimeCompleted, bool fromproduction = false);

        /// <summary>
        /// A third overload, which sets a tracking point by text name and owner ID, with no user or
        /// quantity.
        /// </summary>
        bool SetProductionTrackingPoint(Guid productionTrackingPointId, string TextName, long owner_ID, DateTime dateTimeCompleted);

        /// <summary>
        /// productionTrackingPointId defaults to Guid.Empty.
        /// </summary>
        bool ClearProductionTrackingPoint(long itemId, Guid productionTrackingPointId = new Guid(), bool fromProduction = false);

        /// <summary>
        /// Returns a nullable ID and reports through out isJobLocked whether the job is locked.
        /// </summary>
        long? AddItem(long parentId, string itemDescription, int itemQuantity, decimal itemUnitPrice, out bool isJobLocked);

        bool SetThirdPartyReference(long structureId, string referenceValue);

        string GetThirdPartyCredentialsPath(Guid facilityId);

        /// <summary>
        /// The key is nullable here, while SetThirdPartyCredentialsKey takes a plain Guid.
        /// </summary>
        Guid? GetThirdPartyCredentialsKey(Guid facilityId);

        bool SetThirdPartyCredentialsKey(Guid facilityId, Guid key);

        /// <summary>
        /// isComplete and dateTimeSetting are nullable.
        /// </summary>
        bool UpdateProductionJobTrackingPoint(GroupType groupType, long groupId, Guid productionTrackingPointId, bool? isComplete, DateTime? dateTimeSetting,
            string selectionText, string textEntry, bool fromProduction = false);

        /// <summary>
        /// Errors come back through the out sequence.
        /// </summary>
        bool SetProductionJobCalendarUnits(GroupType groupType, long groupId, string productionCalendarName, decimal calendarUnits, out IEnumerable<string> errors);

        string GetFacilityName(Guid facilityId);

        ItemData[] GetMaterialsItemData(Guid facilityId);

        Response SendProductionGroupsToProductionApplication(string productionQueue, IEnumerable<long> productionGroupIds,
            bool autoCreateProductionProject);

        /// <summary>
        /// productionProjectId is nullable; productionReferences maps long IDs to reference
        /// strings.
        /// </summary>
        bool SetProductionReferences(Dictionary<long, string>  productionReferences, string productionProjectReference, long? productionProjectId);

        /// <summary>
        /// The two delivery date updates are asynchronous and take dictionaries of long IDs to
        /// dates, like the matching calls in IProductionBusMessageSender.
        /// </summary>
        Task<Response> UpdateRequestedDeliveryDate(string productionQueue, IDictionary<long, DateTime> updatedRequestedDeliveryDates);

        Task<Response> UpdateScheduledDeliveryDate(string productionQueue, IDictionary<long, DateTime> updatedScheduledDeliveryDates);

        bool SetProductionStatus(IEnumerable<long> groupIds, ProductionStatus productionStatus);
	}
}
