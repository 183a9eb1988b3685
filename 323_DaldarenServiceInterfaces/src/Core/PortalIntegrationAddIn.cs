using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The portal add-in that the program loads by name (part 285's <c>PortalIntegration</c>):
    /// log-on to a portal, its jobs and their documents.
    /// </summary>
    public interface IPortalIntegrationAddIn
    {
        bool HasLoggedIn { get; }

        string CurrentPortalURL { get; }

        bool Login(string portalAddress, string username, string password);

        byte[] GetDocumentData(int docID);

        bool SaveDocumentData(int docID, string fileName, string comments, byte[] data);

        Dictionary<int, string> GetJobs();

        Dictionary<int, string> GetDocumentsForJob(int jobID);
    }
}
