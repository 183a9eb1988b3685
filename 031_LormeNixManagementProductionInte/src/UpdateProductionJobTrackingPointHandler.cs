/*
 * Updates a tracking point on a whole group by passing every task field, including nulls for unset
 * optional values, to the production API's UpdateProductionJobTrackingPoint. It returns the API's
 * boolean outcome.
 */
namespace LormeNix.Management.ProductionIntegration {
    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class UpdateProductionJobTrackingPointHandler : BaseMessageHandler<UpdateProductionJobTrackingPointTask,
                                                                               UpdateProductionJobTrackingPointResult>
    {
        protected override UpdateProductionJobTrackingPointResult ProcessMessage(
            UpdateProductionJobTrackingPointTask task) {
            UpdateProductionJobTrackingPointResult result = new UpdateProductionJobTrackingPointResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // The nullable IsComplete and DateTimeSetting values go through as they are, so null
            // handling is left to the API. The final argument is fixed at true.
            result.Result = api.UpdateProductionJobTrackingPoint(task.GroupType, task.GroupId,
                                                                  task.ProductionTrackingPointId, task.IsComplete,
                                                                  task.DateTimeSetting, task.SelectionText,
                                                                  task.TextEntry, true);

            return result;
        }
    }
}
