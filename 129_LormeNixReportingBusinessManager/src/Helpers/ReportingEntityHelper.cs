/*
 * Static helpers for reporting entities. They find transfer counterparts in a DataTransferEntities
 * set, index and filter entity sequences, and pair context types with their localized display
 * values. ResynchEntities is the involved path: it asks the TransactionManager for the current
 * timestamps of a batch and reloads the stale rows. It then copies them into the cached instances,
 * so existing references see the new values, and reports rows the store no longer returns as
 * deleted. The other methods are independent and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.DataAccess;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessLogic.Print;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public static class ReportingEntityHelper
    {
        public const string EntityTagName = "Entity";
        public const string TypeNameAttributeName = "TypeName";

        /// <summary>
        /// Returns defaultValue only when availableEntities is null. Otherwise the result is
        /// whatever TryFindTransferEntity writes to its out value for this id and type. The bool it
        /// returns is ignored, so a miss does not fall back to defaultValue.
        /// </summary>
        public static IDataMoverIntegration FindAvailableEntity(Guid id, Type type, DataTransferEntities availableEntities, IDataMoverIntegration defaultValue = null)
        {
            // Handle case in which we were not searching on network entities
            if (availableEntities == null)
            {
                return defaultValue;
            }
            // Get the entity which matches the entity from the source list.
            IDataMoverIntegration destinationEntity;
            availableEntities.TryFindTransferEntity(id, type, out destinationEntity);
            return destinationEntity;
        }


        /// <summary>
        /// Extension that returns null when the entity, the manager or the set is null, or when the
        /// set holds no candidates of the entity's runtime type. Otherwise
        /// transferManager.FindMatchingEntity chooses among those candidates.
        /// </summary>
        public static IDataMoverIntegration FindMatchingEntity(this IDataMoverIntegration entity, ICompositeIdDataTransferManager transferManager, DataTransferEntities availableEntities)
        {
            // Get the entity which matches the entity from the source list.
            List<IDataMoverIntegration> matchingEntities;
            if (entity != null && transferManager != null && availableEntities != null &&
                availableEntities.TryFindTransferEntities(entity.GetType(), out matchingEntities))
            {
                return transferManager.FindMatchingEntity(entity, matchingEntities);
            }
            return null;
        }

        /// <summary>
        /// Builds a new id-keyed dictionary; a null sequence yields an empty one. When two entities
        /// share an Id, the later one replaces the earlier instead of throwing as Add would.
        /// </summary>
        public static IDictionary<Guid, T> IndexEntitiesById<T>(IEnumerable<T> entities)
            where T : BaseEntity
        {
            Dictionary<Guid, T> hashList = new Dictionary<Guid, T>();
            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    hashList[entity.Id] = entity;
                }
            }
            return hashList;
        }

        /// <summary>
        /// Returns a new list with only the IsUserDefined entities, in input order; a null sequence
        /// yields an empty list.
        /// </summary>
        public static IEnumerable<IDataMoverIntegration> FilterUserEntities(IEnumerable<IDataMoverIntegration> entities)
        {
            var userEntities = new List<IDataMoverIntegration>();
            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    if (entity.IsUserDefined)
                    {
                        userEntities.Add(entity);
                    }
                }
            }
            return userEntities;
        }

        /// <summary>
        /// For each context type, in the order of contextTypes, takes the first localization whose
        /// Value equals it. Types with no match are left out, and localizations with a null Value
        /// are skipped. Example: types [A, B] and localizations [B1, A1, A2] give [A1, B1].
        /// </summary>
        public static NamedSelectFromValue[] BuildLocalizedContextTypes(IList<DataContextType> contextTypes, IEnumerable<NamedSelectFromValue> availableLocalizations)
        {
            List<NamedSelectFromValue> viewableContextTypes = new List<NamedSelectFromValue>(contextTypes.Count);
            foreach (DataContextType query in contextTypes)
            {
                // Find all views that we need.
                foreach (NamedSelectFromValue view in availableLocalizations)
                {
                    if (view.Value != null)
                    {
                        DataContextType type = (DataContextType)view.Value;
                        if (query == (DataContextType)type)
                        {
                            viewableContextTypes.Add(view);
                            break;
                        }
                    }
                }
            }
            return viewableContextTypes.ToArray();
        }

        /// <summary>
        /// Returns the entities whose stored copy was newer, each as the cached (or passed-in)
        /// instance after it has been overwritten with the fresh values. Entities the store no
        /// longer knows are added to deleted when it is given. The type used for every store call
        /// and the realize manager both come from the first entity, so the sequence is expected to
        /// hold a single entity type.
        /// </summary>
        public static IList<BaseEntity> ResynchEntities(BaseEntity parent, IEnumerable<BaseEntity> entities, ICollection<BaseEntity> deleted = null)
        {
            TransactionManager transactionManager = TransactionManager.DefaultInstance;
            Type type = null;
            IRealizeEntity realizeEntity = null;

            // Collapses duplicate ids so each entity is checked once; the last occurrence wins.
            Dictionary<Guid, BaseEntity> entityList = new Dictionary<Guid, BaseEntity>();
            foreach (BaseEntity entity in entities)
            {
                if (type == null)
                {
                    type = entity.GetType();
                    realizeEntity = ManagerBCMapper.Instance.GetManagerBC(type.Name) as IRealizeEntity;
                }
                entityList[entity.Id] = entity;
            }
            List<BaseEntity> updatatedEntities = new List<BaseEntity>(entityList.Count);
            // An empty input returns an empty list without any call to the transaction manager.
            if (entityList.Count > 0)
            {
                List<ChangedEntity> changeList = null;
                // One batched call returns the current timestamp for each requested id. An id
                // missing from the result is treated below as deleted from the store.
                IDictionary<Guid, System.Data.SqlTypes.SqlBinary> results = transactionManager.ExecuteCustomFunction<IDictionary<Guid, System.Data.SqlTypes.SqlBinary>, LormeNix.Reporting.BusinessEntities.Output.OutputScheme>(OutputSchemeBC.CustomFunction.GetTimeStamps, type, entityList.Keys);
                // Filled lazily, and only when a stale entity has a parent, so the parent's
                // children are loaded at most once per call.
                Dictionary<Guid, BaseEntity> entityParentEntities = null;
                foreach (BaseEntity entity in entityList.Values)
                {
                    System.Data.SqlTypes.SqlBinary testBinary;
                    EntityCache cache = EntityCacheFactory.Instance.GetCache(entity.GetType());
                    if (results.TryGetValue(entity.Id, out testBinary))
                    {
                        // A local timestamp lower than the stored one means the row changed since
                        // it was loaded. Equal or newer timestamps leave the entity untouched and
                        // out of the result.
                        if (entity.TimeStamp.CompareTo(testBinary) < 0)
                        {
                            //get the entity
                            BaseEntity newValue = null;
                            BaseEntity value = cache.GetValue(entity.Id);
                            if (parent == null)
                            {
                                newValue = transactionManager.Get(type, entity.Id);
                            }
                            else
                            {
                                if (entityParentEntities == null)
                                {
                                    entityParentEntities = new Dictionary<Guid, BaseEntity>();
                                    foreach (BaseEntity existingEntity in transactionManager.GetByParent(type, parent.GetType(), parent.Id, null))
                                    {
                                        entityParentEntities[existingEntity.Id] = existingEntity;
                                    }
                                }
                                // If the parent's children do not include this id, newValue stays
                                // null, and the entity is neither updated nor reported as deleted.
                                if (!entityParentEntities.TryGetValue(entity.Id, out newValue))
                                {
                                    newValue = null;
                                }

                            }
                            // note on pattern for this case, this is the existing version of the entity, now updated, in a different thread
                            if (value == null)
                            {
                                // When the entity is not cached, the passed-in instance itself
                                // receives the new values.
                                value = entity;
                            }
                            if (newValue != null)
                            {
                                if (realizeEntity != null)
                                {
                                    realizeEntity.RealizeEntity(newValue);
                                }
                                // since the reference may exist, instead we need to overwrite the values contained within that reference
                                ManagerBCHelper.DeepCopy(newValue, value, cache);
                                updatatedEntities.Add(value);
                            }
                        }
                    }
                    else
                    {
                        if (deleted != null)
                        {
                            deleted.Add(entity);
                        }
                        //check to see if we already know about this deleted item cached
                        if (cache.GetValue(entity.Id) != null)
                        {
                            if (changeList == null)
                            {
                                changeList = new List<ChangedEntity>();
                            }
                            // Changes are computed from the entity toward a null value, and only
                            // entities the cache currently holds get here. All such changes are
                            // collected and applied together after the loop.
                            ChangedEntity[] changes = ManagerBCHelper.GetChanges(entity, null, cache);
                            if (changes.Length > 0)
                            {
                                changeList.AddRange(changes);
                            }
                        }
                    }
                }
                if (changeList != null && changeList.Count > 0)
                {
                    // A single cache update for the whole batch, run after every entity has been
                    // checked.
                    ManagerBCHelper.UpdateCache(changeList.ToArray(), EntityCacheFactory.Instance.GetCache(null));
                }
            }
            return updatatedEntities;
        }

        /// <summary>
        /// Extension that finds the largest TimeStamp. SqlBinary treats null as lower than any
        /// value, so null timestamps never win. Returns false for an empty sequence or when every
        /// timestamp is null. Example: 0x01, null, 0x03 gives 0x03 and true.
        /// </summary>
        public static bool TryGetMaxRecordVersion(this IEnumerable<BaseEntity> entities, out SqlBinary maxRecordVersion)
        {
            maxRecordVersion = (SqlBinary)null;
            foreach (BaseEntity entity in entities)
            {
                if (maxRecordVersion.IsNull || maxRecordVersion.CompareTo(entity.TimeStamp) < 0)
                {
                    maxRecordVersion = entity.TimeStamp;
                }
            }
            return !maxRecordVersion.IsNull;
        }
    }
}
