using System.Collections.Generic;
using System.ServiceModel;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.Services.DeliveryServiceCallback
{
    /// <summary>
    /// The calls the delivery service makes back to each connected client.
    /// </summary>
    [ServiceContract]
    public interface IDeliveryServiceCallback
    {
        /// <summary>
        /// A job's delivery status changed.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnDeliveryStatusChanged(DeliveryJob job, DeliveryStatus status);

        /// <summary>
        /// The queue changed: the service's status, whether a job failed, and the jobs queued.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnProcessingQueueChanged(DeliveryServiceStatus status, bool hasFailedJobs, List<DeliveryJob> jobList);

        /// <summary>
        /// Keeps the client's channel open.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnKeepAlive();
    }
}
