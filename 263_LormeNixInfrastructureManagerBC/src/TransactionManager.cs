/*
 * Front for data access and soft locking over one IDataContext. Most public methods forward to a
 * TransactionManagerService with that context, or to a LockBC built on it. They pass any exception
 * through HandleException, which logs non-ServiceException errors and wraps them in
 * ServiceException, so callers see one exception type. Save paths hand the service result to
 * PostSave. PostSave copies new timestamps onto saved entities and marks ignored changes, or
 * restores original timestamps when rules broke. Typed variants check that the untyped service
 * result fits the requested type before casting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.BC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.BaseClasses.Globalization;
using System.Collections;
using LormeNix.Infrastructure.BaseClasses;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.ManagerBC
{
    public sealed class TransactionManager
    {
        /// <summary>
        /// Built in the static initializer, so DataContextBuilder.DefaultContext must be usable the
        /// first time the type is touched. A null there makes the constructor throw and the type
        /// fail to initialize.
        /// </summary>
        private static TransactionManager _defaultInstance = new TransactionManager(DataContextBuilder.DefaultContext);

        private readonly IDataContext _context;
        /// <summary>
        /// Each instance has its own service object, and the context is handed to it on each call
        /// that needs it.
        /// </summary>
        private readonly ITransactionManagerService _service = new TransactionManagerService();
        /// <summary>
        /// All lock operations go through this LockBC, created on the same context in the
        /// constructor.
        /// </summary>
        private readonly LockBC _lockBC;

        public static TransactionManager DefaultInstance
        {
            get { return _defaultInstance; }
        }

        public TransactionManager(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
            _lockBC = new LockBC(_context);
        }
        // name: Execute
       //  Parameters:<T> :- Instance of the class used in the Func delegate
       //             func:- Instance of the delegate.
       // Function  : Contains the PL for pass the instance of the delegate and execute.

        public T Execute<T>(Func<T> func)
        {
            // No try/catch here, so exceptions from the service reach the caller unwrapped.
            return _service.Execute<T>(func);
        }

        // name: ExecuteWithTransaction
        //  Parameters:<T> :- Instance of the class used in the Func delegate
        //             func:- Instance of the delegate.
        // Function  : Contains the PL for pass the instance of the delegate and execute with transaction.

        public T ExecuteWithTransaction<T>(Func<T> func)
        {
            // Unlike Execute, the service also receives _context; exceptions are not wrapped here
            // either.
            return _service.ExecuteWithTransaction<T>(func, _context);
        }

        public void Execute(Action action)
        {
            // The action is wrapped in a Func<bool> that returns true, so the generic service
            // entry can be reused; the bool is discarded.
            _service.Execute<bool>(() =>
            {
                action();
                return true;
            });
        }

        public void ExecuteWithTransaction(Action action)
        {
            // The same bool wrapper as Execute(Action), but on the path that receives the context.
            _service.ExecuteWithTransaction<bool>(() =>
            {
                action();
                return true;
            }, _context);
        }

        public IEnumerable<EntitiesInMasterContainer> GetEntitiesByMasterContainerId(BaseEntity masterContainer, Type masterContainerType)
        {
            try
            {
                // The service returns object. A non-null result of another type makes the cast
                // throw InvalidCastException, which the catch wraps in ServiceException. Only the
                // short Name of the container type is sent.
                object enumerable = _service.GetEntitiesByMasterContainerId(_context, masterContainer, masterContainerType.Name);
                return (IEnumerable<EntitiesInMasterContainer>)enumerable;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                // Reached only when HandleException returns, which happens for a ServiceException;
                // that exception is rethrown with its stack intact. Other exceptions leave through
                // the new ServiceException thrown inside HandleException.
                throw;
            }
        }

        public object ExecuteCustomFunction(Enum customFunction, Type entityType, params object[] parameters)
        {
            // Passes false, so this overload takes the service's non-transactional path, unlike
            // the short ExecuteMethodInNonEntityBC overloads, which pass true.
            object returnValue = ExecuteCustomFunction(customFunction, entityType, false, parameters);

            return returnValue;
        }

        public object ExecuteMethodInNonEntityBC(string entityBCTypeName, Enum customFunction, params object[] parameters)
        {
            return ExecuteMethodInNonEntityBC(true, entityBCTypeName, customFunction, parameters);
        }

        public object ExecuteMethodInNonEntityBC(bool isSupportTransaction, string entityBCTypeName, Enum customFunction, params object[] parameters)
        {
            try
            {
                // The BC is named only by the type name string the caller gives, passed through
                // unchanged.
                object returnValue = _service.ExecuteMethodInNonEntityBC(_context, isSupportTransaction, entityBCTypeName, customFunction, parameters);
                return returnValue;

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public TReturnValue ExecuteMethodInNonEntityBC<TReturnValue, TEntityBC>(Enum customFunction, params object[] parameters)
        {
            return ExecuteMethodInNonEntityBC<TReturnValue, TEntityBC>(true, customFunction, parameters);
        }

        public TReturnValue ExecuteMethodInNonEntityBC<TReturnValue, TEntityBC>(bool isSupportTransaction, Enum customFunction, params object[] parameters)
        {
            try
            {
                // Only the short Name of TEntityBC is sent, not its namespace or assembly.
                var entityBCType = typeof(TEntityBC).Name;
                object returnValue = ExecuteMethodInNonEntityBC(isSupportTransaction, entityBCType, customFunction, parameters);

                // Null is accepted for reference and Nullable types but rejected for plain value
                // types. For example, TReturnValue int with a null result, or string with a boxed
                // 5, both throw.
                if (!CanObjectCanBeCastToType<TReturnValue>(returnValue))
                {
                    // This ApplicationException is caught just below and wrapped in
                    // ServiceException by HandleException.
                    throw new ApplicationException(string.Format("Executing NonEntityBC custom function {0} doesn't return proper result.\nExpected is of type {1}, but return value is {2}",
                                                                 customFunction, typeof(TReturnValue).Name, returnValue));
                }
                return (TReturnValue)returnValue;

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public TReturnValue ExecuteCustomFunction<TReturnValue, TEntity>(Enum customFunction, params object[] parameters)
            where TEntity : BaseEntity
        {
            try
            {
                var entityType = typeof(TEntity).Name;
                // This overload always uses the transactional service call, unlike
                // ExecuteCustomFunction(Enum, Type, params), which passes false.
                object returnValue = _service.ExecuteCustomFunctionWithTransaction(_context, customFunction, entityType, parameters);

                // Same test as CanObjectCanBeCastToType, written inline.
                if ((returnValue == null && typeof(TReturnValue).IsValueType && Nullable.GetUnderlyingType(typeof(TReturnValue)) == null) ||
                    (returnValue != null && !(returnValue is TReturnValue)))
                {
                    throw new ApplicationException(string.Format("Executing CustomFunction {0} doesn't return proper result.\nExpected is of type {1}, but return value is {2}",
                                                                 customFunction, typeof(TReturnValue).Name, returnValue));
                }
                return (TReturnValue)returnValue;

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public object ExecuteCustomFunction(Enum customFunction, Type entityType, bool isSupportTransaction, params object[] parameters)
        {
            try
            {
                string entityTypeName = string.Empty;
                // Types derived from BaseEntity are sent by short Name, any other type by
                // AssemblyQualifiedName, and a null type as an empty string. For example, an
                // entity class Foo becomes "Foo", while a non-entity class carries its full
                // assembly-qualified name.
                if (entityType != null && entityType.IsSubclassOf(typeof(BaseEntity)))
                {
                    entityTypeName = entityType != null ? entityType.Name : string.Empty;
                }
                else
                {
                    entityTypeName = entityType != null ? entityType.AssemblyQualifiedName : string.Empty;
                }
                // The flag alone picks between the transactional and plain service calls.
                if (isSupportTransaction)
                {
                    return _service.ExecuteCustomFunctionWithTransaction(_context, customFunction, entityTypeName, parameters);
                }
                return _service.ExecuteCustomFunction(_context, customFunction, entityTypeName, parameters);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public bool IsEntityDeleted(BaseEntity entity)
        {
            try
            {
                return _service.IsEntityDeleted(_context, entity);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public BaseEntity Get(Type entityType, Guid entityId, long? databaseId = null)
        {
            try
            {
                // A null entityType becomes an empty name instead of failing here.
                string entityTypeName = entityType != null ? entityType.Name : string.Empty;
                return _service.Get(_context, entityTypeName, entityId, databaseId);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public BaseEntity[] GetByParent(Type entityType, Type parentType, Guid parentId = default(Guid), long? parentDatabaseId = null)
        {
            try
            {
                // Parent types go by AssemblyQualifiedName, while the entity type goes by short
                // Name, and a null parentType is sent as an empty string. entityType must not be
                // null: reading its Name would throw NullReferenceException, which then reaches
                // the caller as ServiceException.
                string parentTypeName = parentType != null ? parentType.AssemblyQualifiedName : string.Empty;
                return _service.GetByParent(_context, entityType.Name, parentTypeName, parentId, parentDatabaseId);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public List<object> GetReferencedEntitiesForMoving(BaseEntity entityBeingMoved, BaseEntity newLocation)
        {
            try
            {
                return _service.GetReferencedEntitiesForMoving(_context, entityBeingMoved, newLocation);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public IList GetAllItems(Type entityType, Type parentType = null, Guid parentId = default(Guid), long? parentDatabaseId = null)
        {
            try
            {
                // Every parent argument is optional; with none given, the parent type name is
                // empty and parentId is Guid.Empty.
                string parentTypeName = parentType != null ? parentType.AssemblyQualifiedName : string.Empty;
                return _service.GetAllItems(_context, entityType.Name, parentTypeName, parentId, parentDatabaseId);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public Guid[] GetIdsByParent(Type entityType, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            try
            {
                string parentTypeName = parentType != null ? parentType.AssemblyQualifiedName : string.Empty;
                return _service.GetIdsByParent(_context, entityType.Name, parentTypeName, parentId, parentDatabaseId);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public bool IsEntityUnique(BaseEntity entity)
        {
            try
            {
                return _service.IsEntityUnique(_context, entity);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public List<BrokenRule> Save(ChangedEntity[] changes)
        {
            try
            {
                // The service writes the changes, then PostSave updates the in-memory entities
                // from its result before the broken rules are returned.
                SaveResult saveResult = _service.Save(_context, changes);
                return PostSave(changes, saveResult);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public List<BrokenRule> Save(ChangedEntity[] changes, string entityOrNonEntityBCName, Enum customFunction, params object[] param)
        {
            try
            {
                // The changes are routed through the named BC's custom function, and the result
                // goes through the same PostSave as Save.
                var saveResult = _service.CustomSave(_context, changes, entityOrNonEntityBCName, customFunction, param);

                return PostSave(changes, saveResult);

            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public DateTime GetDateTimeInServer()
        {
            try
            {
                return _service.GetDateTimeInServer(_context);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
        {
            try
            {
                // Checked inside the try, so the ArgumentNullException reaches the caller wrapped
                // in ServiceException.
                if (request == null)
                {
                    throw new ArgumentNullException("request");
                }
                return _service.GetUpdateInformation(_context, request);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public List<BrokenRule> CustomValidateAndSave(ChangedEntity[] changes, Type entityType, Enum customFunction, object[] param)
        {
            try
            {
                if (entityType == null)
                {
                    throw new ArgumentNullException("entityType");
                }
                // The entity type is sent by short Name; changes and param go to the service as
                // given.
                var saveResult = _service.CustomValidateAndSave(_context, changes, entityType.Name, customFunction, param);
                return PostSave(changes, saveResult);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public EntityLock[] RefreshLock(IEnumerable<EntityLock> entityLocks)
        {
            try
            {
                // Lock calls go straight to LockBC on this manager's context; only the exception
                // wrapping is added.
                return _lockBC.RefreshLock(entityLocks);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public IEnumerable<EntityLock> GetAllEntityLocks()
        {
            try
            {
                return _lockBC.GetAllEntityLocks();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public EntityLock GetEntityLock(IEnumerable<Guid> entityIds)
        {
            try
            {
                return _lockBC.GetEntityLock(entityIds);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public EntityLock LockEntity(EntityLock entityLock)
        {
            try
            {
                return _lockBC.LockEntity(entityLock);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public EntityLock UnlockEntity(EntityLock entityLock)
        {
            // Unlock entity doesn't have to be called in database transaction as it is checking for parent,
            // and if parent is locked by other user it is ok to unlock, so there will not be
            // any commit or rollback depending on return value 
            try
            {
                return _lockBC.UnlockEntity(entityLock);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public void DeleteAbandonedLocks()
        {
            try
            {
                _lockBC.DeleteAbandonedLocks();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        public EntityLock ForceUnlockEntity(EntityLock entityLock)
        {
            try
            {
                return _lockBC.ForceUnlockEntity(entityLock);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }

        // check if value of type object (can be null) can be casted to type passed as type parameter
        private static bool CanObjectCanBeCastToType<T>(object value)
        {
            // Null fits reference types and Nullable<T> but not plain value types: for T int a
            // null fails, for int? it passes.
            if (value == null && typeof(T).IsValueType && Nullable.GetUnderlyingType(typeof(T)) == null)
            {
                return false;
            }

            // A non-null value must be an instance of T, since the is test ignores conversions;
            // for example, a boxed int fails for T long.
            if (value != null && !(value is T))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Matches changes to the service result by entity Id for timestamps and by position for
        /// IgnoreChanges, updating the entities in place.
        /// </summary>
        private static List<BrokenRule> PostSave(IList<ChangedEntity> changes, SaveResult saveResult)
        {
            // A null result leaves every entity untouched and yields a new empty list.
            if (saveResult != null)
            {
                // With no broken rules, each changed entity that has an entry in
                // TimestampDictionary takes its new timestamp; entities without an entry keep
                // theirs.
                if (saveResult.BrokenRules.Count == 0)
                {
                    // Indexed by position because IgnoreChanges lines up with changes entry by
                    // entry. A non-empty IgnoreChanges must hold at least one flag per change; an
                    // empty one is skipped.
                    for (int i = 0; i < changes.Count; i++)
                    {
                        BaseEntity changedEntity = changes[i].Entity;
                        if (changedEntity != null && saveResult.TimestampDictionary.ContainsKey(changedEntity.Id))
                        {
                            changedEntity.TimeStamp = saveResult.TimestampDictionary[changedEntity.Id];
                        }

                        // IgnoreChanges[i] is set used from s_sp_changedentity_update stored procedure
                        // when saving sets ignore as true in case the entity was new and was soft deleted
                        // in that case the current timestamp has to be set on the deleted entity
                        if (saveResult.IgnoreChanges.Length != 0 && saveResult.IgnoreChanges[i])
                        {
                            changes[i].Status = ChangedStatus.Ignore; 
                        }
                    }
                }
                else // rolled back because validation 
                {
                    // Each entity whose Id appears in OriginalTimeStamps gets that value back; the
                    // others keep the timestamp they hold, and null entities are skipped.
                    foreach (ChangedEntity change in changes)
                    {
                        BaseEntity changedEntity = change.Entity;
                        SqlBinary originalTimeStamp;
                        if (changedEntity != null && saveResult.OriginalTimeStamps.TryGetValue(changedEntity.Id, out originalTimeStamp))
                        {
                            changedEntity.TimeStamp = originalTimeStamp;
                        }
                    }

                }

                // The service's rule list is returned as is, in both branches.
                return saveResult.BrokenRules;
            }

            return new List<BrokenRule>();
        }

        /// <summary>
        /// Logs anything that is not already a ServiceException and throws it wrapped, so callers'
        /// throw statements are never reached for those. A ServiceException returns unlogged and is
        /// rethrown by the caller.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is ServiceException)
            {
                return;
            }

            // wrap exception in ServiceException
            SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(exception));
            throw new ServiceException(exception);
        }
    }
}
