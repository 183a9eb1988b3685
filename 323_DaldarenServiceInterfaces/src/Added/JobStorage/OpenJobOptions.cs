using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a job file is opened (the crash recovery's reload, parts 020, 185, 329, 332 set them).
    /// </summary>
    public class OpenJobOptions
    {
        /// <summary>Open even where the job's lock file says another program holds it.</summary>
        public bool IsLockFileIgnored { get; set; }

        public Guid? StructureId { get; set; }

        public Guid ModelID { get; set; }

        public LormeNix.Settings.JobApplicationStyle JobStyle { get; set; }

        /// <summary>Take the job from the cache of jobs already read, where it is there.</summary>
        public bool UseCacheForJobOpening { get; set; }

        /// <summary>Whether the job's materials may be substituted as it opens.</summary>
        public bool IsMaterialSubstitutionEnabled { get; set; }

        /// <summary>The engineering job file opened beside the job (empty: none).</summary>
        public string EngineeringJobFile { get; set; }

        /// <summary>Whether the job holds only trusses (no model).</summary>
        public bool OpenTrussesOnly { get; set; }
    }
}
