namespace LormeNix.Portal.WebIntegration.PortalWebServices {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SapphireStructureServiceClient : System.ServiceModel.ClientBase<ISapphireStructureService>, ISapphireStructureService {
        public SapphireStructureServiceClient() {
        }
        
        public SapphireStructureServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SapphireStructureServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SapphireStructureServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SapphireStructureServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool Login(string username, string password) {
            return base.Channel.Login(username, password);
        }

        public System.Collections.Generic.Dictionary<int, string> GetJobs()
        {
            return base.Channel.GetJobs();
        }

        public System.Collections.Generic.Dictionary<int, string> GetDocuments(int jobId)
        {
            return base.Channel.GetDocuments(jobId);
        }
        
        public byte[] GetDocument(int docId) {
            return base.Channel.GetDocument(docId);
        }
        
        public int SaveDocument(int docId, string comments, byte[] data, string fileName) {
            return base.Channel.SaveDocument(docId, comments, data, fileName);
        }
        
        public bool LockDocument(int docId, string lockComment)
        {
            return base.Channel.LockDocument(docId, lockComment);
        }

        public System.Collections.Generic.Dictionary<int, string> GetWorkflows(int docId)
        {
            return base.Channel.GetWorkflows(docId);
        }
        
        public bool StartWorkflow(int docId, int wfId) {
            return base.Channel.StartWorkflow(docId, wfId);
        }
    }
}
