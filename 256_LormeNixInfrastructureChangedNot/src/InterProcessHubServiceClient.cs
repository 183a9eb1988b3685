using System;
using Guid = System.Guid;
using LormeNix.Infrastructure.NotifyChangeService;
using CommunicationState = System.ServiceModel.CommunicationState;
using Binding = System.ServiceModel.Channels.Binding;
using DuplexClientBase = System.ServiceModel.DuplexClientBase<LormeNix.Infrastructure.NotifyChangeService.IInterProcessHubService>;
using EndpointAddress = System.ServiceModel.EndpointAddress;
using InstanceContext = System.ServiceModel.InstanceContext;
using System.Diagnostics;
using System.ServiceModel;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Proxy for Service Client
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class InterProcessHubServiceClient : DuplexClientBase, IInterProcessHubService
    {
        /// <summary>
        /// Create InterProcessHubServiceClient
        /// </summary>
        /// <param name="callbackInstance">Call back Instance</param>
        public InterProcessHubServiceClient(InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        /// <summary>
        /// Create InterProcessHubServiceClient
        /// </summary>
        /// <param name="callbackInstance">Call back Instance</param>
        /// <param name="endpointConfigurationName">Configuration for Endpoint</param>
        public InterProcessHubServiceClient(InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// Create InterProcessHubServiceClient
        /// </summary>
        /// <param name="callbackInstance">Call back Instance</param>
        /// <param name="endpointConfigurationName">Configuration for Endpoint</param>
        /// <param name="remoteAddress">Remote Address</param>
        public InterProcessHubServiceClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Create InterProcessHubServiceClient
        /// </summary>
        /// <param name="callbackInstance">Call back Instance</param>
        /// <param name="endpointConfigurationName">Configuration for Endpoint</param>
        /// <param name="remoteAddress">Remote Address</param>
        public InterProcessHubServiceClient(InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Create InterProcessHubServiceClient
        /// </summary>
        /// <param name="callbackInstance">Instance Context for Callback</param>
        /// <param name="binding">Binding for service</param>
        /// <param name="remoteAddress">Remote address</param>
        public InterProcessHubServiceClient(InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        /// <summary>
        /// Notify object changed
        /// <seealso cref="IInterProcessHubService.NotifyObjectChanged"/>
        /// </summary>
        /// <param name="objectId">objectId</param>
        public void NotifyObjectChanged(Guid objectId)
        {
            Channel.NotifyObjectChanged(objectId);
        }

        /// <summary>
        /// Register this process as client with host
        /// <seealso cref="IInterProcessHubService.RegisterAsClient"/>
        /// </summary>
        /// <param name="processId">Process Id of this client</param>
        public void RegisterAsClient(int processId)
        {
            Channel.RegisterAsClient(processId);
        }

        /// <summary>
        /// Unregister from set of clients registered with host
        /// <seealso cref="IInterProcessHubService.UnregisterAsClient"/>
        /// </summary>
        public void UnregisterAsClient()
        {
            Channel.UnregisterAsClient();
        }

        /// <summary>
        /// Notify object is being viewed
        /// <seealso cref="IInterProcessHubService.NotifyObjectView"/>
        /// </summary>
        /// <param name="objectId">Object</param>
        /// <param name="processId">Process Id of this process</param>
        public void NotifyObjectView(Guid objectId, int processId)
        {
            Channel.NotifyObjectView(objectId, processId);
        }

        /// <summary>
        /// Ask host to start a process with arguments
        /// <seealso cref="IInterProcessHubService.StartProcess"/>
        /// </summary>
        /// <param name="filename">File name of the process to be started</param>
        /// <param name="arguments">Arguments of the process to be started</param>
        /// <returns>Process Id of the started process</returns>
        public int StartProcess(string filename, string arguments)
        {
            return Channel.StartProcess(filename, arguments);
        }

        /// <summary>
        /// Ask host to end a pprocess
        /// <seealso cref="IInterProcessHubService.EndProcess"/>
        /// </summary>
        /// <param name="processId">Process Id of the process to be killed</param>
        public void EndProcess(int processId)
        {
            Channel.EndProcess(processId);
        }

        /// <summary>
        /// Ask host to activate a pprocess
        /// <seealso cref="IInterProcessHubService.ActivateProcess"/>
        /// </summary>
        /// <param name="processId">Process Id of the process to be activated</param>
        public void ActivateProcess(int processId)
        {
            Channel.ActivateProcess(processId);
        }

    }
}
