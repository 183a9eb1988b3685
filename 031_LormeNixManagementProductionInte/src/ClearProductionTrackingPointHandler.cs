/*
 * Handles a request to clear one production tracking point on an item. It calls the production API
 * with the item id and tracking point id, and returns the API's boolean outcome in the reply.
 */
namespace LormeNix.Management.ProductionIntegration {
    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class ClearProductionTrackingPointHandler : BaseMessageHandler<ClearProductionTrackingPointTask,
                                                                            UpdateProductionTrackingPointResult> {
        protected override UpdateProductionTrackingPointResult ProcessMessage(ClearProductionTrackingPointTask task) {
            UpdateProductionTrackingPointResult result = new UpdateProductionTrackingPointResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // Only ItemId and ProductionTrackingPointId are read from the task.
            result.Result = api.ClearProductionTrackingPoint(task.ItemId, task.ProductionTrackingPointId, true);

            return result;
        }
    }
}
