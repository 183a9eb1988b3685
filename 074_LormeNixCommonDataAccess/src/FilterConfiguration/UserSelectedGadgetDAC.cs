/*
 * Stores per-user gadget selections, each tying a user id to a saved query id along with its own
 * refresh and display settings, through stored procedures for the RootEntitySPDAC base type.
 * Single loads, inserts, updates and deletes use the procedure names kept in the nested Sql class.
 * Listing by parent goes through GetAllItemsStatement and FillParentIdsQueryCommandParams, which
 * only recognise User, while the id-query hooks throw NotSupportedException. GetInUsePublicGadgets
 * sends a batch of query ids as a table-valued parameter and returns the ids the procedure reports
 * back.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    public sealed class UserSelectedGadgetDAC : RootEntitySPDAC<UserSelectedGadget>
    {
        /// <summary>
        /// A static class to store sql strings.
        /// </summary>
        private static class Sql
        {
            public const string Update = "[LormeNix].[Update_NavigationGadgetUsers]";
            public const string Insert = "[LormeNix].[Insert_NavigationGadgetUsers]";
            public const string Delete = "[LormeNix].[Del_NavigationGadgetUsers]";
            public const string Get = "[LormeNix].[Get_NavigationGadgetUsersById]";
            public const string GetByUserId = "[LormeNix].[Get_NavigationGadgetUsersByUserId]";
            public const string GetInUse = "[LormeNix].[Get_InUseNavigationGadgets]";
        }

        /// <summary>
        /// This one name serves both as the reader column for the row id and as the parameter name
        /// in the delete filler.
        /// </summary>
        private readonly string _idColumn = "NavigationGadgetUsersId";

        protected override string DeleteStoredProcedureName => Sql.Delete;

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationGadgetUsersId", DbType.Guid, id);
        }

        /// <summary>
        /// Id lookups by parent are not supported for this type; listing a user's selections goes
        /// through GetAllItemsStatement and FillParentIdsQueryCommandParams instead.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, UserSelectedGadget entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationGadgetUsersId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, entity.UsersId);
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, entity.QueryModelId);
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, entity.RefreshRate);
            DACHelper.AddCommandParameter(dbCommand, "@FilterContent", DbType.String, entity.FilterContent);
            DACHelper.AddCommandParameter(dbCommand, "@GadgetName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetadataId", DbType.Guid, entity.BusinessObjectMetadataId);
            DACHelper.AddCommandParameter(dbCommand, "@RefreshOnFocus", DbType.Boolean, entity.RefreshOnFocus);
        }

        protected override string GetEntityQueryStatement() => Sql.Get;

        protected override string GetIdColumnName() => _idColumn;

        protected override string GetIdsQueryStatement(Type parentType) => throw new NotSupportedException();

        /// <summary>
        /// Only typeof(User) maps to a procedure. Any other type throws ArgumentException, and the
        /// message names the type.
        /// </summary>
        public override string GetAllItemsStatement(Type parentType)
        {
            if (parentType == typeof(User))
            {
                return Sql.GetByUserId;
            }

            throw new ArgumentException($"Value {parentType} is not supported.", nameof(parentType));
        }

        /// <summary>
        /// For any type other than User no parameter is added, so this method and
        /// GetAllItemsStatement must agree on the parent type.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            if (type == typeof(User))
            {
                DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, guid);
            }
        }
        /// <summary>
        /// RefreshRate and BusinessObjectMetadataId may be null in the row. No version column is
        /// read, so every entity gets an empty SqlBinary as its timestamp.
        /// </summary>
        protected override UserSelectedGadget CreateEntity(TypedDataReader dataReader)
        {
            return new UserSelectedGadget(dataReader.GetGuid("NavigationGadgetUsersId")
                                                   , dataReader.GetGuid("UsersID")
                                                   , dataReader.GetGuid("QueriesId")
                                                   , dataReader.GetNullableEnum<RefreshRate>("RefreshRate")
                                                   , dataReader.GetString("FilterContent")
                                                   , dataReader.GetString("GadgetName")
                                                   , dataReader.GetNullableGuid("BusinessObjectMetadataId")
                                                   , dataReader.GetBoolean("RefreshOnFocus")
                                                   , new System.Data.SqlTypes.SqlBinary(Array.Empty<byte>()));
        }

        /// <summary>
        /// UsersID and QueriesId are not sent on update, so these parameters cannot move a
        /// selection to another user or query. Only the refresh and display fields change.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, UserSelectedGadget entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationGadgetUsersId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, entity.RefreshRate);
            DACHelper.AddCommandParameter(dbCommand, "@FilterContent", DbType.String, entity.FilterContent);
            DACHelper.AddCommandParameter(dbCommand, "@GadgetName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetadataId", DbType.Guid, entity.BusinessObjectMetadataId);
            DACHelper.AddCommandParameter(dbCommand, "@RefreshOnFocus", DbType.Boolean, entity.RefreshOnFocus);
        }

        protected override string GetInsertStatement() => Sql.Insert;

        /// <summary>
        /// Only the id is passed; the timestamp argument is not used.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, _idColumn, DbType.Guid, id);
        }

        protected override string GetUpdateStatement() => Sql.Update;

        /// <summary>
        /// An empty guids list returns an empty array without touching the database. Otherwise the
        /// ids travel as one structured parameter, together with the current user id, and each
        /// result row adds its QueriesId to the array.
        /// </summary>
        public Guid[] GetInUsePublicGadgets(IList<Guid>guids, Guid usersId)
        {
            var queries = new List<Guid>();
            if (guids.Count == 0) return queries.ToArray();
            DbCommand command = null;
            try
            {
                var db = CreateDatabase();
                command = DACHelper.CreateCommand(db, Sql.GetInUse, true);

                var dataTable = DACHelper.CreateDataTableForIdList(guids);
                // SqlDbType.Structured marks the DataTable as a table-valued parameter. That needs
                // a SqlParameter built by hand, since the DACHelper calls in this file take only a
                // DbType.
                command.Parameters.Add(new SqlParameter("@QueriesIdList", dataTable) { SqlDbType = SqlDbType.Structured });
                DACHelper.AddCommandParameter(command, "@CurrentUsersId", DbType.Guid, usersId);

                using (var dataReader = new TypedDataReader(ExecuteReader(db, command), false))
                {
                    while (dataReader.Read())
                    {
                        queries.Add( dataReader.GetGuid("QueriesId"));
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            finally
            {
                // The command is not in a using block, so finally disposes it on success or
                // failure. The null check covers a failure before the command was created.
                command?.Dispose();
            }

            return queries.ToArray();
        }

        /// <summary>
        /// The base result is discarded: this returns true whenever base.Update completes without
        /// throwing.
        /// </summary>
        internal override bool Update(UserSelectedGadget entity)
        {
            base.Update(entity);
            return true;
        }
    }
}
