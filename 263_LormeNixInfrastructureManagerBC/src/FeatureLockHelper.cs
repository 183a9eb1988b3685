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
            Production
        }

        public static EntityLock LockFeature(Feature feature, Guid ownerId)
        {
            return LockHelper.LockEntity(ownerId, string.Empty, null, (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock, feature.ToString());
        }
    }
}
