using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;

using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Keeps the process-wide list of locks this process holds and refreshes them on a UI
    /// dispatcher timer. The list is not synchronized, so all calls are expected on the dispatcher
    /// thread that runs the timer.
    /// </summary>
    public static class LockHelper
    {
        #region Fields

        private static readonly int _retryIntervalMilliseconds = 1000;
        private static readonly int _refreshIntervalSeconds = 60;

        // this must be a List because we need a way to get the index of the entries to remove them
        private static readonly List<EntityLock> _entityLocks = new List<EntityLock>();
        private static DispatcherTimer _timer;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Only the first call starts the timer. Later calls are ignored until Cleanup clears it.
        /// </summary>
        public static void Initialize(Dispatcher dispatcher)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            if (_timer == null)
            {
                // Runs once, before any refresh, so that stale lock rows are purged before this
                // process starts adding its own.
                TransactionManager.DefaultInstance.DeleteAbandonedLocks();

                _timer = new DispatcherTimer(DispatcherPriority.Normal, dispatcher);
                // Every 60 seconds, which is the refresh period for every tracked lock.
                _timer.Interval = new TimeSpan(0, 0, 0, _refreshIntervalSeconds);
                _timer.Tick += RefreshLocks;
                _timer.Start();
            }
        }

        /// <summary>
        /// Stops refreshing and releases every tracked lock. Does nothing if Initialize never ran.
        /// </summary>
        public static void Cleanup()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= RefreshLocks;

                // Walks backwards because UnlockEntity may remove the current entry from the list.
                for (int i = _entityLocks.Count - 1; i >= 0; i--)
                {
                    UnlockEntity(_entityLocks[i]);
                }
                _timer = null;
            }
        }

        public static EntityLock FindEntityLock(Guid entityId, string shellId)
        {
            return FindEntityLock(new Guid[] { entityId }, shellId);
        }

        /// <summary>
        /// Returns the refreshed local instance, or null when nothing came back.
        /// </summary>
        public static EntityLock RefreshLock(EntityLock entityLock)
        {
            List<EntityLock> entityLocks = new List<EntityLock>();
            entityLocks.Add(entityLock);

            EntityLock[] returnedLocks = RefreshLocks(entityLocks);
            EntityLock lockToReturn = null;
            if (returnedLocks != null && returnedLocks.Length > 0)
            {
                lockToReturn = returnedLocks[0];
            }
            return lockToReturn;
        }

        public static EntityLock GetEntityLock(IEnumerable<Guid> entityIds)
        {
            if (entityIds == null)
            {
                throw new ArgumentNullException("entityIds");
            }

            return TransactionManager.DefaultInstance.GetEntityLock(entityIds);
        }

        /// <summary>
        /// Every lock held now, for the administrator's lock monitor (part 135).
        /// </summary>
        public static IEnumerable<EntityLock> GetEntityLocks()
        {
            return TransactionManager.DefaultInstance.GetAllEntityLocks();
        }

        public static EntityLock LockEntity(Guid entityId, string shellId = "", Type entityType = null, int numberOfTries = 1)
        {
            return LockEntity(new List<Guid>() { entityId }, shellId, entityType, numberOfTries);
        }

        /// <summary>
        /// One try for the lock operation (an exclusive write lock is an edit lock), with what the
        /// lock is about written on a new lock.
        /// </summary>
        public static EntityLock LockEntity(Guid entityId, string shellId, Type entityType, int lockOperation, string lockInfo)
        {
            return LockEntity(new List<Guid>() { entityId }, shellId, entityType, 1, lockInfo);
        }

        /// <summary>
        /// Throws on a null or empty id set. numberOfTries must be at least 1, and each failed try
        /// before the last waits 1000 ms, so 3 tries block the calling thread for up to about 2
        /// seconds.
        /// </summary>
        public static EntityLock LockEntity(IEnumerable<Guid> entityIds, string shellId = "", Type entityType = null, int numberOfTries = 1, string lockInfo = "")
        {
            if (entityIds == null || !entityIds.Any())
            {
                throw new ArgumentNullException("entityIds");
            }

            if (numberOfTries < 1)
            {
                throw new ArgumentException("numberOfTries has to be greater than or equal to 1");
            }

            EntityLock entityToLock = FindEntityLock(entityIds, shellId);

            if (entityToLock == null)
            {
                entityToLock = CreateLock(entityIds, entityType, shellId);
                entityToLock.LockInfo = lockInfo;
            }
            else
            {
                // The refresh updates entityToLock in place through the tracked instance, so the
                // IsEditLock test below sees the server state.
                RefreshLock(entityToLock);

                // the RefreshLock can change if from a read lock to an edit lock in cases where it found a matching None lock created by another shell
                // in that case, just return immediately
                if (entityToLock.IsEditLock)
                {
                    return entityToLock;
                }
            }

            while (numberOfTries-- > 0)
            {
                entityToLock = TransactionManager.DefaultInstance.LockEntity(entityToLock);
                // Stops as soon as an edit lock is granted. The sleep is skipped after the final
                // try.
                if (!entityToLock.IsEditLock && numberOfTries > 0)
                {
                    System.Threading.Thread.Sleep(_retryIntervalMilliseconds);
                }
                else
                {
                    break;
                }
            }

            // Tracks by lock Id so that a retried or existing lock is not listed twice.
            if (entityToLock != null && !_entityLocks.Any(el => entityToLock.Id == el.Id))
            {
                _entityLocks.Add(entityToLock);
            }

            return entityToLock;
        }

        public static EntityLock GetCheckoutLockOnEntity(Guid entityId, string shellId, Type entityType, string checkoutFilePath)
        {
            return GetLockOnEntity(LockResult.CheckoutLock, (el) => el.IsCheckoutLock, entityId, shellId, entityType, checkoutFilePath);
        }

        public static EntityLock GetExportLockOnEntity(Guid entityId, string shellId, Type entityType)
        {
            return GetLockOnEntity(LockResult.ExportLock, (el) => el.IsExportLock, entityId, shellId, entityType, string.Empty);
        }

        /// <summary>
        /// Clears only the Edit flag. The entry stays tracked while the server still reports a
        /// combined state, and is dropped when nothing or only Checkout or Export remains.
        /// </summary>
        public static void UnlockEntity(EntityLock entityLock)
        {
            entityLock.LockResult &= ~LockResult.EditLock;
            EntityLock entityAfterUnlock = TransactionManager.DefaultInstance.UnlockEntity(entityLock);
            if (entityAfterUnlock == null || entityAfterUnlock.LockResult == LockResult.CheckoutLock || entityAfterUnlock.LockResult == LockResult.ExportLock)
            {
                _entityLocks.Remove(entityLock);
            }
        }

        public static EntityLock RemoveCheckoutLock(EntityLock entityLock)
        {
            if (entityLock.IsCheckoutLock)
            {
                return RemoveLock(entityLock, LockResult.CheckoutLock);
            }
            return entityLock;
        }

        public static EntityLock RemoveExportLock(EntityLock entityLock)
        {
            if (entityLock.IsExportLock)
            {
                return RemoveLock(entityLock, LockResult.ExportLock);
            }
            return entityLock;
        }

        /// <summary>
        /// Merges the server result into any tracked lock for the same ids and shell, so existing
        /// references stay valid. Otherwise the result starts being tracked.
        /// </summary>
        public static EntityLock ForceUnlockEntity(EntityLock entityLock)
        {
            EntityLock returnedLock = TransactionManager.DefaultInstance.ForceUnlockEntity(entityLock);

            if (returnedLock != null)
            {
                EntityLock localLock = FindEntityLock(returnedLock.LockedEntityIdList, returnedLock.LockOwnerShellId);
                if (localLock != null)
                {
                    localLock.Id = returnedLock.Id;
                    localLock.TimeStamp = returnedLock.TimeStamp;
                    localLock.LastRefreshTime = returnedLock.LastRefreshTime;
                    localLock.LockInfo = returnedLock.LockInfo;
                    localLock.LockResult = returnedLock.LockResult;
                }
                else
                {
                    localLock = returnedLock;
                    _entityLocks.Add(localLock);
                }

                return localLock;
            }

            return returnedLock;
        }

        /// <summary>
        /// Expects the server to return one entry per input, in the same order. Null entries keep
        /// the caller's original lock in that slot.
        /// </summary>
        private static EntityLock[] RefreshLocks(IEnumerable<EntityLock> entityLocks)
        {
            // Copies the input first, because the timer passes the live tracked list and the loop
            // below may add to it.
            var entityLockList = new List<EntityLock>(entityLocks);

            EntityLock[] entLocks = TransactionManager.DefaultInstance.RefreshLock(entityLockList.ToArray());
            for (int i = 0; i < entityLockList.Count; ++i)
            {
                if (entLocks[i] != null)
                {
                    EntityLock localLock = FindEntityLock(entLocks[i].LockedEntityIdList, entLocks[i].LockOwnerShellId);
                    if (localLock != null)
                    {
                        localLock.Id = entLocks[i].Id;
                        localLock.TimeStamp = entLocks[i].TimeStamp;
                        localLock.LastRefreshTime = entLocks[i].LastRefreshTime;
                        localLock.LockInfo = entLocks[i].LockInfo;
                        localLock.LockResult = entLocks[i].LockResult;
                    }
                    else
                    {
                        localLock = entLocks[i];
                        _entityLocks.Add(localLock);
                    }

                    entityLockList[i] = localLock;
                }
            }
            return entityLockList.ToArray();
        }

        /// <summary>
        /// Timer handler. Service failures are only logged, so one failed refresh does not stop the
        /// timer, and the next tick tries again.
        /// </summary>
        private static void RefreshLocks(object sender, EventArgs e)
        {
            try
            {
                RefreshLocks(_entityLocks);
            }
            catch (ServiceException ex)
            {
                SuiteLogger.Instance.WriteWarning(string.Format("LockHelper.RefreshLocks caught an exception - will ignore the exception, but the" +
                    " following is the exception information: {0}\n",
                    ExceptionHelper.GetExceptionDescription(ex)), null);
            }
        }

        /// <summary>
        /// Builds a lock that exists only locally, with no server Id and Edit requested, stamped
        /// with server time and this user, machine and process. It is not sent to the server here.
        /// </summary>
        private static EntityLock CreateLock(IEnumerable<Guid> entityIds, Type entityType, string lockOwnerShellId, string checkoutFilePath = "")
        {
            IList<Guid> idList = new List<Guid>(entityIds);

            string entityTypeName;
            if (entityType == null)
            {
                // Used as the type label when no entity type is given.
                entityTypeName = "Multi-Guid Lock";
            }
            else
            {
                entityTypeName = entityType.Name;
            }

            var currentUTCTime = TransactionManager.DefaultInstance.GetDateTimeInServer();
            int processId = System.Diagnostics.Process.GetCurrentProcess().Id;

            return new EntityLock(Guid.NewGuid(),
                                null,
                                idList,
                                entityTypeName,
                                string.Empty,
                                currentUTCTime,
                                currentUTCTime,
                                System.Threading.Thread.CurrentPrincipal.Identity.Name,
                                Environment.MachineName,
                                processId,
                                LockResult.EditLock,
                                lockOwnerShellId,
                                checkoutFilePath);
        }

        /// <summary>
        /// Returns the tracked lock for the same id set owned by this shell. When only another
        /// shell tracks that id set, a None lock for this shell is built, tracked and returned.
        /// </summary>
        private static EntityLock FindEntityLock(IEnumerable<Guid> entityIds, string shellId)
        {
            bool addedANoneLock = false;
            EntityLock added = null;
            foreach (EntityLock localLock in _entityLocks)
            {
                if (AreEntityIdsSame(localLock.LockedEntityIdList, entityIds))
                {
                    // means local shell is the owner of the lock
                    if (localLock.LockOwnerShellId == shellId)
                    {
                        return localLock;
                    }

                    if (added == null)
                    {
                        addedANoneLock = true;

                        var currentUTCTime = TransactionManager.DefaultInstance.GetDateTimeInServer();
                        int processId = System.Diagnostics.Process.GetCurrentProcess().Id;

                        added = new EntityLock(Guid.NewGuid(),
                                            null,
                                            new List<Guid> { localLock.LockedEntityId },
                                            localLock.LockedEntityType,
                                            string.Empty,
                                            currentUTCTime,
                                            currentUTCTime,
                                            System.Threading.Thread.CurrentPrincipal.Identity.Name,
                                            Environment.MachineName,
                                            processId,
                                            LockResult.NotLocked,
                                            shellId,
                                            localLock.LockCheckoutPath);
                    }
                }
            }

            if (addedANoneLock)
            {
                if (added != null)
                {
                    _entityLocks.Add(added);
                    return added;
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Treats the sets as equal when they hold the same distinct ids.
        /// Duplicates are ignored, so {A} and {A, A} match, but {A} and {A, B} do not.
        /// </summary>
        private static bool AreEntityIdsSame(IEnumerable<Guid> entityIds1, IEnumerable<Guid> entityIds2)
        {
            IEnumerable<Guid> diffEnum;
            if (entityIds1.Count() <= entityIds2.Count())
            {
                diffEnum = entityIds1.Except(entityIds2);
            }
            else
            {
                diffEnum = entityIds2.Except(entityIds1);
            }

            bool isEmpty = !diffEnum.Any() && entityIds1.Distinct().Count() == entityIds2.Distinct().Count();
            return isEmpty;
        }

        /// <summary>
        /// Adds a Checkout or Export flag on top of an edit lock for a single entity.
        /// </summary>
        private static EntityLock GetLockOnEntity(
            LockResult lockTypeToAdd,
            Func<EntityLock, bool> lockTypeTest,
            Guid entityId,
            string shellId,
            Type entityType,
            string checkoutFilePath)
        {
            var entityIds = new List<Guid> { entityId };

            EntityLock entityToLock = FindEntityLock(entityIds, shellId);
            if (entityToLock == null)
            {
                entityToLock = CreateLock(entityIds, entityType, shellId, checkoutFilePath);
            }
            else
            {
                // dramatically decrease the chance that lock is removed
                RefreshLock(entityToLock);

                // means the lock is either a read or a checkout, so the lock isn't what we are looking for
                // The refresh lock will update entityToLock, so the above checks won't necessarily still work for entityToLock
                // so we need to check again. If we cannot even get an Edit lock on the entity, we certainly cannot get a Checkout
                // or Export lock
                if (!entityToLock.IsEditLock || lockTypeTest(entityToLock))
                {
                    return entityToLock;
                }
            }

            entityToLock.LockCheckoutPath = checkoutFilePath;
            entityToLock.LockResult |= lockTypeToAdd;

            entityToLock = TransactionManager.DefaultInstance.LockEntity(entityToLock);

            if (entityToLock != null && !_entityLocks.Any(el => entityToLock.Id == el.Id))
            {
                _entityLocks.Add(entityToLock);
            }

            return entityToLock;
        }

        /// <summary>
        /// Clears one flag and the checkout path. Stops tracking when the server keeps nothing or
        /// reports only the removed flag.
        /// </summary>
        private static EntityLock RemoveLock(EntityLock entityLock, LockResult lockTypeToRemove)
        {
            entityLock.LockCheckoutPath = string.Empty;
            entityLock.LockResult &= ~lockTypeToRemove;

            var entityAfterUnlock = TransactionManager.DefaultInstance.UnlockEntity(entityLock);
            if (entityAfterUnlock == null || entityAfterUnlock.LockResult == lockTypeToRemove)
            {
                _entityLocks.Remove(entityLock);
            }

            return entityAfterUnlock;
        }

        #endregion Methods

        /// <summary>
        /// A checkout lock on the entity (see the overload without a name) that carries the name
        /// the locked entity is shown by (the projects screens, part 182, name a transaction by its
        /// type and reference).
        /// </summary>
        public static EntityLock GetCheckoutLockOnEntity(Guid entityId, string shellId, Type entityType, string checkoutFilePath, string lockedEntityName)
        {
            EntityLock entityLock = GetCheckoutLockOnEntity(entityId, shellId, entityType, checkoutFilePath);
            if (entityLock != null)
            {
                entityLock.LockedEntityName = lockedEntityName;
            }

            return entityLock;
        }

        /// <summary>
        /// An export lock on the entity (see the overload without a name) that carries the name
        /// the locked entity is shown by, as the checkout lock's does.
        /// </summary>
        public static EntityLock GetExportLockOnEntity(Guid entityId, string shellId, Type entityType, string lockedEntityName)
        {
            EntityLock entityLock = GetExportLockOnEntity(entityId, shellId, entityType);
            if (entityLock != null)
            {
                entityLock.LockedEntityName = lockedEntityName;
            }

            return entityLock;
        }

        /// <summary>
        /// An edit lock on the entity (one try). Where the caller does not expect an exception
        /// (<paramref name="expectException"/> false), a lock request that throws gives back a lock
        /// of the entity that failed (its result <see cref="LockResult.FailToGetLock"/>) for the
        /// caller to test, instead of the exception.
        /// </summary>
        public static EntityLock LockEntity(Guid entityId, bool expectException, string shellId = "", Type entityType = null)
        {
            if (expectException)
            {
                return LockEntity(entityId, shellId, entityType);
            }

            try
            {
                return LockEntity(entityId, shellId, entityType);
            }
            catch (Exception)
            {
                EntityLock failedLock = CreateLock(new[] { entityId }, entityType, shellId);
                failedLock.LockResult = LockResult.FailToGetLock;
                return failedLock;
            }
        }
    }
}
