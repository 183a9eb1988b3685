using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a job file is opened (the crash recovery's reload, parts 020, 185, 329, 332 set them).
    /// </summary>
    public partial class OpenJobOptions
    {
        /// <summary>Open even where the job's lock file says another program holds it.</summary>
        public bool IsLockFileIgnored { get; set; }

        public Guid? StructureId { get; set; }

        /// <summary>The model the job belongs to (none when not set).</summary>
        public Guid? ModelID { get; set; }

        public LormeNix.Settings.JobApplicationStyle JobStyle { get; set; }

        /// <summary>Take the job from the cache of jobs already read, where it is there.</summary>
        public bool UseCacheForJobOpening { get; set; }

        /// <summary>Whether the job's materials may be substituted as it opens.</summary>
        public bool IsMaterialSubstitutionEnabled { get; set; }

        /// <summary>The engineering job file opened beside the job (empty: none).</summary>
        public string EngineeringJobFile { get; set; }

        /// <summary>Whether the job holds only trusses (no model).</summary>
        public bool OpenTrussesOnly { get; set; }

        /// <summary>Whether the job counts as opened only once the program's job-opened handler ran (part 332).</summary>
        public bool RequireJobOpenedHandler { get; set; }

        /// <summary>Whether a failure to open is shown in a dialog (a macro run shows none).</summary>
        public bool IsFailureDialogEnabled { get; set; } = true;

        /// <summary>The truss library opened as the job (part 332's library steps).</summary>
        public string TrussLibraryName { get; set; }

        /// <summary>The library file outside the libraries' store the library is read from.</summary>
        public string ExternalTrussLibraryPath { get; set; }

        /// <summary>The facility whose libraries the library is among.</summary>
        public Guid LibraryFacilityId { get; set; }

        /// <summary>The view the job opens in; none: the job's own first view.</summary>
        public Daldaren.Shared.ViewType? ViewToOpen { get; set; }
    }
}
