/*
 * An instance implementation of ILockHelper that forwards to the static LockHelper. The single-id
 * overload wraps the id in a one-element array and makes the same call.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Projects.UI.Policies
{
    public sealed class LockHelperWrapper : ILockHelper
    {
        public EntityLock GetEntityLock(System.Collections.Generic.IEnumerable<System.Guid> entityIds)
        {
            return LockHelper.GetEntityLock(entityIds);
        }

        public EntityLock GetEntityLock(System.Guid entityId)
        {
            return LockHelper.GetEntityLock(new[] { entityId });
        }
    }
}
