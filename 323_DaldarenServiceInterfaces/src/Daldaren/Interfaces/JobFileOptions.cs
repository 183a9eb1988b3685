namespace Daldaren.Interfaces
{
    /// <summary>
    /// How a job file is closed (parts 185, 329 and 332 set them).
    /// </summary>
    public partial class CloseJobOptions
    {
        /// <summary>Close even where the job's lock file says another program holds it.</summary>
        public bool IsLockFileIgnored { get; set; }

        /// <summary>Whether the design engine is not told of the close.</summary>
        public bool SuppressEngineNotifications { get; set; }
    }

    /// <summary>
    /// How a job is written under a new file name (part 332's Save As step sets them).
    /// </summary>
    public class SaveJobOptions
    {
        /// <summary>Whether the new file is locked against other programs.</summary>
        public bool ApplyLock { get; set; } = true;

        /// <summary>Whether the images the job file held are kept.</summary>
        public bool RetainExistingImages { get; set; } = true;

        /// <summary>Whether the truss design engine is told of the save.</summary>
        public bool NotifyTDE { get; set; }
    }
}
