using System;

// What part 020's new job command sets on a new job's options (written from its callers; no part
// declares them).
namespace Daldaren.Interfaces
{
    public partial class NewJobOptions
    {
        /// <summary>The model the new job belongs to (none when not set).</summary>
        public Guid? ModelID { get; set; }

        /// <summary>The engineering job file made beside the job (empty: none).</summary>
        public string EngineeringJobFile { get; set; }

        /// <summary>The facility whose settings and templates the new job takes.</summary>
        public Guid FacilityId { get; set; }
    }
}
