using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceModel;
using LormeNix.Portal.WebIntegration.PortalWebServices;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Portal
{
    public class PortalIntegration : IPortalIntegrationAddIn
    {
        /// <summary>
        /// An empty token means no login has succeeded yet; HasLoggedIn depends on this.
        /// </summary>
        private string token = string.Empty;
        private string currentPortalURL = string.Empty;

        private const string EndpointConfigurationName = "WSHttpBinding_ISapphireStructureService";
        private const string TokenName = "Token";
        private const string TokenNameSpace = "Sapphire";
        /// <summary>
        /// Null until Login runs, so the other public methods throw if called before Login.
        /// </summary>
        private SapphireStructureServiceClient client = null;

        public bool HasLoggedIn
        {
            get { return !string.IsNullOrEmpty(this.token); }
        }

        public string CurrentPortalURL
        {
            get { return this.currentPortalURL; }
        }

        public bool Login(string portalAddress, string username, string password)
        {
            try
            {
                // Get the full Portal Server Address
                string portalAddress_Server = portalAddress + "WebserviceSapphire/SapphireStructureService.svc";

                // Release the previous client and forget its session before switching servers
                if (this.client != null)
                {
                    this.client.Abort();
                }
                this.token = string.Empty;
                this.currentPortalURL = string.Empty;

                // Create the Client, must be re-created for each new server
                this.client = new SapphireStructureServiceClient(EndpointConfigurationName, portalAddress_Server);
                // Login sends no token header; it only reads the token the server returns. A reply
                // that says true but carries no token still counts as a failed login.
                using (new OperationContextScope(this.client.InnerChannel))
                {
                    // Show busy
                    Cursor.Current = Cursors.WaitCursor;

                    // Request a Login
                    if (!this.client.Login(username, password))
                    {
                        this.client.Abort();
                        return false;
                    }

                    // Post web service call
                    this.PostWebServiceCall();

                    // Check token value
                    if (string.IsNullOrEmpty(this.token))
                    {
                        this.client.Abort();
                        return false;
                    }

                    // Login Successful
                    this.currentPortalURL = portalAddress;
                }
            }
            catch 
            {
                // Any fault, including a bad address or a missing endpoint configuration, is
                // reported as false. The cursor may stay busy, because PostWebServiceCall is
                // skipped.
                if (this.client != null)
                {
                    this.client.Abort();
                }
                return false;
            }

            return true;
        }

        public byte[] GetDocumentData(int docID)
        {
            // Stays null when the call fails, so null is the only sign of an error to the caller.
            byte[] data = null;
            try
            {
                using (new OperationContextScope(this.client.InnerChannel))
                {
                    // Pre web service call
                    this.PreWebServiceCall();

                    // Retrieve the data
                    data = this.client.GetDocument(docID);

                    // Post web service call
                    this.PostWebServiceCall();
                }
            }
            catch
            {

            }
            return data;
        }

        public bool SaveDocumentData(int docID, string fileName, string comments, byte[] data)
        {
            try
            {
                using (new OperationContextScope(this.client.InnerChannel))
                {
                    // Pre web service call
                    this.PreWebServiceCall();

                    // Save the data
                    this.client.SaveDocument(docID, comments, data, fileName);

                    // Post web service call
                    this.PostWebServiceCall();
                }
            }
            catch 
            {
                return false;
            }

            // Returns false when the save throws; the int that SaveDocument returns is
            // discarded.
            return true;
        }

        public Dictionary<int, string> GetJobs()
        {
            Dictionary<int, string> result;
            // Faults are not caught here, so callers receive the WCF exception directly.
            using (new OperationContextScope(this.client.InnerChannel))
            {
                //Pre-Webservice call
                this.PreWebServiceCall();

                //Available jobs
                result = this.client.GetJobs();

                //Post Webservice call
                this.PostWebServiceCall();
            }
            return result;
        }

        public Dictionary<int, string> GetDocumentsForJob(int jobID)
        {
            Dictionary<int, string> result;
            using (new OperationContextScope(this.client.InnerChannel))
            {
                //Pre-Webservice call
                this.PreWebServiceCall();

                //Available documents
                result = this.client.GetDocuments(jobID);

                //Post Webservice call
                this.PostWebServiceCall();
            }
            return result;
        }

        #region Internal Member Functions

        /// <summary>
        /// Prepare the web service call in the WCF Service
        /// </summary>
        private void PreWebServiceCall()
        {
            // Show busy
            Cursor.Current = Cursors.WaitCursor;

            // Add the token to it
            MessageHeader<string> tk = new MessageHeader<string>(this.token);
            var mh = tk.GetUntypedHeader(TokenName, TokenNameSpace);
            // Each call sends the current token in a "Token" header under the "Sapphire"
            // namespace, read from the scope opened by the caller, so this must run inside an
            // OperationContextScope.
            OperationContext.Current.OutgoingMessageHeaders.Add(mh);
        }

        /// <summary>
        /// Complete the web service call in the WCF Service
        /// </summary>
        private void PostWebServiceCall()
        {
            // Get the token from the web service
            this.token = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(TokenName, TokenNameSpace);

            // Clear the busy
            Cursor.Current = Cursors.Default;
        }

        #endregion
    }
}
