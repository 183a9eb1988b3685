/*
 * Dispatches each CustomFunction value to a method that reads, creates or deletes sync hierarchy
 * levels through a SyncHierarchyDAC, or that asks the business component registered for a
 * hierarchy root type which entities in its hierarchy were modified. Callers pass arguments as a
 * positional object array, and each case casts them by index. Before any call that takes an enum
 * type describing hierarchy levels, VerifyIfEnum rejects types that are not enums. The DAC is
 * bound to the current data context and is rebuilt each time DataContext is assigned, so later
 * calls use the new context.
 */
namespace LormeNix.Common.BusinessLogic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.DataAccess;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// SyncHierarchyBC is a wrapper business class which provides plurality of APIs pertaining to Sync Hierarchy feature.
    /// </summary>
    [NonEntityBC]
    public class SyncHierarchyBC : BaseNonEntityBC
    {
        #region Fields

        /// <summary>
        /// Data access object bound to the current data context; ResetDAC replaces it when the
        /// context changes.
        /// </summary>
        private SyncHierarchyDAC _dac;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SyncHierarchyBC class.
        /// </summary>
        public SyncHierarchyBC()
        {
            // Builds the DAC from whatever context the base class holds at construction time.
            ResetDAC();
        }

        #endregion

        #region NonEntityBC Members

        /// <summary>
        /// Execute the requested custom function
        /// </summary>
        /// <param name="customFunction">The custom function enumeration that should be executed.</param>
        /// <param name="parameters">The parameters that are associated with that function.</param>
        /// <returns>The requested data.</returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Executes the custom function.
        /// </summary>
        /// <param name="customFunction">The custom function.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>An object.</returns>
        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            // Arguments must match each case by index and type: a wrong type throws
            // InvalidCastException and a short array throws IndexOutOfRangeException. A value with
            // no case, and DeleteSyncHierarchy, both return null.
            switch (customFunction)
            {
                case CustomFunction.GetSyncHierarchy:
                    result = GetSyncHierarchy((long)parameters[0], (Type)parameters[1]);
                    break;
                case CustomFunction.CreateSyncHierarchy:
                    // Order is root id, the enum values for the levels, the enum type, then the
                    // session id.
                    result = CreateSyncHierarchy((long)parameters[0], (IEnumerable)parameters[1], (Type)parameters[2], (Guid)parameters[3]);
                    break;
                case CustomFunction.GetModifiedEntitiesInHierarchy:
                    result = GetModifiedEntitiesInHierarchy((IEnumerable<SyncHierarchyLevel>)parameters[0], (Type)parameters[1]);
                    break;
                case CustomFunction.DeleteSyncHierarchy:
                    this.DeleteSyncHierarchy((long[])parameters[0], (Guid)parameters[1]);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Item1 holds the modified entity details and Item2 holds the levels that the root
        /// business component returns through its out parameter.
        /// </summary>
        private Tuple<IEnumerable<SyncHierarchyDetail>, IEnumerable<SyncHierarchyLevel>> GetModifiedEntitiesInHierarchy(
           IEnumerable<SyncHierarchyLevel> cachedSyncHierarchyLevels, 
           Type hierarchyRootType)
        {
            IEnumerable<SyncHierarchyLevel> newSyncHierarchyLevels;

            // Throws if the business component registered under the root type's name does not
            // implement ISyncHierarchyRootBC.
            ISyncHierarchyRootBC syncHierarchyRootBC = GetSyncHierarchyRootBC(hierarchyRootType);
            var modifiedEntitiesInHierarchy = syncHierarchyRootBC.GetModifiedEntitiesInHierarchy(cachedSyncHierarchyLevels, out newSyncHierarchyLevels);
            return new Tuple<IEnumerable<SyncHierarchyDetail>, IEnumerable<SyncHierarchyLevel>>(modifiedEntitiesInHierarchy, newSyncHierarchyLevels);
        }

        private IEnumerable<SyncHierarchyLevel> GetSyncHierarchy(long hierarchyRootId, Type syncHierarchyEnumType)
        {
            // Fails before the database is queried when the type is not an enum.
            this.VerifyIfEnum(syncHierarchyEnumType);
            return this._dac.GetSyncHierarchy(hierarchyRootId, syncHierarchyEnumType);
        }

        private void DeleteSyncHierarchy(long[] hierarchyRootIds, Guid loggedInUsersId)
        {
            _dac.DeleteSyncHierarchy(hierarchyRootIds,loggedInUsersId);
        }

        public IEnumerable<SyncHierarchyLevel> CreateSyncHierarchy(long hierarchyRootdbId, IEnumerable syncHierarchyEnumValues, Type syncHierarchyEnumType, Guid loggedInSessionId)
        {
            VerifyIfEnum(syncHierarchyEnumType);
            return this._dac.CreateSyncHierarchy(hierarchyRootdbId, syncHierarchyEnumValues, syncHierarchyEnumType, loggedInSessionId);
        }

        public IEnumerable<SyncHierarchyDetail> CreateSyncHierarchyDetails(TypedDataReader dataReader, Type syncHierarchyEnumType, IEnumerable<BaseEntity> entities)
        {
            this.VerifyIfEnum(syncHierarchyEnumType);
            // Groups entities by Id. Duplicate ids do not throw; the first entity with a given id
            // is used. An id with no match yields an empty group, so that detail's ModifiedEntity
            // becomes null.
            var entityLookUp = entities.ToLookup(x => x.Id, x => x);
            var modifiedEntities = this._dac.CreateSyncHierarchyDetails(dataReader, syncHierarchyEnumType);
            foreach (var modifiedEntity in modifiedEntities)
            {
                // Attaches the in-memory entity to each row read from the data reader, matching on
                // EntityId.
                modifiedEntity.ModifiedEntity = entityLookUp[modifiedEntity.EntityId].FirstOrDefault();
            }
            return modifiedEntities;
        }

        public IEnumerable<SyncHierarchyLevel> CreateSyncHierarchyLevels(TypedDataReader dataReader, Type syncHierarchyEnumType)
        {
            this.VerifyIfEnum(syncHierarchyEnumType);
            return this._dac.CreateSyncHierarchyLevelsFromDataReader(dataReader, syncHierarchyEnumType);
        }

        private void VerifyIfEnum(Type syncHierarchyEnumType)
        {
            // A null type throws NullReferenceException here, not the message below.
            if (!syncHierarchyEnumType.IsEnum)
                throw new Exception("The type should be a type of enum which represents sync hierarchy levels");
        }

        public static ISyncHierarchyRootBC GetSyncHierarchyRootBC(Type hierarchyRootType)
        {
            // The lookup uses the type's simple Name in the default context, not this instance's
            // DataContext. The as cast yields null when the component lacks the interface.
            ISyncHierarchyRootBC syncHierarchyRootBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, hierarchyRootType.Name) as ISyncHierarchyRootBC;

            if (syncHierarchyRootBC == null)
                throw new Exception(hierarchyRootType.Name + "should implement ISyncHierarchyRootBC");
            return syncHierarchyRootBC;
        }

        private void ResetDAC()
        {
            this._dac = new SyncHierarchyDAC(base.DataContext);
        }

        /// <summary>
        /// Only the setter is overridden; reads go to the base property.
        /// </summary>
        public override IDataContext DataContext
        {
            set
            {
                // The base context is set first so that ResetDAC reads the new value.
                base.DataContext = value;
                this.ResetDAC();
            }
        }

        #endregion

        #region Nested Types

        public enum CustomFunction
        {
            GetModifiedEntitiesInHierarchy,
            GetSyncHierarchy,
            CreateSyncHierarchy,
            DeleteSyncHierarchy

        }
        #endregion
    }
}
