using System;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Locks a feature of the application for one owner (a project): an edit lock on the owner's
    /// id, named after the feature.
    /// </summary>
    public static class FeatureLockHelper
    {
        public enum Feature
        {
            Production,
            AddingNewGroup
        }

        public static EntityLock LockFeature(Feature feature, Guid ownerId)
        {
            return LockHelper.LockEntity(ownerId, string.Empty, null, (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock, feature.ToString());
        }

        /// <summary>
        /// Whether a feature of the owner cannot start now: a feature lock (an exclusive write lock
        /// on the owner's id, its lock info naming a feature) is held on the owner. Feature locks
        /// are exclusive, so while one runs no other feature of that owner can start. The lock
        /// found is handed back (null when there is none) so the caller can name its owner.
        /// </summary>
        public static bool IsFeatureLocked(Feature feature, Guid ownerId, out EntityLock featureLock)
        {
            featureLock = LockHelper.GetEntityLock(new[] { ownerId });
            if (featureLock == null || !featureLock.IsLocked)
            {
                return false;
            }

            Feature lockedFeature;
            return Enum.TryParse(featureLock.LockInfo, out lockedFeature);
        }
    }
}
