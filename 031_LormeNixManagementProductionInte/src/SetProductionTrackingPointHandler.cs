/*
 * Sets a production tracking point on one item by passing the item id, tracking point id, user
 * name, completed quantity and completion time to the production API. It returns the API's boolean
 * outcome.
 */
namespace LormeNix.Management.ProductionIntegration {
    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class SetProductionTrackingPointHandler : BaseMessageHandler<SetProductionTrackingPointTask,
                                                                        UpdateProductionTrackingPointResult> {
        protected override UpdateProductionTrackingPointResult ProcessMessage(SetProductionTrackingPointTask task) {
            UpdateProductionTrackingPointResult result = new UpdateProductionTrackingPointResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // The final argument is always true here rather than taken from the task.
            result.Result = api.SetProductionTrackingPoint(task.ItemId, task.ProductionTrackingPointId, task.UserName,
                                                            task.QuantityCompleted, task.DateTimeCompleted, true);

            return result;
        }
    }
}
