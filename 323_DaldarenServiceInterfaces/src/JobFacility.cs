using System;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The facility (organization) the job belongs to; the repair properties (part 215) look up
        /// its materials' consider lists under it.
        /// </summary>
        Guid FacilityID { get; }
    }
}
