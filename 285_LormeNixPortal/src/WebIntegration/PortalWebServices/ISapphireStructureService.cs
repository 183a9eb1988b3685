namespace LormeNix.Portal.WebIntegration.PortalWebServices {
    using System;
    

    /// <summary>
    /// Provides the contracts for the Sapphire Structure Service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PortalWebServices.ISapphireStructureService")]
    public interface ISapphireStructureService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/Login", ReplyAction="http://tempuri.org/ISapphireStructureService/LoginResponse")]
        bool Login(string username, string password);

        /// <summary>
        /// Get jobs from Portal
        /// </summary>
        /// <returns>Returns a Dictionary with the Job ID and its Name</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/GetJobs", ReplyAction="http://tempuri.org/ISapphireStructureService/GetJobsResponse")]
        System.Collections.Generic.Dictionary<int, string> GetJobs();

        /// <summary>
        /// Get documents from Portal
        /// </summary>
        /// <returns>Returns a Dictionary with the Document ID and its Name</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/GetDocuments", ReplyAction="http://tempuri.org/ISapphireStructureService/GetDocumentsResponse")]
        System.Collections.Generic.Dictionary<int, string> GetDocuments(int jobId);
        
        /// <summary>
        /// Get a document
        /// </summary>
        /// <param name="docId">The document ID</param>
        /// <returns>The document data</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/GetDocument", ReplyAction="http://tempuri.org/ISapphireStructureService/GetDocumentResponse")]
        byte[] GetDocument(int docId);
        
        /// <summary>
        /// Save a document
        /// </summary>
        /// <param name="docId">The document ID</param>
        /// <param name="comments">The user comments</param>
        /// <param name="data">The document data</param>
        /// <param name="fileName">The file name</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/SaveDocument", ReplyAction="http://tempuri.org/ISapphireStructureService/SaveDocumentResponse")]
        int SaveDocument(int docId, string comments, byte[] data, string fileName);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/LockDocument", ReplyAction="http://tempuri.org/ISapphireStructureService/LockDocumentResponse")]
        bool LockDocument(int docId, string lockComment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/GetWorkflows", ReplyAction="http://tempuri.org/ISapphireStructureService/GetWorkflowsResponse")]
        System.Collections.Generic.Dictionary<int, string> GetWorkflows(int docId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISapphireStructureService/StartWorkflow", ReplyAction="http://tempuri.org/ISapphireStructureService/StartWorkflowResponse")]
        bool StartWorkflow(int docId, int wfId);
    }
}
