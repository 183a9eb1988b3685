/*
 * Takes edit locks on the lockable child groups of an order transaction on an all-or-nothing
 * basis. It also releases lists of locks and builds the standard cannot-delete error. The
 * IPolicyHelper instance members forward to the static methods, so callers can use either form.
 * Locks returned by a successful check stay held until ReleaseLocks is called.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Policies
{
    public class PolicyHelper : IPolicyHelper
    {
        public static List<EntityLock> GetLockOnChildren(System.Guid[] descendantIds, System.Guid shellId)
        {
            List<EntityLock> locks = new List<EntityLock>();
            foreach (System.Guid descendantId in descendantIds)
            {
                // The shell id string is passed as the lock owner. Each lock is added to the list
                // before its check, so on failure it is released together with every earlier one
                // and null is returned.
                var newLock = LockHelper.LockEntity(descendantId, shellId.ToString(), null, 1, "");
                locks.Add(newLock);

                if (!newLock.IsEditLock)
                {
                    PolicyHelper.ReleaseLocks(locks);
                    return null;
                }
            }
            return locks;
        }

        public static void ReleaseLocks(IEnumerable<EntityLock> entityLocks)
        {
            foreach (EntityLock entityLock in entityLocks)
                LockHelper.UnlockEntity(entityLock);
        }

        public static ResultInfo EntityCannotBeDeletedError()
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            BrokenRule rule = new BrokenRule(Resource.Entity_CannotDelete, null, null);
            rules.Add(rule);
            return new ResultInfo(rules);
        }

        /// <summary>
        /// Returns true, with entityLocks null, when any child could not be edit-locked; otherwise
        /// returns false with the acquired locks. An order with no lockable children gives an empty
        /// list and false.
        /// </summary>
        public static bool AreAnyChildGroupsLockedByOthers(long orderTransactionDbID, System.Guid shellId, out List<EntityLock> entityLocks)
        {
            var childIds = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>().GetChildIdsThatCanBeLocked(orderTransactionDbID);

            entityLocks = GetLockOnChildren(childIds, shellId);
            return (entityLocks == null);
        }

        #region IPolicyHelper Members

        public bool AreAnyChildGroupsLockedByOtherEntities(long orderTransactionDbID, System.Guid shellId, out List<EntityLock> entityLocks)
        {
            return AreAnyChildGroupsLockedByOthers(orderTransactionDbID, shellId, out entityLocks);
        }

        public void ReleaseEntityLocks(IEnumerable<EntityLock> entityLocks)
        {
            ReleaseLocks(entityLocks);
        }

        #endregion
    }
}
