using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Utilities.DataTypeUtilities.Enumerations;

namespace LormeNix.Projects.UI.Policies
{
    /// <summary>
    /// Checks and releases locks on child structures.
    /// </summary>
    public interface IPolicyHelper
    {
        // Determines if any child structures are locked by entities other than the current shell.
        bool AreAnyChildGroupsLockedByOtherEntities(long orderTransactionDbID, Guid shellId, out List<EntityLock> entityLocks);

        /// <summary>
        /// Releases the entity locks on given list of structures.
        /// </summary>
        /// <param name="entityLocks">The list of locks to release.</param>
        void ReleaseEntityLocks(IEnumerable<EntityLock> entityLocks);
    }
}
