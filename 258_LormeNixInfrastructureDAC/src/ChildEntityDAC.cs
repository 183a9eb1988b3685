/*
 * Loads child entities that belong to a parent and compares them with the entities a client
 * already holds. GetByParent and GetById get a statement from the derived DAC, let overridable
 * Fill methods add the parameters, and turn the rows into entities through CreateEntity. When a
 * database id is supplied, the long-keyed overload is used in place of the Guid one.
 * GetUpdateInformation labels each entity in the request as deleted, unchanged or updated by
 * comparing it with GetByParent's result. It then reports the parent's entities that the request
 * does not list as added.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

#endregion

namespace LormeNix.Infrastructure.DAC
{
    public abstract class ChildEntityDAC<TEntity> : BaseDAC<TEntity>
        where TEntity : BaseEntity
    {
        #region Methods Which Need Override in Derived DACs

        /// <summary>
        /// The empty default makes GetById return null without querying until a derived DAC
        /// supplies a statement.
        /// </summary>
        protected virtual string ChildEntityQueryStatement
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The statement may vary with the parent type, so one child DAC can serve several parents.
        /// </summary>
        protected abstract string GetEntitiesQueryStatement(Type parentType);

        /// <summary>
        /// GetById calls this overload when it has no database id; the long overload below is used
        /// when one is given.
        /// </summary>
        protected virtual void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException("Override Method not found");
        }

        protected virtual void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long id)
        {
            throw new NotImplementedException("Override Method not found");
        }

        /// <summary>
        /// Adds no parameters by default, which suits a statement that needs none.
        /// </summary>
        protected virtual void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        protected virtual void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
        }

        #endregion

        #region Retrieve Single Entity Methods

        /// <summary>
        /// A non-null parentDbId takes precedence, and parentId is then ignored.
        /// </summary>
        internal virtual TEntity[] GetByParent(Type parentType, Guid parentId, long? parentDbId = null)
        {
            DbCommand cmd = null;

            try
            {
                string statement = GetEntitiesQueryStatement(parentType);

                // Null, rather than an empty array, signals that no query statement is defined;
                // GetUpdateInformation treats it as no entities.
                if (string.IsNullOrEmpty(statement)) return null;

                var db     = CreateDatabase();
                     cmd = GetDbCommand(db, statement);

                if (parentDbId != null)
                {
                    FillQueryCommandParams(ref db, ref cmd, parentType, parentDbId.Value);
                }
                else
                {
                    FillQueryCommandParams(ref db, ref cmd, parentType, parentId);
                }

                var instances = new List<TEntity>();
                // The reader is disposed at the end of this block, before the finally block
                // disposes the command.
                using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd)))
                {
                    CreateEntitiesFromGetByParentDataReader(dataReader, instances);
               }

                return instances.ToArray();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Override this to build entities from the rows in some other way, for example when a row
        /// does not map to exactly one entity.
        /// </summary>
        protected virtual void CreateEntitiesFromGetByParentDataReader(TypedDataReader dataReader, List<TEntity> result)
        {
            while (dataReader.Read()) result.Add(this.CreateEntity(dataReader));
        }

        protected internal override TEntity GetById(Guid id, long? databaseId = null)
        {
            DbCommand cmd = null;

            try
            {
                string statement = ChildEntityQueryStatement;

                if (string.IsNullOrEmpty(statement)) return null;

                var db     = CreateDatabase();
                     cmd = GetDbCommand(db, statement);

                if (databaseId.HasValue)
                {
                    FillChildEntityQueryCommandParams(ref db, ref cmd, databaseId.Value);
                }
                else
                {
                    FillChildEntityQueryCommandParams(ref db, ref cmd, id);
                }

                TEntity instance = null;
                using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd)))
                {
                    // Only the first row is used; any further rows are ignored.
                    if (dataReader.Read())
                    {
                        instance = this.CreateEntity(dataReader);
                    }
                }

                return instance;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        #endregion

        #region Methods Synchronize Client

        /// <summary>
        /// Example: the request holds A and B, and the parent now has A with the same timestamp
        /// plus C. The result is A unchanged, B deleted and C added. With no parent type, entities
        /// stays empty, so every requested id is reported as deleted.
        /// </summary>
        internal override GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
        {
            List<UpdatedEntityInfo> updates = new List<UpdatedEntityInfo>();
            IEnumerable<Guid> deletedEntities = new Guid[0];
            TEntity[] entities = new TEntity[0];

            if (request.EntityParentType != null)
            {
                // 1. Entities to add for existing parent
                entities = this.GetByParent(request.EntityParentType, request.EntityParentId, request.EntityParentDatabaseId) ?? new TEntity[0];
                // This is a deferred query, so it is evaluated only when step 3 enumerates it.
                deletedEntities = entities
                    .Where(entity => !request.EntityIds.Contains(entity.Id))
                    .Select(entity => entity.Id);
            }

            // 2. Updated Entities or Deleted Entities
            for (int i = 0; i < request.EntityIds.Length; ++i)
            {
                Guid entityId = request.EntityIds[i];
                // Timestamps is indexed in parallel with EntityIds, so it must be at least as
                // long.
                SqlBinary entityTimeStamp = request.Timestamps[i];
                var updateInfo = this.GetUpdatedEntityInfo(entities, entityId, entityTimeStamp);
                updates.Add(updateInfo);
            }

            // 3. Entities of the parent that the request does not know yet
            foreach (Guid id in deletedEntities)
            {
                // Calling First cannot fail here, because each id was taken from entities.
                var entityDeletedInfo = new UpdatedEntityInfo(typeof(TEntity))
                {
                    EntityId = id,
                    UpdatedEntityStatus = UpdatedEntityStatus.NewEntityHasBeenAdded,
                    UpdatedEntity = entities.First(entity => entity.Id.Equals(id))
                };
                updates.Add(entityDeletedInfo);
            }

            return new GetUpdateInformationResponse(updates.ToArray());
        }

        internal override GetUpdateInformationResponse GetManyToManyRelationUpdateInformation(GetUpdateInformationRequest request, Guid[] manyToManyRelationIds)
        { 
            throw new NotImplementedException(); 
        }

        #region Misc

        /// <summary>
        /// Timestamps are compared with ==; only an updated entity carries its fresh copy back to
        /// the caller.
        /// </summary>
        private UpdatedEntityInfo GetUpdatedEntityInfo(TEntity[] entities, Guid id, SqlBinary timestamp)
        {
            TEntity entity = entities.FirstOrDefault(ent => ent.Id.Equals(id));
            var updatedEntityInfo = new UpdatedEntityInfo(typeof(TEntity)) { EntityId = id };

            if (entity == null)
            {
                updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenDeleted;
            }
            else if (entity.TimeStamp == timestamp)
            {
                updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasNotBeenModified;
            }
            else
            {
                updatedEntityInfo.UpdatedEntity = entity;
                updatedEntityInfo.UpdatedEntityStatus = UpdatedEntityStatus.EntityHasBeenUpdated;
            }

            return updatedEntityInfo;
        }

        #endregion

        #endregion
    }
}
