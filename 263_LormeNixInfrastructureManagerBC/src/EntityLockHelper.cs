namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// The kinds of lock that a caller asks <see cref="LockHelper"/> for.
    /// </summary>
    public static class EntityLockHelper
    {
        public enum EntityLockOperations
        {
            /// <summary>
            /// An edit lock that no other shell can share.
            /// </summary>
            ExclusiveWriteLock = 1
        }
    }
}
