/*
 * Maps UserSelectedNavigationalFilter entities to stored procedures by overriding the
 * RootEntitySPDAC hooks. Each hook returns a procedure name or binds parameters for select,
 * select-by-user, insert, update or delete, and CreateEntity turns a result row back into an
 * entity. The base class drives these calls, so the overrides only supply names and values.
 * InsertMultiFamilyFilter is the one operation run directly, taking just a user id.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    public sealed class UserSelectedNavigationalFilterDAC : RootEntitySPDAC<UserSelectedNavigationalFilter>
    {
        /// <summary>
        /// Serves as the row column read by CreateEntity, the id column name returned to the base
        /// class and the delete parameter name.
        /// </summary>
        private const string _idColumn = "NavigationFilterUsersId";
        private const string UpdateSql = "[LormeNix].[Update_NavigationFilterUsers]";
        private const string InsertSql = "[LormeNix].[Insert_NavigationFilterUsers]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_NavigationFilterUsers]";
        private const string SelectSql = "[LormeNix].[Get_NavigationFilterUsersById]";
        private const string GetIdByUserSql = "[LormeNix].[Get_NavigationFilterUserIdsUsersId]";
        private const string InsertMultiFamilyFilterSql = "[LormeNix].[Insert_MultiFamilyNavigationFilter]";

        protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

        protected override void FillEntityQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationFilterUsersId", DbType.Guid, (object) id);
        }

        /// <summary>
        /// parentType is ignored: whatever the parent, parentId is bound as the user id, matching
        /// the single procedure from GetIdsQueryStatement.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, (object) parentId);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, System.Data.Common.DbCommand dbCommand, Guid id,
	        System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, _idColumn, DbType.Guid, (object)id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, (object)timeStamp);
        }

        protected override void FillInsertCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, 
	        UserSelectedNavigationalFilter entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationFilterUsersId", DbType.Guid, (object)entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, (object)entity.UsersId);
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, (object)entity.QueryModelId);
            // RefreshRate is stored only when it differs from the linked query's rate; otherwise
            // null is sent, so a filter whose rate equals its query's rate saves null. With no
            // QueryModel loaded the ?. yields null, so any set rate counts as different and is
            // sent.
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, entity.RefreshRate != entity.QueryModel?.RefreshRate ? (object)entity.RefreshRate : null);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, (object)entity.DefaultItem);
            DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Byte, (object)entity.ItemOrder);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, UserSelectedNavigationalFilter entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@NavigationFilterUsersId", DbType.Guid, (object)entity.Id);
            // Same rule as insert, but QueryModel is read without a null check, so it must be
            // loaded before an update. UsersId and QueriesId are not sent, so an update cannot
            // change them.
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, (object)(entity.RefreshRate != entity.QueryModel.RefreshRate ? entity.RefreshRate : new RefreshRate?()));
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, (object)entity.DefaultItem);
            DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Byte, (object)entity.ItemOrder);
            // The version read by CreateEntity is passed back with the update; the delete hook
            // passes the same kind of value as @PrimaryKeyTimeStamp.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, (object)entity.TimeStamp);
        }

        protected override string GetEntityQueryStatement() => SelectSql;

        protected override string GetIdColumnName() => _idColumn;

        /// <summary>
        /// One procedure serves every parent type.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType) => GetIdByUserSql;

        public override void FillParentIdsQueryCommandParams(Database database, System.Data.Common.DbCommand command, Type type, Guid guid)
        {
	        DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, (object)guid);
        }

        /// <summary>
        /// Runs one procedure for the given user outside the base-class hooks; a DbException is
        /// handed to ExceptionHelper and then rethrown, while other exceptions pass through
        /// untouched.
        /// </summary>
        public void InsertMultiFamilyFilter(Guid userId)
        {
	        try
	        {
		        var db = CreateDatabase();
		        using (var dbCommand = DACHelper.CreateCommand(db, InsertMultiFamilyFilterSql, true, 1))
		        {
			        DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);
			        ExecuteNonQuery(db, dbCommand);
		        }
	        }
	        catch (System.Data.Common.DbException exception)
	        {
		        ExceptionHelper.Instance.ProcessException(exception);
		        throw;
	        }
        }

        /// <summary>
        /// Columns are read in constructor order; RefreshRate may be null, which is what insert and
        /// update store when the filter uses its query's rate.
        /// </summary>
        protected override UserSelectedNavigationalFilter CreateEntity(TypedDataReader dataReader)
        {
	        return new UserSelectedNavigationalFilter(
				dataReader.GetGuid(_idColumn),
				dataReader.GetGuid("UsersID"),
				dataReader.GetGuid("QueriesId"),
				dataReader.GetNullableEnum<RefreshRate>("RefreshRate"),
				dataReader.GetBoolean("IsDefault"),
				dataReader.GetByte("ListOrder"),
				dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Return the user insert statement.
        /// </summary>
        /// <returns>The user insert statement.</returns>
        protected override string GetInsertStatement()
        {
	        return InsertSql;
        }

        /// <summary>
        /// Return the user update statement.
        /// </summary>
        /// <returns>The user update statement.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }
    }
}
