using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// The job modes a ribbon command, group or tab shows in and is enabled in (part 020's ribbon:
    /// a command shows when the active job supports one of its modes; with no active view every
    /// mode counts). A page that names all four modes shows in every job.
    /// </summary>
    [Flags]
    public enum JobModeFlags
    {
        None = 0,
        Standard = 1 << 0,
        Inactive = 1 << 1,
        Editable = 1 << 2,
        Universe = 1 << 3,
        All = Standard | Inactive | Editable | Universe
    }
}
