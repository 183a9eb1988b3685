/*
 * Defines the duplex WCF contracts: a session-required hub contract whose operations are mostly
 * one-way, and the callback contract the hub uses to push change and view notifications back to
 * clients.
 */
using System;
using System.ServiceModel;

namespace LormeNix.Infrastructure.NotifyChangeService
{
    /// <summary>
    /// The required session gives each client the per-session service instance used as a registry
    /// key, and CallbackContract lets the service obtain INotifyObjectChanged.
    /// </summary>
    [ServiceContract(ConfigurationName = "IInterProcessHubService", SessionMode = SessionMode.Required, CallbackContract = typeof(INotifyObjectChanged))]
    public interface IInterProcessHubService
    {
        [OperationContract(IsOneWay = true)]
        void NotifyObjectChanged(Guid objectId);

        [OperationContract(IsOneWay = true)]
        void RegisterAsClient(int processId);

        [OperationContract(IsOneWay = true)]
        void UnregisterAsClient();

        [OperationContract(IsOneWay = true)]
        void NotifyObjectView(Guid objectId, int processId);

        /// <summary>
        /// This is the only request-reply operation, so the caller waits for the new process id.
        /// </summary>
        [OperationContract]
        int StartProcess(string filename, string arguments);

        [OperationContract(IsOneWay = true)]
        void EndProcess(int processId);

        [OperationContract(IsOneWay = true)]
        void ActivateProcess(int processId);
    }

    public interface INotifyObjectChanged
    {
        [OperationContract(IsOneWay = true)]
        void OnNotifyObjectChanged(Guid objectId);

        [OperationContract(IsOneWay = true)]
        void OnNotifyObjectView(Guid objectId, int processId);
    }
}
