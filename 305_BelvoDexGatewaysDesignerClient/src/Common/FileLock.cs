namespace BelvoDex.Gateways.Designer.Client.Common
{
    /// <summary>
    /// The outcome of a lock request, and the name of whoever holds the lock.
    /// </summary>
    public sealed class FileLock
    {
        internal FileLock(FileLockStatus status, string lockOwnerName = null)
        {
            Status = status;

            LockOwnerName = lockOwnerName;
        }

        public FileLockStatus Status { get; }
        public string LockOwnerName { get; }
    }

    public static class FileLockStatusExtensions
    {
        /// <summary>
        /// Failed, FileNotExist, Locked and LockedForRenderer count as failure; every other status,
        /// including any added later, counts as success.
        /// </summary>
        public static bool IsFailure(this FileLockStatus status)
        {
            switch (status)
            {
                case FileLockStatus.Failed:
                case FileLockStatus.FileNotExist:
                case FileLockStatus.Locked:
                case FileLockStatus.LockedForRenderer:
                    return true;
                default:
                    return false;
            }
        }
    }
}
