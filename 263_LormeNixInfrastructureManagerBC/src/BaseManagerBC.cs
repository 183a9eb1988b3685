using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Base class for all manager BC
    /// </summary>
    public abstract class BaseManagerBC<TEntity, TManagerBC> : IBusinessController, ISupportsDataContext, IRealizeEntity
        where TEntity : BaseEntity
        where TManagerBC : BaseManagerBC<TEntity, TManagerBC>, new()
    {
        private readonly EntityCacheFactory _cacheFactory = EntityCacheFactory.Instance;
        private BaseDAC _dac;
        private readonly EntityCache<TEntity> _cache;

        /// <summary>
        /// Constructor for the base manager BC class
        /// </summary>
        protected BaseManagerBC(IDataContext dataContext)
        {
            // The DAC is looked up by the entity type's simple name, so each entity type needs a
            // DAC registered under that name.
            _dac = (BaseDAC)DACMapper.Instance.GetDAC(dataContext, typeof(TEntity).Name);
            _cache = _cacheFactory.GetCache<TEntity>();
        }

        /// <summary>
        /// Get the entity cache factory
        /// </summary>
        protected IEntityCacheFactory CacheFactory
        {
            get
            {
                return _cacheFactory;
            }
        }

        #region IRealizeEntity Members
        bool IRealizeEntity.RealizeEntity(BaseEntity childEntity)
        {
            // Throws InvalidCastException if childEntity is not a TEntity.
            return this.Realize((TEntity)childEntity);
        }
        #endregion

        /// <summary>
        /// DataAccess Object for the BC
        /// </summary>
        protected BaseDAC DAC
        {
            get
            {
                return _dac;
            }
        }

        /// <summary>
        /// The entity cache for this entity
        /// </summary>
        protected virtual EntityCache<TEntity> Cache
        {
            get
            {
                return _cache;
            }
        }

        /// <summary>
        /// The data context for the BC
        /// </summary>
        IDataContext ISupportsDataContext.DataContext
        {
            get
            {
                return _dac.DataContext;
            }
            set
            {
                _dac.DataContext = value;
            }
        }

        /// <summary>
        /// Realize the BO graph by filling the BO with data from database when this BO node is not yet realized/filled
        /// </summary>
        /// <param name="entity"></param>
        protected abstract bool Realize(TEntity entity);

        /// <summary>
        /// Update changes (CATE) in the database
        /// </summary>
        /// <param name="changes">Changes to be saved</param>
        /// <param name="autoSort">if True, sort the changes for proper saving</param>
        /// <param name="context">Data Context</param>
        /// <returns></returns>
        protected virtual List<BrokenRule> UpdateChangesInternal(IEnumerable<ChangedEntity> changes, 
            bool autoSort = true, IDataContext context = null)
        {
            //If there is no outer data context, get the timestamps of the current state
            IDictionary<Guid, SqlBinary> oldTimestamps = null;
            // With an outer data context the caller owns the transaction, so no conflict prompts,
            // retries or cache updates happen here and the errors are returned as they are.
            if (context == null)
            {
                oldTimestamps = GetOldTimeStamps(changes);
            }

            // Materialise once so the sort, the save and the result handling all work on the same
            // entity instances.
            ChangedEntity[] newChanges = changes as ChangedEntity[] ?? changes.ToArray();
            if (autoSort)
            {
                newChanges = ManagerBCHelper.SortChangesForSave(newChanges);
            }

            TransactionManager transMgr = new TransactionManager(context ?? DAC.DataContext);
            List<BrokenRule> errors = transMgr.Save(newChanges);

            //RESOLVE THE ERRORS
            //If there is no external data context, then:
            //  If there was an error, restore the old timestamps and resolve the conflicts, retrying the save when the user agrees.
            //  If there is no error, update the cache.
            if (context == null)
            {
                // False means the user agreed to overwrite a modification conflict and the
                // conflicting timestamps were replaced, so the save must be retried. True covers
                // success and errors the user left unresolved.
                if (!ProcessResultsAndCompleteSave(newChanges, errors, oldTimestamps))
                {
                    // Retry with autoSort off because newChanges is already sorted. No context is
                    // passed, so old timestamps are captured again and the loop repeats until the
                    // save succeeds, the user cancels, or no modification conflict is left.
                    return UpdateChangesInternal(newChanges, false);
                }
            }

            return errors;
        }


        /// <summary>
        /// Update changes in the database
        /// </summary>
        /// <param name="changes">Changes to be saved</param>
        /// <param name="entityType">The type of entity being saved and validated</param>
        /// <param name="customFunction">The custom save function being executed</param>
        /// <param name="param">Array of parameters</param>
        /// <returns>Collection of errors encountered</returns>
        protected List<BrokenRule> UpdateChangesWithCustomValidation(ChangedEntity[] changes, Type entityType, Enum customFunction, object[] param)
        {
            //Get all the old timestamps. This is in case we have an error and we want to restore the old timestamps and retry to save.
            IDictionary<Guid, SqlBinary> oldTimestamps = GetOldTimeStamps(changes);

            TransactionManager transMgr = new TransactionManager(DAC.DataContext);
            List<BrokenRule> errors;
            errors = transMgr.CustomValidateAndSave(changes, entityType, customFunction, param);

            //RESOLVE THE ERRORS
            //If there was an error, restore the old timestamps and resolve the conflicts, retrying the save when the user agrees.
            //If there is no error, update the cache.
            if (!ProcessResultsAndCompleteSave(changes, errors, oldTimestamps))
            {
                // The retry goes through custom validation again with the same parameters, and
                // repeats until the user stops agreeing to overwrite.
                return UpdateChangesWithCustomValidation(changes, entityType, customFunction, param);
            }

            return errors;
        }

        /// <summary>
        /// Update changes in the database with a custom save function
        /// </summary>
        /// <param name="changes">Changes to be saved</param>
        /// <param name="nonEntityBCName">Business Controller Name that has the custom save method</param>
        /// <param name="customFunction">The custom save function being executed</param>
        /// <param name="param">Array of parameters</param>
        /// <returns>Collection of errors encountered</returns>
        protected List<BrokenRule> UpdateChangesInternal(ChangedEntity[] changes, string nonEntityBCName, Enum customFunction, params object[] param)
        {
            IDictionary<Guid, SqlBinary> oldTimestamps = GetOldTimeStamps(changes);

            TransactionManager transMgr = new TransactionManager(DAC.DataContext);
            List<BrokenRule> errors = transMgr.Save(changes, nonEntityBCName, customFunction, param);
            
            if (!ProcessResultsAndCompleteSave(changes, errors, oldTimestamps))
            {
                return UpdateChangesInternal(changes, nonEntityBCName, customFunction, param);
            }

            return errors; 
        }

        private bool ResolveTimeStampConflicts(List<BrokenRule> errors, ChangedEntity[] changes)
        {
            IEnumerable<DeletionConflictBrokenRule> deletionConflicts = errors.OfType<DeletionConflictBrokenRule>();
            if (deletionConflicts.Any())
            {
                HandleDeletionConflicts(deletionConflicts, changes);
                // Deletion conflicts take precedence and are never retried. Any modification
                // conflicts in the same batch are not prompted for, and the errors are returned to
                // the caller.
                return false;
            }

            IEnumerable<ModificationConflictBrokenRule> modificationConflicts = errors.OfType<ModificationConflictBrokenRule>();
            if (!modificationConflicts.Any())
            {
                return false;
            }

            // One confirmation covers every modification conflict in the batch, using the first
            // conflict's prompt. On Cancel the conflicts stay in errors and are returned.
            MessageBoxEx.ResultValue result = MessageBoxEx.ShowConfirmationMessage(modificationConflicts.First().UserPrompt);
            if (result == MessageBoxEx.ResultValue.Cancel)
            {
                return false;
            }

            foreach (ModificationConflictBrokenRule brokenRule in modificationConflicts)
            {
                // First throws if no change in the batch has the conflicting entity Id.
                var conflictedChange = changes.First(change => change.Entity.Id == brokenRule.EntityId);
                // Taking the database's current timestamp lets the retry pass the concurrency
                // check and overwrite the other user's change.
                conflictedChange.Entity.TimeStamp = brokenRule.TimeStamp;
            }

            //Remove the errors
            errors.RemoveAll(rule => rule is ModificationConflictBrokenRule);

            return true;
        }

        private void HandleDeletionConflicts(IEnumerable<DeletionConflictBrokenRule> deletionConflicts, ChangedEntity[] changes)
        {
            // One warning is shown for all deletion conflicts, using the first conflict's message.
            MessageBoxEx.ShowWarningMessage(deletionConflicts.First().ErrorMessage);

            List<ChangedEntity> alreadyDeletedChanges = new List<ChangedEntity>();
            foreach (DeletionConflictBrokenRule brokenRule in deletionConflicts)
            {
                ChangedEntity deletedChange = changes.First(change => change.Entity.Id == brokenRule.EntityId);
                // Marking the change Removed makes the cache update below drop the record, because
                // another user already deleted it.
                deletedChange.Status = ChangedStatus.Removed;
                alreadyDeletedChanges.Add(deletedChange);
            }

            ManagerBCHelper.UpdateCache(alreadyDeletedChanges.ToArray(), Cache);
        }

        private IDictionary<Guid, SqlBinary> GetOldTimeStamps(IEnumerable<ChangedEntity> changes)
        {
            Dictionary<Guid, SqlBinary> oldTimestamps = new Dictionary<Guid, SqlBinary>();
            foreach (ChangedEntity change in changes)
            {
                // Add throws if two changes carry the same entity Id, so a batch may hold each
                // entity only once.
                oldTimestamps.Add(change.Entity.Id, change.Entity.TimeStamp);
            }
            return oldTimestamps;
        }

        private bool ResolveErrorsAndTimeStampConflict(ChangedEntity[] changes, List<BrokenRule> errors,
                                                                IDictionary<Guid, SqlBinary> oldTimestamps)
        {
            if (errors != null && errors.Count > 0)
            {
                //Fix the time stamp
                foreach (ChangedEntity change in changes)
                {
                    // Every change gets back the timestamp it had before this attempt, so the
                    // retry starts from a known state whether or not the failed save touched it.
                    // An Id missing from oldTimestamps would throw here.
                    change.Entity.TimeStamp = oldTimestamps[change.Entity.Id];
                }

                return ResolveTimeStampConflicts(errors, changes);
            }

            return false;
        }

        private bool ProcessResultsAndCompleteSave(ChangedEntity[] changes, List<BrokenRule> errors, IDictionary<Guid, SqlBinary> timestamps)
        {
            // A null error list is treated as success.
            if (errors != null && errors.Count > 0)
            {
                if (ResolveErrorsAndTimeStampConflict(changes, errors, timestamps))
                {
                    return false;
                }
            }
            else
            {
                // The cache is refreshed only when the whole batch saved without errors.
                ManagerBCHelper.UpdateCache(changes, Cache);
            }
            return true;
        }

        /// <summary>
        /// The manager of this kind that the manager mapper holds (the management APIs, part 153,
        /// take managers this way).
        /// </summary>
        public static TManagerBC Instance
        {
            get { return ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>(); }
        }
    }
}
