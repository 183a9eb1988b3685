namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// The lock a screen takes when it is to have full control of an entity (the projects
    /// screens, part 182, lock a transaction so): the edit lock no other shell can share.
    /// </summary>
    public static class SoftLockingHelper
    {
        public const int FullControlGroup = (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock;
    }

    /// <summary>
    /// The kinds of lock under the names the projects screens (part 182) cast to a lock operation.
    /// </summary>
    public enum LockTypes
    {
        /// <summary>An edit lock: the exclusive write lock.</summary>
        Edit = EntityLockHelper.EntityLockOperations.ExclusiveWriteLock
    }

    /// <summary>
    /// Lock operations by where the lock is held (the projects screens' save-as, part 182, locks
    /// the destination transaction in the database).
    /// </summary>
    public static class EntityLockType
    {
        /// <summary>A lock held in the database's lock table: the exclusive write lock.</summary>
        public const int FromDatabase = (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock;
    }
}
