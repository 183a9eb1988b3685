#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Utilities.Configuration;
using SqlBinary = System.Data.SqlTypes.SqlBinary;

#endregion

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Generic base for data-access classes of one entity type. Derived classes supply the SQL
    /// statements and parameter filling, while this class owns the command lifetime, timestamp
    /// write-back and error wrapping.
    /// </summary>
    public abstract class BaseDAC<TEntity> : BaseDAC, IEntityCreator
          where TEntity : BaseEntity
    {
        #region Methods

        /// <summary>
        /// Called once per row already positioned by Read(); implementations must not advance the
        /// reader themselves.
        /// </summary>
        protected abstract TEntity CreateEntity(TypedDataReader dataReader);

        /// <summary>
        /// Override this method to fill dbCommand parameters using the TEntity
        /// </summary>
        /// <param name="db">Database object to be used to issue the Update commands</param>
        /// <param name="dbCommand">DbCommand instance which will be used to execute update calls</param>
        /// <param name="entity">Entity TEntity that has the information used to fill dbCommand</param>
        /// <remarks>Adds none by default, for a DAC that updates in bulk only.</remarks>
        protected virtual void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity)
        {
        }

        /// <summary>
        /// Override this method to fill dbCommand parameters using the TEntity
        /// </summary>
        /// <param name="db">Database object to be used to issue the Insert commands</param>
        /// <param name="dbCommand">DbCommand instance which will be used to execute insert calls</param>
        /// <param name="entity">Entity TEntity that has the information used to fill dbCommand</param>
        /// <param name="parentType">Parent type of the TEntity</param>
        /// <param name="parentId">ParentId of the TEntity</param>
        protected virtual void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the specific TEntity based on the provided id
        /// </summary>
        /// <param name="id">The Id of the TEntity being retrieved</param>
        /// <returns>The desired TEntity instance, null if not found</returns>
        protected internal abstract TEntity GetById(Guid id, long? databaseId = null);

        /// <summary>
        /// Compares the client's known ids and timestamps with stored rows and reports per entity
        /// whether it is up to date, outdated, deleted or added.
        /// </summary>
        internal abstract GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request);

        internal abstract GetUpdateInformationResponse GetManyToManyRelationUpdateInformation(GetUpdateInformationRequest request, Guid[] manyToManyRelationIds);
        #endregion

        #region Overridable Methods

        /// <summary>
        /// Override this method to fill dbCommand parameters using the entities TEntity
        /// </summary>
        /// <param name="db">Database object to be used to issue the udpate commands</param>
        /// <param name="dbCommand">TDbCommand instance which will be used to execute update commands</param>
        /// <param name="entities">Entities TEntities that has the information used to fill dbCommand</param>
        protected virtual void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity[] entities)
        {
            // Derived classes that use bulk updates must override this; the base throws so a
            // missing override fails loudly.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Override this method to fill dbCommand parameters using the TEntity
        /// </summary>
        /// <param name="db">Database object to be used to issue the Insert commands</param>
        /// <param name="dbCommand">TDbCommand instance which will be used to execute insert calls</param>
        /// <param name="entity">TEntity instance that has the information used to fill dbCommand</param>
        /// <param name="parentType">Parent type of the TEntity</param>
        /// <param name="parentDatabaseId">DatabaseId of the TEntity</param>
        protected virtual void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity, Type parentType, long parentDatabaseId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Override this method to fill dbCommand parameters using the entities TEntity
        /// </summary>
        /// <param name="db">Database object to be used to issue the Insert commands</param>
        /// <param name="dbCommand">TDbCommand instance which will be used to execute insert calls</param>
        /// <param name="entities">Entities TEntities that has the information used to fill dbCommand</param>
        /// <param name="entityParentInfoCollection">Parent Type and guid Id for each inserted TEntity</param>
        protected virtual void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Must be overridden by any class whose delete stored procedure name is non-empty,
        /// otherwise bulk delete throws.
        /// </summary>
        protected virtual void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, TEntity[] entities)
        {
            throw new NotImplementedException();
        }

        protected virtual string GetInsertStatement(TEntity entity)
        {
            return GetInsertStatement();
        }

        protected virtual string GetUpdateStatement(TEntity[] entities)
        {
            return GetUpdateStatement();
        }

        protected virtual string GetInsertStatement(TEntity[] entities)
        {
            return GetInsertStatement();
        }
     
        #endregion

        #region Insert Methods

        /// <summary>
        /// An empty insert statement makes this a silent no-op. When parentDatabaseId is given it
        /// takes precedence over parentId for filling parameters.
        /// </summary>
        internal virtual void Insert(TEntity entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            DbCommand cmd = null;

            try
            {
                string statement = GetInsertStatement(entity);

                if (string.IsNullOrEmpty(statement)) return;

                var db     = CreateDatabase();
                     cmd = GetDbCommand(db, statement);

                if(parentDatabaseId.HasValue)
                {
                    FillInsertCommandParams(ref db, ref cmd, entity, parentType, parentDatabaseId.Value);
                }
                else
                {
                    FillInsertCommandParams(ref db, ref cmd, entity, parentType, parentId);
                }

                // The insert is expected to return one row: column 0 is the new timestamp, and an
                // optional column 1 is the database id. With no row the entity keeps its old
                // values.
                using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd)))
                {
                    if (dataReader.Read())
                    {
                        entity.TimeStamp  = dataReader.GetTimeStamp(0);
                        if(dataReader.FieldCount > 1)
                        {
                            entity.DatabaseId = dataReader.GetNullableInt64(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // The exception is rethrown unchanged after logging, unlike the bulk paths, which
                // wrap it in DACTransactionException.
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
        /// Bulk insert. The result rows are matched back to entities by Guid in column 0, so
        /// entities without a returned row keep their previous timestamp.
        /// </summary>
        protected virtual void InsertBulkChanges(TEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            DbCommand cmd       = null;
            string    statement = this.GetInsertStatement(entities);

            try
            {
                if (string.IsNullOrEmpty(statement))
                {
                    return;
                }

                var db = this.CreateDatabase();
                cmd = DACHelper.CreateCommand(db, statement, true);
                this.FillInsertCommandParams(ref db, ref cmd, entities, entityParentInfoCollection);

                SqlBinary timestamp = null;

                // ToDictionary throws on duplicate ids, so the entities array must not hold the
                // same Id twice.
                var entityDictionary = entities.ToDictionary(item => item.Id);
                using (var dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                {
                    while (dataReader.Read())
                    {
                        timestamp = dataReader.GetTimeStamp(1);
                        TEntity entity;
                        // Rows with a null timestamp or an id not in the batch are ignored.
                        if (!timestamp.IsNull && entityDictionary.TryGetValue(dataReader.GetGuid(0),out entity))
                        {
                            entity.TimeStamp = timestamp;
                            if(dataReader.FieldCount > 2)
                            {
                                entity.DatabaseId = dataReader.GetNullableInt64(2);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw new DACTransactionException(this.GetType().Name, statement, ex.Message, ex);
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

        #region Update Methods

        /// <summary>
        /// Returns true when the statement is empty (nothing to do). Otherwise it returns true only
        /// if the command yields a new timestamp. A null scalar is reported as false, which callers
        /// treat as a failed or conflicting update.
        /// </summary>
        internal virtual bool Update(TEntity entity)
        {
            DbCommand cmd = null;

            try
            {
                string statement = GetUpdateStatement(entity);

                if (string.IsNullOrEmpty(statement)) return true;

                var db     = CreateDatabase();
                     cmd = GetDbCommand(db, statement);

                this.FillUpdateCommandParams(ref db, ref cmd, entity);

                var val = this.ExecuteScalar(db, cmd);
                if (val != null)
                {
                    // The scalar is cast directly to byte[], so the statement must select the
                    // row-version value itself. A DBNull result would throw here.
                    entity.TimeStamp = new SqlBinary((byte[])val);
                    return true;
                }
                else
                {
                    return false;
                }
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
        /// Returns true when at least one entity came back with a null timestamp, i.e. a
        /// concurrency conflict. Note that an empty statement returns false, meaning "no
        /// conflicts".
        /// </summary>
        protected virtual bool UpdateBulkChanges(TEntity[] entities, out IList<TEntity> conflictingEntities)
        {
            DbCommand cmd = null;
            conflictingEntities = new List<TEntity>();
            string    statement = this.GetUpdateStatement(entities);

            try
            {
                if (String.IsNullOrEmpty(statement))
                {
                    return false;
                }

                var db = this.CreateDatabase();
                cmd = DACHelper.CreateCommand(db, statement, true);
                this.FillUpdateCommandParams(ref db, ref cmd, entities);

                SqlBinary timestamp = null;

                using (var dataReader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                {
                    while (dataReader.Read())
                    {
                        // Linear search per row, so the cost is O(rows × entities). If the
                        // returned Guid is not in the batch, entity is null, and the next lines
                        // would throw or record a null conflict.
                        TEntity entity = entities.FirstOrDefault(e => e.Id == dataReader.GetGuid(0));
                        timestamp = dataReader.GetTimeStamp(1);

                        if (!timestamp.IsNull)
                        {
                            entity.TimeStamp = timestamp;
                        }
                        else
                        {
                            conflictingEntities.Add(entity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw new DACTransactionException(this.GetType().Name, statement, ex.Message, ex);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return conflictingEntities.Any();
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// An empty procedure name counts as success. Otherwise success means the stored
        /// procedure's return value is 0.
        /// </summary>
        protected virtual bool DeleteBulkChanges(TEntity[] entities)
        {
            BaseEntity[] baseEntities = entities;
            string statement = this.GetDeleteStoredProcedureName(baseEntities);

            try
            {
                if (String.IsNullOrEmpty(statement))
                {
                    return true;
                }
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, statement, true))
                {
                    this.FillDeleteStoredProcedureParameters(db, cmd, entities);
                    var returnValueParameter = DACHelper.AddCommandParameter(cmd, "@ReturnValue", DbType.Int16);
                    returnValueParameter.Direction = ParameterDirection.ReturnValue;
                    base.ExecuteNonQuery(db, cmd);
                    // The parameter is declared Int16 but unboxed as int. This relies on the
                    // provider returning an Int32 box for return values.
                    var returnValue = (int)db.GetParameterValue(cmd, "@ReturnValue");
                    return returnValue == 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw new DACTransactionException(this.GetType().Name, statement, ex.Message, ex);
            }
        }

        #endregion

        #region IEntityCreator Members

        /// <summary>
        /// Reads the reader to its end; the caller owns and disposes the reader.
        /// </summary>
        public virtual IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var instances = new List<TEntity>();
            while (dataReader.Read())
            {
                instances.Add(this.CreateEntity(dataReader));
            }
            return instances.ToArray();
        }
        #endregion
    }
}
