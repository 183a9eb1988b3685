using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.Services.DeliveryServiceCallback;

namespace LormeNix.Reporting.Services.DeliveryService
{
    /// <summary>
    /// Contains the callback functions that are implemented by the client.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IDeliveryServiceCallback))]
    [LormeNix.Infrastructure.BaseClasses.NetDataContract]
    public interface IDeliveryService
    {
        /// <summary>
        /// Server callback to add job to the delivery job list.
        /// </summary>
        /// <param name="scheme">The output scheme.</param>
        /// <param name="context">The output context.</param>
        /// <param name="instructions">The print jobs.</param>
        /// <param name="textActivePreviewSessionId">Id of session to which connection to GUI should be established to show progress in terms of preview of report(s) that are currently being prepared.</param>
        /// <param name="clientEnvironment">The client environment.</param>
        [OperationContract(IsOneWay = true)]
        void AddJob(OutputScheme scheme, Context context, ReadOnlyCollection<BaseInstruction> instructions, System.Guid textActivePreviewSessionId, ClientEnvironment clientEnvironment);

        /// <summary>
        /// Server callback to get the list of jobs in DeliveryService queue.
        /// </summary>
        [OperationContract]
        List<DeliveryJob> GetDeliveryJobList();

        /// <summary>
        /// Retries the specified list of jobs to finish their delivery.
        /// </summary>
        /// <param name="jobIds">The list of job identifiers.</param>
        [OperationContract(IsOneWay = true)]
        void RetryJobs(List<System.Guid> jobIds);

        [OperationContract(IsOneWay = true)]
        void CompleteDeliveryJobs(List<System.Guid> jobIds);

        /// <summary>
        /// Delete job from the delivery job list.
        /// </summary>
        /// <param name="jobIds">The list of jobs to delete.</param>
        [OperationContract(IsOneWay = true)]
        void DeleteJobs(List<System.Guid> jobIds);

        /// <summary>
        /// Starts the DeliveryService.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StartQueue();

        /// <summary>
        /// Pause the DeliveryService.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PauseQueue();

        /// <summary>
        /// Get the status whether the queues are started.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool IsQueueStarted();

        /// <summary>
        /// Register the client to receive callbacks.
        /// </summary>
        /// <param name="clientBaseAddress">Client callback base address.</param>
        [OperationContract(IsOneWay = true)]
        void RegisterClient(string clientBaseAddress, bool isQueueManager);

        /// <summary>
        /// Unregister the client not to receive callbacks anymore.
        /// </summary>
        /// <param name="clientBaseAddress">The client address.</param>
        [OperationContract(IsOneWay = true)]
        void UnregisterClient(string clientBaseAddress);

        /// <summary>
        /// Sends a signal to the DeliverService that the client is still alive.
        /// </summary>
        /// <param name="clientBaseAddress">The client base address.</param>
        [OperationContract(IsOneWay = true)]
        void KeepAlive(string clientBaseAddress);
    }

    [ServiceContract]
    [LormeNix.Infrastructure.BaseClasses.NetDataContract]
    public interface IQueueManager
    {
        /// <summary>
        /// Executes the post processing command.
        /// </summary>
        /// <param name="commandInfo">The command information.</param>
        [OperationContract(IsOneWay = false)]
        bool ExecutePostProcessingCommand(PostProcessCommandInfo commandInfo);

        /// <summary>
        /// Executes the staging area command.
        /// </summary>
        /// <param name="commandInfo">The command information.</param>
        [OperationContract(IsOneWay = false)]
        void ExecuteStagingAreaCommand(ref StagingAreaCommandInfo commandInfo);

        [OperationContract(IsOneWay = true)]
        void KeepAlive();
    }
}
