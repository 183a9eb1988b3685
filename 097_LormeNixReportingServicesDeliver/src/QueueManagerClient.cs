#pragma warning disable 1591

namespace LormeNix.Reporting.Services.DeliveryService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class QueueManagerClient : System.ServiceModel.ClientBase<LormeNix.Reporting.Services.DeliveryService.IQueueManager>, LormeNix.Reporting.Services.DeliveryService.IQueueManager {
        
        public QueueManagerClient() {
        }
        
        public QueueManagerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public QueueManagerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueueManagerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public QueueManagerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public static QueueManagerClient ConfigureQueueManagerConnection(string clientAddress)
        {
            QueueManagerClient queueManagerProxy = null;

            try
            {
                var queueManagerEndpointAddress = new System.ServiceModel.EndpointAddress(clientAddress);
                queueManagerProxy = new QueueManagerClient(LormeNix.Reporting.Services.DeliveryService.Helper.WcfConfigurationHelper.ConfigureClientNetTcpBinding(), queueManagerEndpointAddress);
                LormeNix.Reporting.Services.DeliveryService.Helper.WcfConfigurationHelper.ConfigureDataContractSerializerBehaviour(queueManagerProxy.Endpoint.Contract.Operations);
                queueManagerProxy.Open();
            }
            catch (System.Exception e)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(e);
                return null;
            }

            return queueManagerProxy;
        }

        public bool ExecutePostProcessingCommand(LormeNix.Reporting.BusinessEntities.Output.PostProcessCommandInfo commandInfo) {
            return base.Channel.ExecutePostProcessingCommand(commandInfo);
        }
        
        public void ExecuteStagingAreaCommand(ref LormeNix.Reporting.BusinessEntities.Output.StagingAreaCommandInfo commandInfo) {
            base.Channel.ExecuteStagingAreaCommand(ref commandInfo);
        }
        
        public void KeepAlive() {
            base.Channel.KeepAlive();
        }
    }
}
#pragma warning restore 1591
