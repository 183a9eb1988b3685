#pragma warning disable 1591

namespace LormeNix.Reporting.Services.DeliveryService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class DeliveryServiceClient : System.ServiceModel.DuplexClientBase<LormeNix.Reporting.Services.DeliveryService.IDeliveryService>, LormeNix.Reporting.Services.DeliveryService.IDeliveryService {
        
        public DeliveryServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }

        public DeliveryServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public DeliveryServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        public DeliveryServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public DeliveryServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        public delegate void StateChangedEventHandler(System.ServiceModel.CommunicationState newState);
        
        private event StateChangedEventHandler StateChangedInternal;

        public event StateChangedEventHandler StateChanged
        {
            add
            {
                if (this.StateChangedInternal == null)
                {
                    this.AddStateListeners();
                }

                this.StateChangedInternal += value;
            }
            remove
            {
                this.StateChangedInternal -= value;

                if (this.StateChangedInternal == null)
                {
                    this.RemoveStateListeners();
                }
            }
        }

        public void AddJob(LormeNix.Reporting.BusinessEntities.Output.OutputScheme scheme, LormeNix.Reporting.BusinessEntities.OutputContext.Context context, System.Collections.ObjectModel.ReadOnlyCollection<LormeNix.Reporting.BusinessEntities.DataCollation.BaseInstruction> instructions, System.Guid textActivePreviewSessionId, LormeNix.Reporting.BusinessEntities.Output.ClientEnvironment clientEnvironment) {
            base.Channel.AddJob(scheme, context, instructions, textActivePreviewSessionId, clientEnvironment);
        }
        
        public System.Collections.Generic.List<LormeNix.Reporting.BusinessEntities.Output.DeliveryJob> GetDeliveryJobList() {
            return base.Channel.GetDeliveryJobList();
        }
        
        public void RetryJobs(System.Collections.Generic.List<System.Guid> jobIds) {
            base.Channel.RetryJobs(jobIds);
        }
        
        public void CompleteDeliveryJobs(System.Collections.Generic.List<System.Guid> jobIds) {
            base.Channel.CompleteDeliveryJobs(jobIds);
        }
        
        public void DeleteJobs(System.Collections.Generic.List<System.Guid> jobIds) {
            base.Channel.DeleteJobs(jobIds);
        }
        
        public void StartQueue() {
            base.Channel.StartQueue();
        }
        
        public void PauseQueue() {
            base.Channel.PauseQueue();
        }
        
        public bool IsQueueStarted() {
            return base.Channel.IsQueueStarted();
        }
        
        public void RegisterClient(string clientBaseAddress, bool isQueueManager) {
            base.Channel.RegisterClient(clientBaseAddress, isQueueManager);
        }
        
        public void UnregisterClient(string clientBaseAddress) {
            base.Channel.UnregisterClient(clientBaseAddress);
        }
        
        public void KeepAlive(string clientBaseAddress) {
            base.Channel.KeepAlive(clientBaseAddress);
        }

        private void AddStateListeners()
        {
            this.InnerChannel.Opening += new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Opened += new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Faulted += new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Closing += new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Closed += new System.EventHandler(this.OnStateChanged);
        }

        private void RemoveStateListeners()
        {
            this.InnerChannel.Opening -= new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Opened -= new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Faulted -= new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Closing -= new System.EventHandler(this.OnStateChanged);
            this.InnerChannel.Closed -= new System.EventHandler(this.OnStateChanged);
        }

        private void OnStateChanged(object sender, System.EventArgs e)
        {
            if (this.StateChangedInternal != null)
            {
                this.StateChangedInternal(this.State);
            }
        }
    }
}
#pragma warning restore 1591
