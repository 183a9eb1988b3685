/*
 * Handles a request to create a system managed invoice group. It passes the task's path and job
 * type to the job import API's ImportJob and returns the results that call gives back.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class CreateSystemManagedInvoiceGroupHandler : BaseMessageHandler<CreateSystemManagedInvoiceGroupTask,
                                                                             CreateSystemManagedInvoiceGroupResult> {
        protected override CreateSystemManagedInvoiceGroupResult ProcessMessage(
                CreateSystemManagedInvoiceGroupTask task) {
            CreateSystemManagedInvoiceGroupResult result = new CreateSystemManagedInvoiceGroupResult();

            var api = ManagementAPIFactory.Create<IManagementJobImportAPI>();

            // The results are stored as the sequence the API returned, without being copied into
            // an array.
            result.Results = api.ImportJob(task.Path, task.Type);

            return result;
        }
    }
}
