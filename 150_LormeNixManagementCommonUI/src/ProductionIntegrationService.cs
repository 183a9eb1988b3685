/*
 * Sends production-group info, cutting-scheme and assembly-station requests to production
 * messaging endpoints, and does nothing unless the production-exchange license is held. Each
 * request goes to a queue name taken from a facility's production registration. The group ids for
 * group-info requests are extracted from several source shapes: a trackable entity, a DataTable
 * read with gadget settings, a plain id list, or scheduled or unscheduled calendar collections.
 * Endpoints are started on demand with the configurator's configuration just before sending.
 * Failures while sending group info are logged and swallowed rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.Management.Common.UI.ManagementHandlers;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;

namespace LormeNix.Management.Common.UI
{
    public class ProductionIntegrationService : IProductionIntegrationService
    {
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly IProductionRegistrationManagerBC _productionRegistrationManagerBC;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly IEndpointConfigurator _endpointConfigurator;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly IManagementLicenseManager _licenseManager;

        /// <summary>
        /// Attribute metadata ids that count as production values; HasProductionValues matches
        /// these against the attributes of a collection's first entry.
        /// </summary>
        private List<Guid> _productionValueMetadataIds = new List<Guid>
        {
            Metadata.StructureProductionBuiltColumn,
            Metadata.StructureProductionCutColumn,
            Metadata.StructureProductionNominalVolumeAssembled,
            Metadata.StructureProductionPiecesCut,
            Metadata.StructureProductionTotalNominalVolume,
            Metadata.StructureProductionTotalPieces,
            Metadata.GroupProductionBuiltColumn,
            Metadata.GroupProductionCutColumn,
            Metadata.GroupProductionNominalVolumeAssembled,
            Metadata.GroupProductionPiecesCut,
            Metadata.GroupProductionTotalNominalVolume,
            Metadata.GroupProductionTotalPieces
        };

        public ProductionIntegrationService(IFacilityManagerBC facilityManagerBC, IProductionRegistrationManagerBC productionRegistrationManagerBC, IEndpointConfigurator endpointConfigurator, IGroupManagerBC groupManagerBC, IScheduledEntityManagerBC scheduledEntityManagerBC, IManagementLicenseManager licenseManager)
        {
            _facilityManagerBC = facilityManagerBC;
            _productionRegistrationManagerBC = productionRegistrationManagerBC;
            _endpointConfigurator = endpointConfigurator;
            _groupManagerBC = groupManagerBC;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Expression-bodied, so the license manager is asked again on every access instead of the
        /// answer being cached.
        /// </summary>
        private bool IsProductionExchangeLicensed => _licenseManager.IsLicensedForProductionExchange;

        /// <summary>
        /// Returns an empty string when unlicensed. If no active facility has the given id, the
        /// first active facility is used instead (id not among [A, B] gives A's queue); with no
        /// active facilities the facility is null and the result is empty.
        /// </summary>
        public string GetProductionQueue(Guid manufacturingFacilityId)
        {
            var productionQueue = string.Empty;

            if (IsProductionExchangeLicensed)
            {
                var facilities = _facilityManagerBC.GetActiveFacilities(true);
                var facility = facilities.FirstOrDefault(x => x.Id == manufacturingFacilityId) ?? facilities.FirstOrDefault();
                productionQueue = GetProductionQueue(facility);
            }

            return productionQueue;
        }

        /// <summary>
        /// Resolves a single queue for the given facility and sends one request to it. If no group
        /// ids are found, nothing is sent and no queue lookup happens.
        /// </summary>
        public async Task SendProductionGroupInfoRequest(Guid manufacturingFacilityId, GroupProductionEndpoint endpoint, object groupIdSource, UserSelectedGadget settings = null)
        {
            if (!IsProductionExchangeLicensed)
            {
                return;
            }

            var groupIds = GetGroupIdsFromItemSource(groupIdSource, settings);

            if (groupIds.Any())
            {
                var productionQueue = GetProductionQueue(manufacturingFacilityId);
                await SendProductionGroupInfoRequest(productionQueue, groupIds, endpoint, groupIdSource, settings);
            }
        }

        /// <summary>
        /// Broadcasts to every active facility that has a production registration. Group ids are
        /// computed once, and requests are awaited one facility at a time in the order the
        /// facilities were returned.
        /// </summary>
        public async Task SendProductionGroupInfoRequest(GroupProductionEndpoint endpoint, object groupIdSource, UserSelectedGadget settings = null)
        {
            if (!IsProductionExchangeLicensed)
            {
                return;
            }

            var groupIds = GetGroupIdsFromItemSource(groupIdSource, settings);

            if (groupIds.Any())
            {
                var facilities = _facilityManagerBC.GetActiveFacilities(true);
                // This filter matches the registration check in GetProductionQueue(Facility), so
                // each facility in the loop can yield a registration queue.
                var prodFacilities = facilities.Where(x => x.ProductionRegistrationDatabaseId != null);

                foreach (var facility in prodFacilities)
                {
                    var productionQueue = GetProductionQueue(facility);
                    await SendProductionGroupInfoRequest(productionQueue, groupIds, endpoint, groupIdSource, settings);
                }
            }
        }

        /// <summary>
        /// StartEndPoint runs before the license check here, but it checks the license itself, so
        /// when unlicensed neither the start nor the send happens.
        /// </summary>
        public async Task SendCuttingSchemeRequest(Guid manufacturingFacilityId, CuttingSchemeEndpoint endpoint)
        {
            await StartEndPoint(endpoint);

            if (IsProductionExchangeLicensed)
            {
                await endpoint.SendCuttingSchemeRequest(GetProductionQueue(manufacturingFacilityId));
            }
        }

        public async Task SendAssemblyStationsRequest(Guid manufacturingFacilityId, WorkStationEndpoint endpoint)
        {
            await StartEndPoint(endpoint);

            if (IsProductionExchangeLicensed)
            {
                await endpoint.SendAssemblyStationsRequest(GetProductionQueue(manufacturingFacilityId));
            }
        }

        /// <summary>
        /// A production group contributes its own id only when it is QueuedForProduction or
        /// InProduction. A structure contributes all of its production groups without checking
        /// status. Any other type, or null, gives an empty list. DatabaseId is read with .Value, so
        /// an entry without one throws InvalidOperationException.
        /// </summary>
        public List<long> GetGroupIdsFromTrackableEntity(ITrackableEntity trackableEntity)
        {
            var groupIds = new List<long>();

            if (trackableEntity is StructureProductionGroup prodGroup)
            {
                if (prodGroup.ProductionStatus == ProductionStatus.QueuedForProduction || prodGroup.ProductionStatus == ProductionStatus.InProduction)
                {
                    groupIds.Add(prodGroup.DatabaseId.Value);
                }
            }
            else if (trackableEntity is Structure structure)
            {
                foreach (var group in structure.ProductionGroups)
                {
                    groupIds.Add(group.DatabaseId.Value);
                }
            }

            return groupIds;
        }

        /// <summary>
        /// Only the first entry's attributes are examined. An empty collection makes the
        /// null-conditional chain yield null, and "== true" turns that into false. Types other than
        /// the two calendar collections also return false.
        /// </summary>
        public bool HasProductionValues(object entitiesList)
        {
            if (entitiesList is EnhancedObservableCollection<IScheduledCalendarEntry> scheduledEntities)
            {
                return scheduledEntities.FirstOrDefault()?.AttributesInfoList.Any(a => _productionValueMetadataIds.Any(id => id == a.MetaDataPropertyID)) == true;
            }
            else if (entitiesList is EnhancedObservableCollection<ISchedulableCalendarEntry> unscheduledEntities)
            {
                return unscheduledEntities.FirstOrDefault()?.AttributesInfoList.Any(a => _productionValueMetadataIds.Any(id => id == a.MetaDataPropertyID)) == true;
            }

            return false;
        }

        /// <summary>
        /// Starts the endpoint only when licensed and not already running. If the configurator
        /// reports it is not configured, the method returns and leaves the endpoint not running.
        /// </summary>
        private async Task StartEndPoint(BaseProductionEndpoint endpoint)
        {
            if (IsProductionExchangeLicensed && !endpoint.IsRunning)
            {
                // Load and override the configuration for this endpoint as we can't assume one is configured for this endpoint type
                var config = (EndpointConfig)_endpointConfigurator.GetEndpointConfiguration();
                config.Name = string.Empty;

                if (_endpointConfigurator.IsConfigured())
                {
                    await endpoint.StartAsync(config);
                }
            }
        }

        /// <summary>
        /// Branches on the business object type of the gadget's query model. Structure rows are
        /// keyed by the "ID" column; production-group rows are keyed by "GroupsID". Any other type
        /// yields an empty list. The (long) casts require those columns to hold boxed long values,
        /// otherwise InvalidCastException is thrown. The caller guarantees settings is not null.
        /// </summary>
        private List<long> GetGroupIdsFromDataTable(DataTable dataTable, UserSelectedGadget settings)
        {
            var groupIds = new List<long>();

            if (settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
            {
                foreach (DataRowView dr in dataTable.DefaultView)
                {
                    // Rows are read through the default view, so only rows the view shows are
                    // processed, in the view's order.
                    var rowView = dr;
                    // The status is looked up per structure. Only when that status passes is a
                    // second lookup made for all group ids belonging to the structure.
                    var productionStatus = _groupManagerBC.GetProductionStatusByStructureId((long)rowView.Row["ID"]);

                    if (productionStatus == ProductionStatus.QueuedForProduction || productionStatus == ProductionStatus.InProduction)
                    {
                        var groupIdsByStructure = _groupManagerBC.GetGroupIdsFromStructureId((long)rowView.Row["ID"]);
                        // Group ids from different structures are appended without de-duplication.
                        groupIds.AddRange(groupIdsByStructure.Values);
                    }
                }
            }
            else if (settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
            {
                foreach (DataRowView dr in dataTable.DefaultView)
                {
                    var rowView = dr;
                    var productionStatus = _groupManagerBC.GetProductionStatusByProductionGroupId((long)rowView.Row["GroupsID"]);

                    if (productionStatus == ProductionStatus.QueuedForProduction || productionStatus == ProductionStatus.InProduction)
                    {
                        // For group rows the row's own id is added directly, after passing the
                        // same queued/in-production status test used for structures.
                        groupIds.Add((long)rowView.Row["GroupsID"]);
                    }
                }
            }

            return groupIds;
        }

        /// <summary>
        /// Each entry is cast to ScheduledEntity, so any other IScheduledCalendarEntry
        /// implementation throws InvalidCastException. The owner type and id resolve the trackable
        /// entity, which is then filtered by GetGroupIdsFromTrackableEntity.
        /// </summary>
        private List<long> GetGroupIdsFromScheduledEntities(EnhancedObservableCollection<IScheduledCalendarEntry> scheduledEntities)
        {
            var groupIds = new List<long>();

            foreach (var scheduleEntityGroup in scheduledEntities)
            {
                var scheduleEntity = (ScheduledEntity)scheduleEntityGroup;
                var trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(scheduleEntity.OwnerType, scheduleEntity.OwnerDbId);
                groupIds.AddRange(GetGroupIdsFromTrackableEntity(trackableEntity));
            }

            return groupIds;
        }

        /// <summary>
        /// Mirrors the scheduled version, casting each entry to SchedulableEntity and resolving its
        /// owner in the same way.
        /// </summary>
        private List<long> GetGroupIdsFromUnscheduledEntities(EnhancedObservableCollection<ISchedulableCalendarEntry> unscheduledEntities)
        {
            var groupIds = new List<long>();

            foreach (var unscheduledEntityGroup in unscheduledEntities)
            {
                var unscheduledEntity = (SchedulableEntity)unscheduledEntityGroup;
                var trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(unscheduledEntity.OwnerType, unscheduledEntity.OwnerDbId);
                groupIds.AddRange(GetGroupIdsFromTrackableEntity(trackableEntity));
            }

            return groupIds;
        }

        /// <summary>
        /// Returns an empty string for a null facility or for one without a production
        /// registration; otherwise it returns the registration's Queue.
        /// </summary>
        private string GetProductionQueue(Facility facility)
        {
            if (facility != null)
            {
                if (facility.ProductionRegistrationDatabaseId != null)
                {
                    var productionRegistration = _productionRegistrationManagerBC.Get(facility.ProductionRegistrationDatabaseId.Value);
                    return productionRegistration.Queue;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The first matching type wins, in the order tested. A DataTable with null settings falls
        /// through and yields an empty list. A List&lt;long&gt; is returned as the same instance,
        /// not a copy. Any unrecognised source gives an empty list.
        /// </summary>
        private List<long> GetGroupIdsFromItemSource(object groupIdSource, UserSelectedGadget settings = null)
        {
            var groupIds = new List<long>();

            if (groupIdSource is ITrackableEntity trackableEntity)
            {
                groupIds.AddRange(GetGroupIdsFromTrackableEntity(trackableEntity));
            }
            else if (groupIdSource is DataTable dataTable && settings != null)
            {
                groupIds = GetGroupIdsFromDataTable(dataTable, settings);
            }
            else if (groupIdSource is List<long> ids)
            {
                groupIds = ids;
            }
            else if (groupIdSource is EnhancedObservableCollection<IScheduledCalendarEntry> scheduledEntities)
            {
                groupIds = GetGroupIdsFromScheduledEntities(scheduledEntities);
            }
            else if (groupIdSource is EnhancedObservableCollection<ISchedulableCalendarEntry> unscheduledEntities)
            {
                groupIds = GetGroupIdsFromUnscheduledEntities(unscheduledEntities);
            }

            return groupIds;
        }

        /// <summary>
        /// Any exception from starting or sending is logged at info level and swallowed. Callers
        /// therefore never see the failure, and the multi-facility loop continues with the next
        /// facility.
        /// </summary>
        private async Task SendProductionGroupInfoRequest(string productionQueue, List<long> groupIds, GroupProductionEndpoint endpoint, object groupIdSource, UserSelectedGadget settings = null)
        {
            try
            {
                if (!endpoint.IsRunning)
                {
                    // StartEndPoint can return without starting the endpoint (unlicensed or
                    // unconfigured), and the send below is still attempted.
                    await StartEndPoint(endpoint);
                }

                await endpoint.SendGroupProductionInfoRequest(groupIds, productionQueue);
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteInfo(e.ToString());
            }
        }
    }
}
