using LormeNix.Infrastructure.SoftLocking.Entity;
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Policies
{
    /// <summary>
    /// Gets a single lock that covers a set of entity ids.
    /// </summary>
    public interface ILockHelper
    {
        EntityLock GetEntityLock(IEnumerable<Guid> entityIds);

        /// <summary>
        /// The lock on one entity (a transaction's, when its status changes).
        /// </summary>
        EntityLock GetEntityLock(Guid entityId);
    }
}
