namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// The lock operations a screen asks <see cref="LockHelper"/> for, under the names the projects
    /// screens (part 182) read.
    /// </summary>
    public static class LockMode
    {
        /// <summary>An edit lock: the exclusive write lock no other shell can share.</summary>
        public const int DoEditLock = (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock;
    }
}
