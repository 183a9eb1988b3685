/*
 * Writes audit history records through a stored procedure and reads them back by the entity that
 * owns them. Insert builds a command, fills one parameter per record field and runs it as a
 * reader. It then stores the first column of the first returned row as the record's database id.
 * Both query methods turn each returned row into a HistoryRecord through CreateEntity and return a
 * fully built list. The multi-owner query sends its owner lists as table-valued parameters and
 * collects two result sets. In all three methods, exceptions go to ExceptionHelper and are then
 * rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Infrastructure.DataAccess.AuditTracking
{
    public sealed class HistoryRecordDAC
        : RootEntitySPDAC<HistoryRecord>
    {
        #region Overridden

        /// <summary>
        /// If the entity-specific insert statement is null or empty, the method returns before any
        /// database object is created, and DatabaseId is left untouched. Otherwise the procedure's
        /// first row supplies the new database id.
        /// </summary>
        internal override void Insert(HistoryRecord entity, Type parentType, Guid parentId,
            long? parentDatabaseId = null)
        {
            DbCommand dbCommand = null;
            try
            {
                var statement = GetInsertStatement(entity);
                if (string.IsNullOrEmpty(statement))
                {
                    return;
                }

                var db = CreateDatabase();
                dbCommand = GetDbCommand(db, statement);

                FillInsertCommandParams(ref db, ref dbCommand, entity, parentType, parentId);

                using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                {
                    // Only the first column of the first row is read. If no row comes back,
                    // DatabaseId keeps its previous value, and a database null sets it to null.
                    if (dataReader.Read())
                    {
                        entity.DatabaseId = dataReader.GetNullableInt64(0);
                    }
                }
            }
            catch (Exception eex)
            {
                // ExceptionHelper processes the exception first. The bare throw then rethrows it
                // with its original stack trace.
                ExceptionHelper.Instance.ProcessException(eex);
                throw;
            }
            finally
            {
                // The command is disposed on success and on failure alike. It is still null if the
                // failure came before it was created, hence the null-conditional call.
                dbCommand?.Dispose();
            }
        }

        protected override string GetEntityQueryStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotImplementedException();
        }

        protected override string GetIdColumnName()
        {
            throw new NotImplementedException();
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
            Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
            HistoryRecord entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps one row. AuditHistoryRecords_ID becomes the database id, Owner_Id becomes
        /// ChangedEntityDbId, and OwnerType is the only field read as nullable.
        /// </summary>
        protected override HistoryRecord CreateEntity(TypedDataReader dataReader)
        {
            // EventTime is read as UTC, while the insert sends it with DbType.DateTime.
            var eventTime = dataReader.GetUtcDateTime("EventTime");
            var id = dataReader.GetGuid("AuditHistoryRecordsId");
            var databaseId = dataReader.GetInt64("AuditHistoryRecords_ID");

            var entity = new HistoryRecord(id, databaseId)
            {
                AuditTrackingConfigurationId =
                    dataReader.GetGuid("AuditTrackingConfigurationsId"),
                Description = dataReader.GetString("Description"),
                EventTime = eventTime,
                NewValue = dataReader.GetString("NewValue"),
                OldValue = dataReader.GetString("OldValue"),
                Reason = dataReader.GetString("Reason"),
                UserName = dataReader.GetString("UserName"),
                ChangedEntityDbId = dataReader.GetInt64("Owner_Id"),
                OwnerType = dataReader.GetNullableByte("OwnerType"),
                FacilityId = dataReader.GetGuid("FacilitiesId")
            };

            return entity;
        }

        #endregion // Overridden

        #region Not Implement

        protected override void FillInsertCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            HistoryRecord entity,
            Type parentType,
            Guid parentId
        )
        {
            DACHelper.AddCommandParameter(dbCommand, "@AuditHistoryRecordsId",
                System.Data.DbType.Guid, entity.Id);

            DACHelper.AddCommandParameter(dbCommand, "@AuditTrackingConfigurationsId",
                System.Data.DbType.Guid, entity.AuditTrackingConfigurationId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id",
                System.Data.DbType.Int64, entity.ChangedEntityDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType",
                System.Data.DbType.Byte, entity.OwnerType);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId",
                System.Data.DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@Description",
                System.Data.DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@EventTime",
                System.Data.DbType.DateTime, entity.EventTime);
            DACHelper.AddCommandParameter(dbCommand, "@OldValue",
                System.Data.DbType.String, entity.OldValue);
            DACHelper.AddCommandParameter(dbCommand, "@NewValue",
                System.Data.DbType.String, entity.NewValue);
            DACHelper.AddCommandParameter(dbCommand, "@Reason",
                System.Data.DbType.String, entity.Reason);
            DACHelper.AddCommandParameter(dbCommand, "@UserName",
                System.Data.DbType.String, entity.UserName);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
            HistoryRecord entity)
        {
            throw new NotImplementedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetInsertStatement()
        {
            return Sql.Insert_SP;
        }

        #endregion // Not Implement

        #region By Get

        /// <summary>
        /// Returns all history for one owner, identified by its database id and the metadata id of
        /// its type. The list is filled before the reader and command are disposed, so an owner
        /// with no history yields an empty list.
        /// </summary>
        public IEnumerable<HistoryRecord> GetByChangedEntity(long changedEntityDbId, Guid changedEntityTypeId)
        {
            var result = new List<HistoryRecord>();
            try
            {
                var db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var dbCommand = DACHelper.CreateCommand(db, Sql.GetAllByOwner_SP, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Owner_Id",
                        System.Data.DbType.Int64, changedEntityDbId);
                    DACHelper.AddCommandParameter(dbCommand, "@OwnerTypeBusinessObjectMetadataId",
                        System.Data.DbType.Guid, changedEntityTypeId);
                    using (var dataReader = new TypedDataReader(
                        DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            result.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception eex)
            {
                ExceptionHelper.Instance.ProcessException(eex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Accepts two owner lists: Guid/long pairs for ordinary owners and long/int pairs for
        /// pricing owners. The caller must supply both lists, because each one is converted and
        /// sent as a structured parameter.
        /// </summary>
        public IEnumerable<HistoryRecord> GetAllByOwnerIds(IEnumerable<KeyValuePair<Guid, long>> auditHistoryOwners,
            IEnumerable<KeyValuePair<long, int>> auditHistoryPricingOwners)
        {
            var result = new List<HistoryRecord>();
            try
            {
                var db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var dbCommand = DACHelper.CreateCommand(db, Sql.GetAllByOwners_SP, true))
                {
                    // The Guid/long pairs go into a DataTable that is passed as a structured
                    // SqlParameter. Its TypeName must name the matching user-defined table type on
                    // the server.
                    var tvcAuditHistoryOwners = DACHelper.CreateDataTableForIdDbIdList(auditHistoryOwners);
                    var paramTvpAuditHistoryOwners = new SqlParameter("@tvpAuditHistoryOwners",
                        tvcAuditHistoryOwners)
                    {
                        TypeName = "[LormeNix].[Generic_GuidBigintType]",
                        SqlDbType = SqlDbType.Structured
                    };
                    dbCommand.Parameters.Add(paramTvpAuditHistoryOwners);

                    // ToArray enumerates the second sequence once before it is converted into the
                    // second table-valued parameter.
                    var tvcAuditHistoryPricingOwners = DACHelper.CreateDataTableForIdOwnerTypeList(auditHistoryPricingOwners.ToArray());
                    var paramTvpAuditHistoryPricingOwners = new SqlParameter("@tvpAuditHistoryPricingOwners",
                        tvcAuditHistoryPricingOwners)
                    {
                        TypeName = "[LormeNix].[Generic_BigintTinyintType]",
                        SqlDbType = SqlDbType.Structured
                    };
                    dbCommand.Parameters.Add(paramTvpAuditHistoryPricingOwners);

                    using (var dataReader = new TypedDataReader(
                        DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            result.Add(CreateEntity(dataReader));
                        }

                        // The procedure returns two result sets, and both are mapped with the same
                        // CreateEntity. Records from the first set therefore come before those
                        // from the second in the returned list.
                        dataReader.NextResult();

                        while (dataReader.Read())
                        {
                            result.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Names of the stored procedures used for the single-owner read, the insert and the
        /// multi-owner read.
        /// </summary>
        private static class Sql
        {
            public const string GetAllByOwner_SP = "[LormeNix].[Get_AuditHistoryRecordsByOwnerId]";
            public const string Insert_SP = "[LormeNix].[Insert_AuditHistoryRecords]";
            public const string GetAllByOwners_SP = "[LormeNix].[Get_AuditHistoryRecordsByOwnerIds]";
        }

        #endregion // By Get
    }
}
