using System;

// Members of the job portal and the material list manager that part 020's file commands read
// (written from their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The document portal a job was checked out from (or checked in to): the portal's address and
    /// the job's document there (0 while the job has no document on it).
    /// </summary>
    [Serializable]
    public class JobOriginatingPortal
    {
        /// <summary>The address of the portal (empty when the job came from none).</summary>
        public string OriginatingPortalID { get; set; } = string.Empty;

        /// <summary>The job's document on the portal; 0 while it has none.</summary>
        public int PortalDocumentID { get; set; }
    }

    public partial interface IJobPortal
    {
        /// <summary>
        /// The portal the job came from, kept with the job (saved with it).
        /// </summary>
        JobOriginatingPortal OriginatingPortal { get; }
    }

    public partial interface IMaterialListManager
    {
        /// <summary>
        /// Builds the job's material lists anew from its entities (before a command reads them).
        /// </summary>
        void RefreshMaterialLists();
    }
}
