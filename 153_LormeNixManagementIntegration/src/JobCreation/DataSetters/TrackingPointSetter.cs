/*
 * Marks a structure-level tracking point complete for each given structure and dates it from the
 * structure's delivery date in the order data. It first matches each structure to its order entry
 * by reference and fills in the entry's id and missing delivery date. It then loads the structure
 * tracking points for those ids and submits a completed copy of each through the tracking point
 * manager. Every failed completion is folded into one error Result, and the keyed structure data
 * is returned either way.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.Management.Integration.JobCreation.DataSetters
{
    public class TrackingPointSetter : ITrackingPointSetter
    {
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;

        public TrackingPointSetter(ITrackingPointManagerBC trackingPointManagerBC)
        {
            _trackingPointManagerBC = trackingPointManagerBC;
        }

        public (Result, Dictionary<long, StructureData>) SetStructureTrackingPoints(
            IEnumerable<Structure> structures, OrderTransactionData orderTransactionData, User currentlyLoggedInUser, IReportingHeadlessProcessingApi reportingHeadlessApi)
        {
            // Combined with &= rather than &&, so every tracking point is still submitted after
            // one fails.
            var structureTrackingPointsSetResult = true;

            var structuresDictionary = new Dictionary<long, StructureData>();
            var structureDbIds = new List<long>();
            var result = new Result();

            foreach (var structure in structures)
            {
                structureDbIds.Add(structure.DatabaseId.Value);
                // First throws if no order entry has a matching StructureReference. If two
                // structures share a database id, the later one overwrites the entry, while the id
                // is added to the list twice.
                structuresDictionary[structure.DatabaseId.Value] =
                    orderTransactionData.Structures.First(s => s.StructureReference == structure.Reference);
                structuresDictionary[structure.DatabaseId.Value].StructureId = structure.DatabaseId.Value;

                if (!structuresDictionary[structure.DatabaseId.Value].DeliveryDate.HasValue)
                {
                    // Local time is stored here and is converted with ToUniversalTime when it is
                    // applied to the tracking point.
                    structuresDictionary[structure.DatabaseId.Value].DeliveryDate = System.DateTime.Now;
                }
            }

            var trackingPointMessenger = new NonUITrackingPointMessenger(_trackingPointManagerBC);

            // One history list and one context builder are shared by every completion call in the
            // loop.
            List<HistoryRecord> historyRecords = new List<HistoryRecord>();
            var reportingContextBuilder = new ReportingContextBuilder();
            foreach (var structureTrackingPoint in GetStructureTrackingPoints(structureDbIds))
            {
                // The clone carries the new state, and the untouched original is passed alongside
                // it as the prior state.
                var clonedStructureTrackingPoint = (TrackingPoint)structureTrackingPoint.Clone();
                clonedStructureTrackingPoint.IsCompleted = true;
                // OwnerDbId must be one of the structure ids collected above, or the indexer
                // throws KeyNotFoundException.
                clonedStructureTrackingPoint.TrackingPointDate = structuresDictionary[structureTrackingPoint.OwnerDbId].DeliveryDate.Value.ToUniversalTime();
                // With no user, PersonnelId keeps whatever value was cloned from the original.
                if (currentlyLoggedInUser != null)
                {
                    clonedStructureTrackingPoint.PersonnelId = currentlyLoggedInUser.PersonnelId;
                }
                structureTrackingPointsSetResult &= (_trackingPointManagerBC.SetTrackingPointCompletion(
                    trackingPointMessenger, clonedStructureTrackingPoint, structureTrackingPoint, historyRecords, reportingHeadlessApi, reportingContextBuilder, true, false));
            }

            if (!structureTrackingPointsSetResult)
            {
                result = ResultHelper.CreateErrorMessage(Resource.CreateJobPrototype_Error_StructureTP);
            }

            // The structure data is returned even when the Result holds the error.
            return (result, structuresDictionary);
        }

        /// <summary>
        /// Queries the AP definition first and falls back to the NA definition only when the first
        /// query returns nothing.
        /// </summary>
        private IEnumerable<TrackingPoint> GetStructureTrackingPoints(List<long> structureDbIds)
        {
            var trackingPoints =
                _trackingPointManagerBC.GetTrackingPointsByConfigureTrackingPointId(
                    structureDbIds, BusinessObjectType.Structure,
                    TrackingPointDefinitionIds.StructureTrackingPoint_RequestedDeliveryDateId_AP);

            if (!trackingPoints.Any())
            {
                trackingPoints =
                    _trackingPointManagerBC.GetTrackingPointsByConfigureTrackingPointId(
                        structureDbIds, BusinessObjectType.Structure,
                        TrackingPointDefinitionIds.StructureTrackingPoint_RequestedDeliveryDateId_NA);
            }

            return trackingPoints;
        }
    }
}
