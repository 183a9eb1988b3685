/*
 * Applies group milestone notifications from the bus to production tracking points. Each
 * milestone's modification type is mapped to a tracking point id. The production API then sets
 * that tracking point on the milestone's group, using the milestone's modified date. Milestones
 * are applied one at a time in list order, and the handler returns true once the loop finishes.
 */
namespace LormeNix.Management.ProductionIntegration.BusHandlers {
    using System;

    using LormeNix.IntegrationMessaging.Messages;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client.BusIntegration;

    public class GroupMilestonesNotificationHandler : BaseBusPayloadHandler<GroupMilestonesNotification> {
        protected override bool ProcessPayload(IIntegrationMessage message, GroupMilestonesNotification payloadData) {
            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            foreach (var milestone in payloadData.Milestones) {
                Guid trackingPointId = MapMilestoneToProductionTrackingPointId(milestone.ModificationTypeId);
                // Each call passes the fixed user name "system" and a quantity of 1 rather than
                // values from the notification.
                api.SetProductionGroupTrackingPoint(milestone.GroupId, trackingPointId, "system", 1, milestone.DateModified, true);
            }

            return true;
        }

        /// <summary>
        /// Maps a milestone type to a tracking point id through a chain of equality tests covering
        /// five types. A type that matches none of them yields Guid.Empty.
        /// </summary>
        private Guid MapMilestoneToProductionTrackingPointId(Guid modificationTypeId) {
            GroupMilestoneType type = GroupMilestoneType.Parse(modificationTypeId);

            if (type == GroupMilestoneType.SetInProcess) {
                return Administration.BusinessLogic.TrackingPoints.TrackingPointFacilityBC.ProductionTrackingPoint_ReleaseToShop;
            }
            else if (type == GroupMilestoneType.CuttingStarted) {
                return Administration.BusinessLogic.TrackingPoints.TrackingPointFacilityBC.ProductionTrackingPoint_AtSaw;
            }
            else if (type == GroupMilestoneType.CuttingComplete) {
                return Administration.BusinessLogic.TrackingPoints.TrackingPointFacilityBC.ProductionTrackingPoint_SawComplete;
            }
            else if (type == GroupMilestoneType.AssemblyStarted) {
                return Administration.BusinessLogic.TrackingPoints.TrackingPointFacilityBC.ProductionTrackingPoint_AtTable;
            }
            else if (type == GroupMilestoneType.AssemblyComplete) {
                return Administration.BusinessLogic.TrackingPoints.TrackingPointFacilityBC.ProductionTrackingPoint_DeliveryOrderComplete;
            }

            return Guid.Empty;
        }
    }
}
