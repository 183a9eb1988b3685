/*
 * Runs business-layer operations, mostly saves, inside transaction scopes, and wraps them in a
 * shared RetryHelper whose handler sleeps and returns true only for deadlocks. Each transactional
 * method creates a scope, runs its work, and commits only when the result is not a non-empty
 * sequence of broken rules. Disposing a scope fires TransactionScopeDisposed, which detaches the
 * context from the BC, DAC and non-entity BC mappers. Saving walks the submitted ChangedEntity
 * array and sends each change to the BC found by entity type name, either singly or in bulk groups
 * with parent groups first. Save, CustomSave and CustomValidateAndSave turn a deadlock that
 * escapes the retry helper into a SaveResult holding a deadlock broken rule.
 */
namespace LormeNix.Infrastructure.ManagerBC
{
    using BC;
    using DAC;
    using Entity;
    using Foundation.Core.Exceptions.DatabaseExceptions;
    using Foundation.Utilities;
    using Foundation.Validation;
    using Resources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    public sealed class TransactionManagerService : ITransactionManagerService
    {
        /// <summary>
        /// Shared by every transactional method of this instance. Each one wraps both scope
        /// creation and its work in Try, so anything Try runs again also gets a fresh scope.
        /// </summary>
        private readonly RetryHelper _databaseOperationRetryHelper = new RetryHelper(HandleDatabaseException, 3);

        /// <summary>
        /// Returns false for any exception that isn't a DatabaseDeadlockException. For a deadlock
        /// it blocks the calling thread first and then returns true.
        /// </summary>
        private static bool HandleDatabaseException(Exception exception)
        {
            if (!(exception is DatabaseDeadlockException))
            {
                return false;
            }
            // random sleep between 3 and 10 seconds
            System.Threading.Thread.Sleep(new Random().Next(7000) + 3000);
            // Next(7000) yields 0 to 6999, so the pause above lasts from 3000 to 9999 ms before
            // true is returned.
            return true;
        }

        /// <summary>
        /// Runs the delegate directly, with no scope and no retry helper.
        /// </summary>
        public T Execute<T>(Func<T> func)
        {
            return func();
        }

        /// <summary>
        /// The delegate gets no context argument, so it must reach data through whatever it
        /// captured itself.
        /// </summary>
        public T ExecuteWithTransaction<T>(Func<T> func, IDataContext context)
        {
            return _databaseOperationRetryHelper.Try(
                () =>
                    {
                        using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                        {
                            T result = func();
                            // Commit rule shared by the transactional methods. A result that isn't
                            // an IEnumerable<BrokenRule>, such as an int or null, commits, and so
                            // does an empty rule list. A list with one rule leaves the scope
                            // uncommitted when the using block disposes it.
                            var enumerable = result as IEnumerable<BrokenRule>;

                            if (enumerable == null || !enumerable.Any())
                            {
                                scope.Commit();
                            }
                            return result;
                        }
                    });
        }

        /// <summary>
        /// Works like ExecuteWithTransaction, but passes func the context after
        /// CreateTransactionScope has had the chance to replace it through ref. Because the lambda
        /// captures context, a later attempt starts from the context the previous attempt left
        /// behind.
        /// </summary>
        public T ExecuteWithTransactionUsingContext<T>(Func<IDataContext, T> func, IDataContext context)
        {
            return _databaseOperationRetryHelper.Try(
                () =>
                    {
                        using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                        {
                            T result = func(context);
                            var enumerable = result as IEnumerable<BrokenRule>;
                            if (enumerable == null || !enumerable.Any())
                            {
                                scope.Commit();
                            }
                            return result;
                        }
                    });
        }

        /// <summary>
        /// Scope creation is optional here: with isSupportTransaction false, the non-entity BC runs
        /// without a scope and nothing is committed. The try/finally disposes the scope by hand
        /// because it may be null, so it can't sit in a using block.
        /// </summary>
        public object ExecuteMethodInNonEntityBC(
            IDataContext context,
            bool isSupportTransaction,
            string entityBCType,
            Enum customFunction,
            object[] parameters)
        {
            return
                _databaseOperationRetryHelper.Try(
                    () =>
                        {
                            ITransactionScope scope = null;
                            try
                            {
                                if (isSupportTransaction)
                                {
                                    scope = CreateTransactionScope(ref context, TransactionScopeDisposed);
                                }
                                // The BC is looked up after the scope exists, so it is resolved
                                // with the context that CreateTransactionScope may have replaced.
                                var nonEntityBC = NonEntityBCMapper.Instance.GetNonEntityBC(context, entityBCType) as INonEntityBC;
                                if (nonEntityBC == null)
                                {
                                    // An unknown name ends the attempt with an
                                    // ApplicationException, for which HandleDatabaseException
                                    // returns false.
                                    throw new ApplicationException(string.Format("Non Entity BC Type {0} not found", entityBCType));
                                }
                                object result = nonEntityBC.ExecuteNonEntityBCMethod(customFunction, parameters);
                                if (scope != null)
                                {
                                    var enumerable = result as IEnumerable<BrokenRule>;
                                    if (enumerable == null || !enumerable.Any())
                                    {
                                        scope.Commit();
                                    }
                                }
                                return result;
                            }
                            finally
                            {
                                if (scope != null)
                                {
                                    scope.Dispose();
                                }
                            }
                        });
        }

        /// <summary>
        /// Subscribed to every scope this class creates. Only a sender that is an IDataContext
        /// triggers clean-up; any other sender is ignored.
        /// </summary>
        private void TransactionScopeDisposed(object sender, EventArgs e)
        {
            var context = sender as IDataContext;
            if (context == null)
            {
                return;
            }

            // Detaches the context from the three mappers that the methods here use to resolve BCs
            // and DACs.
            BCMapper.Instance.RemoveContext(context);
            DACMapper.Instance.RemoveContext(context);
            NonEntityBCMapper.Instance.RemoveContext(context);
        }

        /// <summary>
        /// Runs without a scope or retry. ExecuteInternal either uses the entity BC or falls back
        /// to reflection.
        /// </summary>
        public object ExecuteCustomFunction(IDataContext context, Enum customFunction, string entityType, object[] parameters)
        {
            return ExecuteInternal(context, customFunction, entityType, parameters);
        }

        public object ExecuteCustomFunctionWithTransaction(IDataContext context, Enum customFunction, string entityType, object[] parameters)
        {
            return
                _databaseOperationRetryHelper.Try(
                    () =>
                        {
                            using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                            {
                                object result = ExecuteInternal(context, customFunction, entityType, parameters);
                                var enumerable = result as IEnumerable<BrokenRule>;
                                if (enumerable == null || !enumerable.Any())
                                {
                                    scope.Commit();
                                }
                                return result;
                            }
                        });
        }

        /// <summary>
        /// Resolves the BC by entity type name and reads one root entity by Id. The databaseId is
        /// passed through unchanged.
        /// </summary>
        public BaseEntity Get(IDataContext context, string entityTypeName, Guid entityId, long? databaseId = null)
        {
            var bc = BCMapper.Instance.GetBC(context, entityTypeName) as IRootEntityBC;
            BaseEntity entity = bc.Get(entityId, databaseId);

            return entity;
        }

        public BaseEntity[] GetByParent(IDataContext context, string entityTypeName, string parentTypeName, Guid parentId, long? parentDatabaseId = null)
        {
            var bc = BCMapper.Instance.GetBC(context, entityTypeName) as IChildEntityBC;
            // Type.GetType returns null for a name it can't resolve, and that null parentType is
            // passed on as is.
            Type parentType = Type.GetType(parentTypeName);

            return bc.GetByParent(parentType, parentId, parentDatabaseId);
        }

        public Guid[] GetIdsByParent(IDataContext context, string entityType, string parentTypeName, Guid parentId, long? parentDatabaseId = null)
        {
            var bc = BCMapper.Instance.GetBC(context, entityType) as IRootEntityBC;
            Type parentType = Type.GetType(parentTypeName);

            return bc.GetIdsByParent(parentType, parentId, parentDatabaseId);
        }

        /// <summary>
        /// Saves the changes first. Only when DoSave reports no broken rules does it run the custom
        /// function, using a non-entity BC registered under the name if there is one and otherwise
        /// treating the name as an entity type. The commit happens only if neither stage adds
        /// rules.
        /// </summary>
        public SaveResult CustomSave(IDataContext context, ChangedEntity[] changes, string entityOrNonEntityBCName, Enum customFunction, object[] param)
        {
            try
            {
                return
                    _databaseOperationRetryHelper.Try(
                        () =>
                            {
                                using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                                {
                                    SaveResult result = DoSave(context, changes);
                                    if (result.BrokenRules == null || result.BrokenRules.Count == 0)
                                    {
                                        var nonEntityBC = NonEntityBCMapper.Instance.GetNonEntityBC(context, entityOrNonEntityBCName) as INonEntityBC;

                                        if (nonEntityBC != null)
                                        {
                                            // Called with isSupportTransaction true, so it opens
                                            // its own scope and retry wrapper inside this one. Its
                                            // result only counts here when it is a BrokenRule
                                            // sequence.
                                            var nonEntityBrokenRules = ExecuteMethodInNonEntityBC(context, true, entityOrNonEntityBCName, customFunction, param) as IEnumerable<BrokenRule>;
                                            if (nonEntityBrokenRules != null)
                                            {
                                                result.BrokenRules.AddRange(nonEntityBrokenRules);
                                            }
                                        }
                                        else
                                        {
                                            // Also opens its own scope. Its result may be broken
                                            // rules or an UpdatedTimestampInformation, and either
                                            // kind is merged into result.
                                            object customFunctionResult = ExecuteCustomFunctionWithTransaction(context, customFunction, entityOrNonEntityBCName, param);

                                            var customBrokenRules = customFunctionResult as IEnumerable<BrokenRule>;
                                            if (customBrokenRules != null)
                                            {
                                                result.BrokenRules.AddRange(customBrokenRules);
                                            }

                                            var updatedTimestampInformation = customFunctionResult as UpdatedTimestampInformation;

                                            if (updatedTimestampInformation != null)
                                            {
                                                foreach (KeyValuePair<Guid, SqlBinary> ids in updatedTimestampInformation.TimestampInformation)
                                                {
                                                    // Uses the indexer rather than Add, so a timestamp
                                                    // from the custom function overwrites the one DoSave
                                                    // stored for the same Id.
                                                    result.TimestampDictionary[ids.Key] = ids.Value;
                                                }
                                            }
                                        }

                                        // Checked again because the custom stage may have appended
                                        // rules after the first check.
                                        if (result.BrokenRules.Count == 0)
                                        {
                                            scope.Commit();
                                        }
                                    }
                                    return result;
                                }
                            });
            }
            catch (DatabaseDeadlockException)
            {
                // Reached when a deadlock escapes Try. The caller gets one deadlock rule and no
                // timestamps instead of an exception.
                var result = new SaveResult();
                result.BrokenRules.Add(new BrokenRule(Resource.Database_Deadlock));
                return result;
            }
        }

        /// <summary>
        /// Saves the whole ChangedEntity array in one scope and commits only if DoSave returns no
        /// broken rules. Rules of any kind, including modification conflicts, leave the scope
        /// uncommitted.
        /// </summary>
        public SaveResult Save(IDataContext context, ChangedEntity[] changes)
        {
            try
            {
                return
                    _databaseOperationRetryHelper.Try(
                        () =>
                            {
                                using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                                {
                                    SaveResult result = DoSave(context, changes);
                                    if (result.BrokenRules == null || result.BrokenRules.Count == 0)
                                    {
                                        scope.Commit();
                                    }
                                    return result;
                                }
                            });
            }
            catch (DatabaseDeadlockException)
            {
                var result = new SaveResult();
                result.BrokenRules.Add(new BrokenRule(Resource.Database_Deadlock));
                return result;
            }
        }

        /// <summary>
        /// The context isn't used; the time comes from BaseBC.GetUtcDateTime.
        /// </summary>
        public DateTime GetDateTimeInServer(IDataContext context)
        {
            return BaseBC.GetUtcDateTime();
        }

        /// <summary>
        /// Treats a root entity as deleted when its BC no longer returns it by Id. Child entities
        /// throw NotImplementedException.
        /// </summary>
        public bool IsEntityDeleted(IDataContext context, BaseEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            object bc = BCMapper.Instance.GetBC(context, entity.GetType().Name);

            if (bc is IChildEntityBC)
            {
                throw new NotImplementedException("Functionality not implemented yet!");
            }
            var rootEntityBc = bc as IRootEntityBC;

            return rootEntityBc.Get(entity.Id) == null;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException when the BC found for the type name isn't an
        /// IEntityBC.
        /// </summary>
        public bool IsEntityUnique(IDataContext context, BaseEntity entity)
        {
            return ((IEntityBC)BCMapper.Instance.GetBC(context, entity.GetType().Name)).IsEntityUnique(entity);
        }

        /// <summary>
        /// Only root entities are supported. The BC is chosen by the runtime type name of the
        /// entity being moved.
        /// </summary>
        public List<object> GetReferencedEntitiesForMoving(IDataContext context, BaseEntity entityBeingMoved, BaseEntity newLocation)
        {
            object bc = BCMapper.Instance.GetBC(context, entityBeingMoved.GetType().Name);

            if (bc is IChildEntityBC)
            {
                throw new NotImplementedException("Functionality not implemented yet!");
            }
            var rootEntityBc = bc as IRootEntityBC;

            return rootEntityBc.GetReferencedEntitiesForMoving(entityBeingMoved, newLocation);
        }

        /// <summary>
        /// The BC is chosen by masterContainerTypeName, not by the runtime type of masterContainer.
        /// </summary>
        public object GetEntitiesByMasterContainerId(IDataContext context, BaseEntity masterContainer, string masterContainerTypeName)
        {
            var bc = BCMapper.Instance.GetBC(context, masterContainerTypeName) as IMasterContainerBC;

            return bc.GetEntities(masterContainer);
        }

        /// <summary>
        /// Reverses CustomSave's order: the custom function runs first as a validation step, and
        /// the changes are saved only when it yields no rules.
        /// </summary>
        public SaveResult CustomValidateAndSave(IDataContext context, ChangedEntity[] changes, string entityTypeName, Enum customFunction, object[] parameters)
        {
            try
            {
                return _databaseOperationRetryHelper.Try(
                    () =>
                        {
                            using (var scope = CreateTransactionScope(ref context, TransactionScopeDisposed))
                            {
                                var saveResult = new SaveResult();
                                object obj = ExecuteInternal(context, customFunction, entityTypeName, parameters);
                                // Only an IList<BrokenRule> result counts as rules. Any other
                                // return value, including a BrokenRule sequence that isn't an
                                // IList, is ignored.
                                if (obj != null && obj is IList<BrokenRule>)
                                {
                                    saveResult.BrokenRules.AddRange((IList<BrokenRule>)obj);
                                }
                                if (saveResult.BrokenRules.Count > 0)
                                {
                                    // Returning before DoSave leaves nothing saved and the scope
                                    // uncommitted.
                                    return saveResult;
                                }

                                // The validation result is replaced here; it is known to be empty
                                // at this point.
                                saveResult = DoSave(context, changes);
                                if (saveResult.BrokenRules.Count == 0)
                                {
                                    scope.Commit();
                                }
                                return saveResult;
                            }
                        });
            }
            catch (DatabaseDeadlockException)
            {
                var result = new SaveResult();
                result.BrokenRules.Add(new BrokenRule(Resource.Database_Deadlock));
                return result;
            }
        }

        /// <summary>
        /// Validates the request before reaching the BC. A null request or EntityType throws
        /// ArgumentNullException, and EntityIds and Timestamps of different lengths (for example
        /// three Ids with two timestamps) throw ArgumentException. A BC that isn't an IEntityBC
        /// yields a null response.
        /// </summary>
        public GetUpdateInformationResponse GetUpdateInformation(IDataContext context, GetUpdateInformationRequest request)
        {
            GetUpdateInformationResponse response = null;
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }
            if (request.EntityType == null)
            {
                throw new ArgumentNullException("request.EntityType");
            }
            if (request.EntityIds.Length != request.Timestamps.Length)
            {
                throw new ArgumentException("entityIds and timestamps array have different length!");
            }
            var entityBC = BCMapper.Instance.GetBC(context, request.EntityType.Name) as IEntityBC;
            if (entityBC != null)
            {
                response = entityBC.GetUpdateInformation(request);
            }

            return response;
        }

        public IList GetAllItems(IDataContext context, string entityTypeName, string parentTypeName, Guid parentId, long? parentDatabaseId = null)
        {
            var bc = BCMapper.Instance.GetBC(context, entityTypeName) as IRootEntityBC;
            // A null or empty parentTypeName passes a null parent type to GetAllItems.
            Type parentType = string.IsNullOrEmpty(parentTypeName) ? null : Type.GetType(parentTypeName);

            return bc.GetAllItems(parentType, parentId, parentDatabaseId);
        }

        /// <summary>
        /// Records every entity's incoming timestamp first, then consumes a working copy of changes
        /// from the front until it is empty. A change whose BC is an ISaveBulkChangesBC pulls its
        /// whole type-and-status group, plus any parent groups, out of the list at once. Other
        /// changes are saved and removed one at a time.
        /// </summary>
        private SaveResult DoSave(IDataContext context, ChangedEntity[] changes)
        {
            var result = new SaveResult();
            IEnumerable<BrokenRule> brokenRules = null;
            foreach (ChangedEntity item in changes)
            {
                BaseEntity baseEntity = item.Entity;
                if (baseEntity != null)
                {
                    result.OriginalTimeStamps[baseEntity.Id] = baseEntity.TimeStamp;
                }
            }

            var leftChanges = new List<ChangedEntity>(changes);
            // Stops early on the first batch of rules that contains anything other than a
            // ModificationConflictBrokenRule; conflict-only batches are recorded and the loop
            // continues. Example: with three changes where the first reports only a conflict and
            // the second a validation rule, the third is never saved.
            while (leftChanges.Count > 0)
            {
                ChangedEntity changedEntity = leftChanges[0];
                // The BC is resolved by the runtime type's short Name only, so two entity types
                // with the same name in different namespaces share one lookup key.
                string entityType = changedEntity.Entity.GetType().Name;
                var bc = BCMapper.Instance.GetBC(context, entityType) as IEntityBC;

                if (bc == null)
                {
                    throw new NotImplementedException(
                        string.Format(CultureInfo.CurrentCulture, "No IEntityBC has been registered to handle entities of type '{0}'", entityType));
                }

                if (bc is ISaveBulkChangesBC)
                {
                    brokenRules = DoBulkSave(context, leftChanges, changedEntity, (ISaveBulkChangesBC)bc, result);
                }
                else
                {
                    brokenRules = DoSave(changedEntity, context, bc, result);
                    leftChanges.Remove(changedEntity);
                }
                if (brokenRules != null && brokenRules.Any())
                {
                    result.BrokenRules.AddRange(brokenRules);

                    if (!brokenRules.All(rule => rule is ModificationConflictBrokenRule))
                    {
                        break;
                    }
                }
            }
            // Built from the original changes array, so IgnoreChanges[i] lines up with changes[i].
            // Changes that the single-change path marked Ignore show as true.
            result.IgnoreChanges = changes.Select(c => c.Status == ChangedStatus.Ignore).ToArray();

            return result;
        }

        /// <summary>
        /// Dispatches one change by status: Added goes to Insert, Modified to Update, Removed to
        /// Delete. Any other status saves nothing but still records the timestamp.
        /// </summary>
        private IEnumerable<BrokenRule> DoSave(ChangedEntity changedEntity, IDataContext context, IEntityBC bc, SaveResult result)
        {
            List<BrokenRule> brokenRules = null;
            switch (changedEntity.Status)
            {
                case ChangedStatus.Added:
                    var rootbc = bc as IRootEntityBC;
                    if (rootbc != null)
                    {
                        brokenRules = rootbc.Insert(changedEntity.Entity);
                    }
                    else
                    {
                        // The direct cast throws InvalidCastException for a BC that is neither a
                        // root nor a child BC.
                        brokenRules = ((IChildEntityBC)bc).Insert(changedEntity.Entity, changedEntity.ParentType, changedEntity.ParentId, changedEntity.Parent?.DatabaseId);
                    }
                    break;
                case ChangedStatus.Modified:
                    brokenRules = bc.Update(changedEntity.Entity);

                    break;
                case ChangedStatus.Removed:
                    brokenRules = bc.Delete(changedEntity.Entity);

                    // A clean delete writes a deleted-entity record with the entity Id and parent
                    // Id, except for ManyToManyRelation entities.
                    if (brokenRules == null || brokenRules.Count == 0)
                    {
                        if (!(changedEntity.Entity is ManyToManyRelation))
                        {
                            BCHelper.AddDeletedEntityRecord(context, changedEntity.Entity.Id, changedEntity.ParentId);
                        }
                    }
                    else if (brokenRules.Count == 1 && brokenRules[0].MessageOrMessageID == BrokenRuleKeys.DatabaseIgnoredDelete)
                    {
                        // A single DatabaseIgnoredDelete rule is not treated as a failure: the
                        // change is marked Ignore and the rule is cleared, so the delete neither
                        // blocks the commit nor stops DoSave's loop.
                        changedEntity.Status = ChangedStatus.Ignore;
                        brokenRules.Clear();
                    }

                    break;
            }

            // Uses Add rather than the indexer, so a second change with the same entity Id throws
            // ArgumentException. The timestamp is read after the BC call, so it is whatever the BC
            // left on the entity.
            result.TimestampDictionary.Add(changedEntity.Entity.Id, changedEntity.Entity.TimeStamp);

            return brokenRules;
        }

        /// <summary>
        /// Saves every remaining change with the same exact entity type and status as changedEntity
        /// in one BC call. For inserts and updates it first recurses into each distinct parent type
        /// that has a pending change with the same status and a bulk BC. For example, an Added
        /// child group whose ParentType is Order saves the Added Order group before itself.
        /// </summary>
        private IEnumerable<BrokenRule> DoBulkSave(
            IDataContext context,
            List<ChangedEntity> leftChanges,
            ChangedEntity changedEntity,
            ISaveBulkChangesBC saveBulkChangesBC,
            SaveResult result)
        {
            var brokenRules = new List<BrokenRule>();
            var savedChanges =
                leftChanges.Where(c => c.Entity.GetType() == changedEntity.Entity.GetType() && c.Status == changedEntity.Status).ToList();

            if (changedEntity.Status != ChangedStatus.Removed)
            {
                IEnumerable<Type> parentTypes = savedChanges.Select(c => c.ParentType).Distinct();

                foreach (Type parentType in parentTypes)
                {
                    // Skips a parent type equal to the entity's own type, which would otherwise
                    // recurse into the same group.
                    if (parentType != changedEntity.Entity.GetType())
                    {
                        ChangedEntity parentChange = leftChanges.FirstOrDefault(s => s.Entity.GetType() == parentType && s.Status == changedEntity.Status);
                        if (parentChange != null)
                        {
                            var parentBulk = BCMapper.Instance.GetBC(context, parentType.Name) as ISaveBulkChangesBC;
                            if (parentBulk != null)
                            {
                                brokenRules.AddRange(DoBulkSave(context, leftChanges, parentChange, parentBulk, result));
                            }
                        }
                    }
                }
            }

            // savedChanges was taken before the recursion, so parent groups that were removed from
            // leftChanges in the meantime aren't in it.
            var entities = savedChanges.Select(c => c.Entity).Cast<BaseEntity>().ToArray();
            switch (changedEntity.Status)
            {
                case ChangedStatus.Added:
                    var eprs = new List<EntityParentInfo>();
                    foreach (ChangedEntity change in savedChanges)
                    {
                        eprs.Add(new EntityParentInfo(change.Entity.Id, change.ParentType, change.ParentId, change.Parent?.DatabaseId));
                    }

                    // Each EntityParentInfo pairs an entity Id with its parent type, id and
                    // database id, in the same order as entities.
                    brokenRules.AddRange(saveBulkChangesBC.Insert(entities, eprs.ToArray()));
                    break;
                case ChangedStatus.Modified:
                    brokenRules.AddRange(saveBulkChangesBC.Update(entities));
                    break;
                case ChangedStatus.Removed:
                    brokenRules.AddRange(saveBulkChangesBC.Delete(entities));
                    break;
            }

            // Every group member is timestamped and removed whether or not the BC returned rules;
            // the caller decides whether to stop.
            var toRemove = new HashSet<ChangedEntity>();
            foreach (ChangedEntity change in savedChanges)
            {
                result.TimestampDictionary.Add(change.Entity.Id, change.Entity.TimeStamp);
                toRemove.Add(change);
            }
            leftChanges.RemoveAll(toRemove.Contains);

            return brokenRules;
        }

        /// <summary>
        /// Prefers an IEntityBC registered under entityType. Otherwise entityType must be a type
        /// name that Type.GetType can resolve, and the true argument makes an unknown name throw. A
        /// new instance is created through a constructor that may be non-public, and the instance
        /// method named after the enum value is invoked with parameters; for example, a value
        /// Recalculate calls Recalculate.
        /// </summary>
        private object ExecuteInternal(IDataContext context, Enum customFunc, string entityType, object[] parameters)
        {
            object result = null;
            var bc = BCMapper.Instance.GetBC(context, entityType) as IEntityBC;

            if (bc != null)
            {
                result = bc.ExecuteCustomFunction(customFunc, parameters);
            }
            else
            {
                Type type = Type.GetType(entityType, true);
                result = type.InvokeMember(
                    customFunc.ToString(),
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod,
                    null,
                    Activator.CreateInstance(type, true),
                    parameters);
            }

            return result;
        }

        /// <summary>
        /// LormeNixTransactionScope may return a different context through ref. The Disposed
        /// subscription is what later calls TransactionScopeDisposed.
        /// </summary>
        private ITransactionScope CreateTransactionScope(ref IDataContext dataContext, EventHandler transactionScopeDisposedHandler)
        {
            var transactionScope = LormeNixTransactionScope.CreateTransactionScope(ref dataContext);
            transactionScope.Disposed += transactionScopeDisposedHandler;
            return transactionScope;
        }
    }
}
