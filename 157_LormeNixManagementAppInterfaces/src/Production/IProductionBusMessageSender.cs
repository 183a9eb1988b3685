/*
 * Sends production messages to named queues: group transfers, assembly drawing files, delivery
 * date updates and MBA batch list and schedule responses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.DataTransferObjects;
using LormeNix.ProductionShared.DataTransferObjects;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IProductionBusMessageSender
    {
        /// <summary>
        /// The only synchronous send: it returns a Response directly, whereas the others return
        /// Task&lt;Response&gt;.
        /// </summary>
        Response TransferToProduction(
            string productionQueue,
            IEnumerable<GroupDTO> productionData,
            bool autoCreate);

        /// <summary>
        /// Sends to a recipient queue, unlike the other calls, which take a production queue.
        /// </summary>
        Task<Response> TransferAssemblyFiles(
            string recipientQueue,
            IEnumerable<AssemblyDrawingFileImportData> fileData
            );

        /// <summary>
        /// The dictionaries map long IDs to dates.
        /// </summary>
        Task<Response> UpdateRequestedDeliveryDate(string productionQueue, IDictionary<long, System.DateTime> updatedRequestedDeliveryDates);
        Task<Response> UpdateScheduledDeliveryDate(string productionQueue, IDictionary<long, System.DateTime> updatedScheduledDeliveryDates);

        System.Threading.Tasks.Task<Response> SendRequestedMBABatchList(string productionQueue, MBAProductionBatchListResponse mbaProductionBatchListResponse);
        System.Threading.Tasks.Task<Response> SendMBAScheduleDeliveryDates(string productionQueue, MBAProductionScheduledDeliveryDateResponse mbaProductionScheduledDeliveryDateResponse);
    }
}
