/*
 * Runs the insert, update and delete pipelines for one entity type, for single entities or bulk
 * arrays, over a DAC looked up by the entity type's name in DACMapper for the current data
 * context. Each pipeline collects BrokenRule objects and moves to the next stage only while the
 * list is empty: validation, before-hook, the DAC call, then the after-hook. When the DAC reports
 * a failed update or delete, GetUpdatedEntity re-reads the stored row and turns the failure into a
 * deletion or modification conflict. Setting DataContext looks the DAC up again, so the DAC
 * follows the context in force.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// TEntity fixes both the DAC type and the mapper key. Casts such as (TEntity)entity throw
    /// InvalidCastException for other entity types, and the surrounding try turns that exception
    /// into a broken rule.
    /// </summary>
    public abstract class BaseBC<TEntity> : BaseBC, IEntityBC, IChildrenOfMasterContainerBC
        where TEntity : BaseEntity
    {
        /// <summary>
        /// Only ResetDAC assigns this field, and ResetDAC is called from the constructor and from
        /// the DataContext setter.
        /// </summary>
        private BaseDAC<TEntity> _theDAC;

        /// <summary>
        /// Exposing the _theDAC with a read-only property.
        /// This is useful for any class derived from BaseBC which
        /// deals with entities of type TEntity and may want to
        /// access the underlying DAC for querying data.
        /// </summary>
        protected BaseDAC<TEntity> DAC
        {
            get { return _theDAC; }
        }

        public BaseBC()
        {
            // Base field initializers run before this body, so the first DAC is resolved against
            // BaseBC's default context; assigning DataContext later replaces it.
            ResetDAC();
        }

        private void ResetDAC()
        {
            // The mapper key is the entity's simple type name: a TEntity named Order looks up
            // "Order". The cast throws if the registered DAC is not a BaseDAC<TEntity>.
            _theDAC = (BaseDAC<TEntity>)DACMapper.Instance.GetDAC(base.DataContext, typeof(TEntity).Name);
        }

        /// <summary>
        /// Re-reads the entity by Id and DatabaseId and compares the stored row with the caller's
        /// copy. A missing row gives a DeletionConflictBrokenRule unless isDelete is true. A
        /// different TimeStamp gives a ModificationConflictBrokenRule carrying the stored stamp. A
        /// matching row gives an empty list.
        /// </summary>
        private IEnumerable<BrokenRule> GetUpdatedEntity(TEntity entity, bool isDelete)
        {
            TEntity updatedEntity = this.DAC.GetById(entity.Id, entity.DatabaseId);
            var brokenRules = new List<BrokenRule>();
            if (updatedEntity == null)
            {
                if (!isDelete)
                {
                    brokenRules.Add(new DeletionConflictBrokenRule(entity));
                }
            }
            else if (entity.TimeStamp != updatedEntity.TimeStamp)
            {
                // get the modification by broken rule

                brokenRules.Add(new ModificationConflictBrokenRule(entity, updatedEntity.TimeStamp));
            }
            return brokenRules;
        }

        /// <summary>
        /// Unlike the update and delete versions, this method is not virtual. Both interface checks
        /// throw outside the try, so a BC or DAC without bulk support raises an exception instead
        /// of returning a broken rule.
        /// </summary>
        protected List<BrokenRule> InsertBulkChanges(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var trb = new List<BrokenRule>();
            var saveBulkChangesBC = this as ISaveBulkChangesBC;
            // Raise exception if BC does not support bulk save
            if (saveBulkChangesBC == null)
                throw new Exception("BC does not implement ISaveBulkChangesBC");
            // Raise exception if DAC does not support bulk insert
            var saveBulkChangesDAC = this.DAC as ISaveBulkChangesDAC<TEntity>;
            if (saveBulkChangesDAC == null)
                throw new Exception("DAC does not implement ISaveBulkChangesDAC");
            try
            {
                // The parent info goes to validation and to the DAC; the before- and after-hooks
                // see only the entities.
                trb.AddRange(saveBulkChangesBC.ValidateForDatabaseInsert(entities, entityParentInfoCollection));
                // Call BeforeDatabaseInsert() else skip
                if (trb.Count == 0)
                {
                    trb.AddRange(saveBulkChangesBC.BeforeDatabaseInsert(entities));
                    // Update DAC else skip
                    if (trb.Count == 0)
                    {
                        // Cast<TEntity> throws if any element has another type, and the catch
                        // turns that into one broken rule. The after-hook runs whenever the insert
                        // returns without throwing.
                        saveBulkChangesDAC.Insert(entities.Cast<TEntity>().ToArray(), entityParentInfoCollection);
                        trb.AddRange(saveBulkChangesBC.AfterDatabaseInsert(entities));    // Call AfterDatabaseInsert() 
                    }
                }
            }
            catch (Exception exception)
            {
                // HandleException logs the error and wraps it, so callers receive any failure
                // inside the try as a rule in the returned list.
                trb.Add(HandleException(exception));
            }
            return trb;
        }

        protected virtual List<BrokenRule> UpdateBulkChanges(BaseEntity[] entities)
        {
            var trb = new List<BrokenRule>();
            var saveBulkChangesBC = this as ISaveBulkChangesBC;
            // Raise exception if BC does not support bulk save
            if (saveBulkChangesBC == null)
                throw new Exception("BC does not implement ISaveBulkChangesBC");
            // Raise exception if DAC does not support bulk save
            var saveBulkChangesDAC = this.DAC as ISaveBulkChangesDAC<TEntity>;
            if (saveBulkChangesDAC == null)
                throw new Exception("DAC does not implement ISaveBulkChangesDAC");
            try
            {
                // ValidateForDatabaseUpdate() & Skip
                trb.AddRange(saveBulkChangesBC.ValidateForDatabaseUpdate(entities));
                if (trb.Count == 0)
                {
                    trb.AddRange(saveBulkChangesBC.BeforeDatabaseUpdate(entities));
                    IList<TEntity> externallyUpdatedEntities;
                    // Short-circuit evaluation calls the DAC only if the before-hook raised no
                    // rules. A false return fills externallyUpdatedEntities, and GetUpdatedEntity
                    // re-reads each listed entity to build its conflict rules.
                    if (trb.Count == 0 && !saveBulkChangesDAC.Update(entities.Cast<TEntity>().ToArray(), out externallyUpdatedEntities))
                    {
                        foreach (TEntity updatedEntity in externallyUpdatedEntities)
                        {
                            IEnumerable<BrokenRule> modificationBrokenRules = this.GetUpdatedEntity(updatedEntity, false);
                            trb.AddRange(modificationBrokenRules);
                        }
                    }
                    // If the re-reads find no conflict, the list is still empty here, so the
                    // after-hook also runs after a false DAC return.
                    if (trb.Count == 0)
                    {
                        trb.AddRange(saveBulkChangesBC.AfterDatabaseUpdate(entities.ToArray<BaseEntity>()));
                    }
                }
            }
            catch (Exception exception)
            {
                trb.Add(HandleException(exception));
            }
            return trb;
        }

        /// <summary>
        /// Follows the same stages as UpdateBulkChanges, but the DAC's Delete returns only a bool,
        /// so on failure every entity in the batch is re-read.
        /// </summary>
        protected virtual List<BrokenRule> DeleteBulkChanges(BaseEntity[] entities)
        {
            var trb = new List<BrokenRule>();
            var saveBulkChangesBC = this as ISaveBulkChangesBC;
            // Raise exception if BC does not support bulk save
            if (saveBulkChangesBC == null)
                throw new Exception("BC does not implement ISaveBulkChangesBC");
            // Raise exception if DAC does not support bulk save
            var saveBulkChangesDAC = this.DAC as ISaveBulkChangesDAC<TEntity>;
            if (saveBulkChangesDAC == null)
                throw new Exception("DAC does not implement ISaveBulkChangesDAC");
            try
            {
                // ValidateForDatabaseDelete() & Skip
                trb.AddRange(saveBulkChangesBC.ValidateForDatabaseDelete(entities));
                if (trb.Count == 0)
                {
                    trb.AddRange(saveBulkChangesBC.BeforeDatabaseDelete(entities));
                    if (trb.Count == 0 && !saveBulkChangesDAC.Delete(entities.Cast<TEntity>().ToArray()))
                    {
                        foreach (BaseEntity external in entities)
                        {
                            TEntity updatedEntity = (TEntity)external;
                            // isDelete is false here, so an entity already missing from storage
                            // yields a DeletionConflictBrokenRule; single-entity Delete passes
                            // true instead.
                            IEnumerable<BrokenRule> modificationBrokenRules = this.GetUpdatedEntity(updatedEntity, false);
                            trb.AddRange(modificationBrokenRules);
                        }
                    }
                    if (trb.Count == 0)
                    {
                        trb.AddRange(saveBulkChangesBC.AfterDatabaseDelete(entities.ToArray<BaseEntity>()));
                    }
                }
            }
            catch (Exception exception)
            {
                trb.Add(HandleException(exception));
            }
            return trb;
        }

        /// <summary>
        /// Single-entity saves run as the bulk ones do: validate, before-hook, the DAC, then the
        /// after-hook; a conflict or an exception comes back as a broken rule.
        /// </summary>
        public virtual List<BrokenRule> Insert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            var rules = new List<BrokenRule>();
            try
            {
                rules.AddRange(ValidateForDatabaseInsert(entity));
                // Both validation overloads always run and their rules are merged; the second one
                // also receives the parent type, parent Id and optional DatabaseId.
                rules.AddRange(ValidateForDatabaseInsert(entity, parentType, parentId, parentDatabaseId));
                if (rules.Count == 0)
                {
                    // Before-hooks return nothing, so they can stop the save only by throwing,
                    // which the catch reports as a rule.
                    BeforeDatabaseInsert(entity);
                    this.DAC.Insert((TEntity)entity, parentType, parentId, parentDatabaseId);
                    rules.AddRange(AfterDatabaseInsert(entity));
                }
            }
            catch (Exception exception)
            {
                rules.Add(HandleException(exception));
            }
            return rules;
        }

        public virtual List<BrokenRule> Update(BaseEntity entity)
        {
            var rules = new List<BrokenRule>();
            try
            {
                rules.AddRange(ValidateForDatabaseUpdate(entity));
                if (rules.Count == 0)
                {
                    BeforeDatabaseUpdate(entity);
                    // Update signals failure with false rather than with rules, and
                    // GetUpdatedEntity then explains the failure as a deletion or modification
                    // conflict.
                    if (!this.DAC.Update((TEntity)entity))
                    {
                        rules.AddRange(GetUpdatedEntity((TEntity)entity, false));
                    }
                    if (rules.Count == 0)
                    {
                        rules.AddRange(AfterDatabaseUpdate(entity));
                    }
                }
            }
            catch (Exception exception)
            {
                rules.Add(HandleException(exception));
            }
            return rules;
        }

        public virtual List<BrokenRule> Delete(BaseEntity entity)
        {
            var rules = new List<BrokenRule>();
            try
            {
                rules.AddRange(ValidateForDatabaseDelete(entity));
                if (rules.Count == 0)
                {
                    BeforeDatabaseDelete(entity);
                    IList<BrokenRule> failed = this.DAC.Delete(entity);
                    if (failed.Count > 0)
                    {
                        // The DAC reports failure as rules here, and the row is then re-read with
                        // isDelete true. A TimeStamp mismatch yields a
                        // ModificationConflictBrokenRule that replaces the DAC's rules. A missing
                        // row yields no conflict, so the DAC's own rules are returned.
                        var conflicts = GetUpdatedEntity((TEntity)entity, true).ToList();
                        rules.AddRange(conflicts.Count > 0 ? conflicts : failed);
                    }
                    if (rules.Count == 0)
                    {
                        rules.AddRange(AfterDatabaseDelete(entity));
                    }
                }
            }
            catch (Exception exception)
            {
                rules.Add(HandleException(exception));
            }
            return rules;
        }

        /// <summary>
        /// This does a quick check to see if the entity is unique.  This will get overridden
        /// in most of the BCs.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public virtual bool IsEntityUnique(BaseEntity entity)
        {
            return true;
        }

        /// <summary>
        /// Sets a cloned entity's new Id in place and returns it. An Id already in
        /// saveAsEntityIdMapper is swapped for the mapped Guid, so a mapping A→B turns Id A into B.
        /// Any other Id gets a fresh Guid, which is not added to the mapper. A null entity returns
        /// null.
        /// </summary>
        public virtual Guid? UpdateClonedEntity(BaseEntity newEntity, BaseEntity parent, Hashtable saveAsEntityIdMapper)
        {
            if (newEntity == null)
            {
                return default(Guid?);
            }
            if (saveAsEntityIdMapper.ContainsKey(newEntity.Id))
            {
                newEntity.Id = (Guid)saveAsEntityIdMapper[newEntity.Id];
            }
            else
            {
                newEntity.Id = Guid.NewGuid();
            }
            return newEntity.Id;
        }

        /// <summary>
        /// Returns one Id per entity, in the collection's enumeration order, each taken from the
        /// single-entity overload.
        /// </summary>
        public virtual List<Guid?> UpdateClonedEntity(EntityCollection<TEntity> entityList, BaseEntity parent, Hashtable saveAsEntityIdMapper)
        {
            var newEntityIds = new List<Guid?>();
            foreach (TEntity entity in entityList)
            {
                newEntityIds.Add(UpdateClonedEntity(entity, parent, saveAsEntityIdMapper));
            }
            return newEntityIds;
        }

        public virtual object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Derived BCs override this method; the base has no custom functions and throws.
            throw new NotImplementedException();
        }

        public virtual GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
        {
            // For many-to-many node changes, the ManyToManyRelation BC's update information
            // supplies the affected entity Ids, and this BC's DAC then builds the response from
            // them.
            if ((request.EntityRelationType == EntityRelationType.ManyToManyNodeAdded) || (request.EntityRelationType == EntityRelationType.ManyToManyNodeDeleted))
            {
                var entityIds = (BCMapper.Instance.GetBC(DataContext, typeof(ManyToManyRelation).Name) as IEntityBC).GetUpdateInformation(request).UpdatedEntityInfo.Select(upd => upd.EntityId).ToArray();
                return this.DAC.GetManyToManyRelationUpdateInformation(request, entityIds);
            }

            return this.DAC.GetUpdateInformation(request);
        }

        public virtual IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            // Looks the DAC up again from the mapper instead of using the field, and needs that
            // DAC to implement IEntityCreator. The single-element result pairs this entity type
            // with parent types from GetParentTypesForChildrenOfMasterContainer; the base version
            // of that method throws, so this throws unless a derived BC overrides it.
            var dac = DACMapper.Instance.GetDAC(DataContext, typeof(TEntity).Name) as IEntityCreator;
            var entitiesInMasterContainer = new EntitiesInMasterContainer(typeof(TEntity), GetParentTypesForChildrenOfMasterContainer(masterContainerType), dac.CreateEntities(dataReader));
            return new EntitiesInMasterContainer[] { entitiesInMasterContainer };
        }

        public virtual Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the setter is overridden, and reads go to BaseBC. The base setter rejects null
        /// before ResetDAC runs, so the DAC is never resolved against a null context.
        /// </summary>
        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                ResetDAC();
            }
        }

        public virtual IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            // Builds entities from the reader through the DAC bound to the current context.
            return this.DAC.CreateEntities(dataReader);
        }

    }
}
