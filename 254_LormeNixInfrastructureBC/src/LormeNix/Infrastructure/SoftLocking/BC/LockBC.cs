using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.DAC;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Infrastructure.SoftLocking.BC
{
    /// <summary>
    /// Soft-lock controller: decides whether a caller may take or keep a lock on a set of entity
    /// ids, and breaks edit locks not refreshed within the hang timeout.
    /// </summary>
    public class LockBC : IBusinessController, ISupportsDataContext
    {
        private readonly LockDAC _dac;

        // This is the amount of time in seconds after which any lock can be broken (since the last refresh lock)
        private readonly int _abandonedLockTimeout = 86400;
        // This is the period after which a similar lock from another machine can lock something hung
        private readonly int _hangLockTimeout = 150;       // 2 1/2 times the 1 minute locking update interval

        #region ctor/dtor/ISupportsDataContext   -----------------------------------

        public LockBC(IDataContext context)
        {
            _dac = new LockDAC(context);
        }

        IDataContext ISupportsDataContext.DataContext { get { return _dac.DataContext; } set { _dac.DataContext = value; } }
        #endregion

        #region public methods === External ===============================

        /// <summary>
        /// Returns one slot per input in the same order; a null input yields a null slot so callers
        /// can match results by position.
        /// </summary>
        public EntityLock[] RefreshLock(IEnumerable<EntityLock> entityLocks)
        {
            var returnLocks = new List<EntityLock>();
            foreach (EntityLock entityLock in entityLocks)
            {
                EntityLock result = null;
                if (entityLock != null)
                    result = this.RefreshLock(entityLock);
                returnLocks.Add(result);
            }
            return returnLocks.ToArray();
        }

        public EntityLock GetEntityLock(IEnumerable<Guid> entityIds)
        {
            return _dac.GetEntityLock(entityIds);
        }

        public IEnumerable<EntityLock> GetAllEntityLocks()
        {
            return _dac.GetAllEntityLocks();
        }

        /// <summary>
        /// Runs a test to see if the entity is locked and if locked again directly
        /// refresh the shared lock time stamp
        /// </summary>
        /// <param name="entityLock"></param>
        /// <returns></returns>
        public EntityLock LockEntity(EntityLock entityLock)
        {
            // Filled by the data-access call with the database's current time, so hang checks
            // compare against the server clock rather than this machine's.
            var timeStamp = new DateTime();      // local version of time stamp on global entity lock
            EntityLock existingEntityLock = _dac.GetEntityLock(entityLock.LockedEntityIdList, out timeStamp);
            if (existingEntityLock == null)
            {
                // No entity lock records for this entity
                return _dac.SaveEntityLock(entityLock);
            }

            // Same login name but a different shell or mode: edit and checkout/export locks of one
            // user are merged into the stored lock instead of being refused.
            if (existingEntityLock.LockOwnerLoginName == entityLock.LockOwnerLoginName)
            {   // Locked by the same user

                // this is a case where dal opens a new shell while BS is checked out
                if (existingEntityLock.IsEditLock && existingEntityLock.LockOwnerShellId == entityLock.LockOwnerShellId)
                {                                                       
                    // Only a checkout request carries a new checkout path; an export request keeps
                    // the stored one.
                    if (entityLock.IsCheckoutLock)
                    {
                        existingEntityLock.LockCheckoutPath = entityLock.LockCheckoutPath;
                        return CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);
                    }
                    else if (entityLock.IsExportLock)
                        return CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);
                }
                else if (entityLock.IsEditLock)
                {
                    // An edit request joining an existing checkout or export lock of the same user
                    // adds its flags to that lock instead of being blocked.
                    if (existingEntityLock.IsCheckoutLock)
                        return CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);
                    else if (existingEntityLock.IsExportLock)
                        return CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);
                }
            }

            // Is it a hang lock ?
            var isHanglock = IsHangLock(existingEntityLock, timeStamp);
            // Reached when the lock belongs to another user or no merge case matched; a stale edit
            // lock is broken and replaced by this request.
            if (isHanglock)
            {
                entityLock = ForceUnlockEntity(entityLock);
            }
            else
            {
                // If there were entity lock records belonging to someone else then indicate the entity is locked.
                entityLock.LockResult = LockResult.FailToGetLock;   // 4;
                // The owner's login name is returned so the caller can say who holds the lock.
                entityLock.LockInfo = existingEntityLock.LockOwnerLoginName;
            }

            return entityLock;
        }

        /// <summary>
        /// This method removes the entity lock, because the entity has been
        /// released from the system.
        /// </summary>
        /// <param name="entityLock"></param>
        public EntityLock UnlockEntity(EntityLock entityLock)
        {
            // LockResult is a flag set: a request that never held the lock, was refused, or was
            // rescinded is removed outright; any other state is saved back, not deleted.
            if (entityLock.LockResult == LockResult.NotLocked || (entityLock.LockResult & LockResult.FailToGetLock) == LockResult.FailToGetLock || (entityLock.LockResult & LockResult.LockRescinded) == LockResult.LockRescinded)
            {
                _dac.DeleteEntityLock(entityLock);
                // Since lock is unlocked there's no point in refreshing it.
                return null;
            }
            else
            {
                // A lock that still holds state is kept rather than deleted.
                return _dac.SaveEntityLock(entityLock);
            }
        }

        /// <summary>
        /// This will delete all the entity locks that are older than
        /// one day.
        /// </summary>
        public void DeleteAbandonedLocks()
        {
            // 86400 seconds is one day since the last refresh.
            _dac.DeleteAbandonedLocks(_abandonedLockTimeout);
        }

        /// <summary>
        /// Runs the setup needed for forcefully unlocking an entity.
        /// </summary>
        /// <param name="entityLock"></param>
        public EntityLock ForceUnlockEntity(EntityLock entityLock)
        {
            // remove all the old entity lock records from the database.
            // This is because the timer handler will attempt to find them
            EntityLock hangLock = _dac.GetEntityLock(entityLock.LockedEntityIdList);
            // Old records are forced out first so a later lookup does not find them again.
            if (hangLock != null)
            {
                //This function is only called when we have hanglock
                //need to handle rescind lock 
                //So forcefully unlocked (or expired) lock for both primary entity and related entities
                _dac.ForceUnlockEntity(hangLock);
            }

            // Check whether we have rescind lock  for this
            EntityLock rescindLock = _dac.GetRescindedEntityLock(entityLock);
            EntityLock newLock = null;
            // A rescinded lock already held by this caller is reused and marked unlocked-no-error
            // instead of adding a second record.
            if (rescindLock != null)
            {
                rescindLock.LockResult = LockResult.EditLock;  // 1
                rescindLock.LockInfo = string.Empty;
                _dac.RefreshLock(rescindLock);
                newLock = rescindLock;
            }
            else //not rescindlock so just save
            {
                // Save entity lock with an unlocked status.
                entityLock.LockResult = LockResult.EditLock; //1;
                entityLock.LockInfo = string.Empty;
                newLock = _dac.SaveEntityLock(entityLock);
            }
            return newLock;
        }
        #endregion

        /// <summary>
        /// Ideally lock should be refreshed in 60 seconds
        /// If 150 seconds pass consider it is a hang lock so force unlock and hence replace with current lock
        /// (should reset for each succesful Refresh lock)
        /// Exceptional cases
        /// 1) network glitch could cause hang lock : we may need to add a mechanism to UI to restore a lock which was force
        ///    unlocked  (by acquiring a replacement lock)
        /// 2) when BS is checked out refresh will not happen till BS is checked in : we will address this by extending
        ///    hang lock interval to cover checked-out interval
        /// </summary>
        /// <returns></returns>
        private bool IsHangLock(EntityLock entityLock, DateTime currentDateTime)
        {
            // Example: last refresh at 10:00:00 and server time 10:02:31 give 151 s, above the 150
            // s limit, so the lock counts as hung.
            TimeSpan timeSpan = currentDateTime.Subtract(entityLock.LastRefreshTime);
            //Assumption, the write locks would be always held for small amount of time
            //and only read lock can be held for long time
            var hanglock = false;
            // Only edit locks can become hung; checkout and export locks stay until released or
            // until the one-day abandoned-lock cleanup.
            if (entityLock.IsEditLock)
                hanglock = timeSpan.TotalSeconds > _hangLockTimeout;
            return hanglock;
        }

        /// <summary>
        /// A rescinded lock for this caller takes priority over refreshing the entity lock itself.
        /// </summary>
        private EntityLock RefreshLock(EntityLock entityLock)
        {
            // Got to check we have the rescind lock
            EntityLock rescindLock = _dac.GetRescindedEntityLock(entityLock);
            var timeStamp = new DateTime();      // local version of time stamp on global entity lock
            if (rescindLock != null)
            {
                // Unlocked lock is for entity
                EntityLock existingEntityLock = _dac.GetEntityLock(entityLock.LockedEntityIdList, out timeStamp);
                // No one else holds the entity now, so the rescinded lock is turned back into a
                // normal unlocked-no-error lock.
                if (existingEntityLock == null)
                {
                    rescindLock.LockInfo = string.Empty;
                    rescindLock.LockResult = LockResult.EditLock;    // 1;
                    rescindLock = _dac.RefreshLock(rescindLock);
                }
                else 
                {
                    // Is it a hang lock ?
                    var isHanglock = IsHangLock(existingEntityLock, timeStamp);
                    if (isHanglock)
                    {
                        entityLock = ForceUnlockEntity(entityLock);
                        return entityLock;
                    }
                }
                // While another live lock exists, the rescinded lock is returned as it is.
                return rescindLock;
            }

            // Actual entity lock is what should be refreshed
            {
                EntityLock existingEntityLock = _dac.GetEntityLock(entityLock.LockedEntityIdList, out timeStamp);
                // The stored lock must match login, machine, process and shell to be refreshed;
                // any difference means another holder.
                if (existingEntityLock != null)
                {
                    // Entity not trying to refresh the lock needs to be locked by same machine and process
                    if (existingEntityLock.LockOwnerLoginName == entityLock.LockOwnerLoginName && existingEntityLock.IsCheckoutLock == true)
                        entityLock = CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);
                    else if (existingEntityLock.LockOwnerLoginName == entityLock.LockOwnerLoginName && existingEntityLock.IsExportLock)
                        entityLock = CopyLocalLockIntoGlobalLockAndSaveIt(existingEntityLock, entityLock);

                    else if (!entityLock.LockOwnerLoginName.Equals(existingEntityLock.LockOwnerLoginName)
                        || !entityLock.LockOwnerMachineName.Equals(existingEntityLock.LockOwnerMachineName)
                        || !entityLock.LockOwnerProcessId.Equals(existingEntityLock.LockOwnerProcessId)
                        || !entityLock.LockOwnerShellId.Equals(existingEntityLock.LockOwnerShellId))
                    {
                        // Is it a hang lock ?
                        var isHanglock = IsHangLock(existingEntityLock, timeStamp);
                        if (isHanglock)
                        {
                            entityLock = ForceUnlockEntity(entityLock);
                        }
                        else
                        {
                            // If there were entity lock records belonging to someone else then indicate the entity is locked.
                            entityLock.LockResult = LockResult.FailToGetLock;
                            entityLock.LockInfo = existingEntityLock.LockOwnerLoginName;
                        }
                    }
                    else  // same user same machine same shell Id
                    {
                        // Mask 253 clears only the flag bit of value 2 and keeps every other flag.
                        if (existingEntityLock.IsCheckoutLock == false && entityLock.IsCheckoutLock == true)
                            entityLock.LockResult = (LockResult)((int)(entityLock.LockResult) & 253);

                        entityLock = _dac.RefreshLock(entityLock);
                    }
                }
                else
                {
                    // It means that the user is working on an entity but the entity was never locked.
                    // Lock the entity now.
                    // Assuming working on an existing item
                    entityLock.LockResult = LockResult.EditLock; //1;
                    entityLock.LockInfo = string.Empty;
                    // Refreshing an entity with no lock record creates one, so a caller can still
                    // hold a lock after cleanup removed it.
                    entityLock = _dac.SaveEntityLock(entityLock);
                }
            }
            return entityLock;
        }

        // Copy the local dal/DBS entity lock details into global entity lock and save it
        private EntityLock CopyLocalLockIntoGlobalLockAndSaveIt(EntityLock globalLock, EntityLock localLock)
        {
            // The local owner details replace the stored ones and LockResult flags are OR-ed, so
            // earlier modes such as checkout survive the merge.
            globalLock.LockOwnerMachineName = localLock.LockOwnerMachineName;
            globalLock.LockOwnerProcessId = localLock.LockOwnerProcessId;
            globalLock.LockResult |= localLock.LockResult;
            globalLock.LockOwnerShellId = localLock.LockOwnerShellId;
            globalLock.LockInfo = string.Empty;
            // Save the global lock
            return _dac.SaveEntityLock(globalLock);
        }

    }
}
