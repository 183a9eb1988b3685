// What the user may do with a job (part 020's TalmeRa commands give a job saved as a new upload
// full access); written from its callers, no part declares it.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What the user may do with a job.
    /// </summary>
    public enum AccessRights
    {
        /// <summary>The job may be looked at, not changed or saved.</summary>
        ReadOnly,

        /// <summary>The job may be changed and saved.</summary>
        FullAccess
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// What the user may do with the job.
        /// </summary>
        AccessRights AccessRights { get; set; }
    }
}
