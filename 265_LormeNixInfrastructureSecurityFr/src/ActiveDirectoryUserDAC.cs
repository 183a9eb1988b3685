/*
 * Maps rows of [Common].[ActiveDirectoryUsers] to ActiveDirectoryUser entities, which pair a user
 * id with an Active Directory id. The overrides give the RootEntityDAC base its SQL text, id
 * column and command parameters for select, insert and id-list queries. Two internal methods act
 * on all of one user's rows at once: one deletes them, and one inserts a row for each supplied
 * Active Directory id, reusing a single command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;


namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    #region ActiveDirectoryUserDAC

    public sealed class ActiveDirectoryUserDAC : RootEntityDAC<ActiveDirectoryUser>
    {
        /// <summary>
        /// Used both as the id column name handed to the base class and as the column read for the
        /// id in CreateEntity.
        /// </summary>
        private const string IdColumn = @"ActiveDirectoryUsersId";

        private const string SelectSql = @"
         SELECT [ActiveDirectoryUsersId]
               ,[UsersId]
               ,[ActiveDirectoryId]
         FROM [Common].[ActiveDirectoryUsers]
         WHERE [ActiveDirectoryUsersId] = @p_ActiveDirectoryUsersId";

        private const string SelectIdsSql = @"
            SELECT 
	            [ActiveDirectoryUsersId]
            FROM [Common].[ActiveDirectoryUsers]";

        private const string InsertSql = @"
         INSERT INTO [Common].[ActiveDirectoryUsers]
               ([ActiveDirectoryUsersId]
               ,[UsersId]
               ,[ActiveDirectoryId])
            VALUES
               (@p_ActiveDirectoryUsersId
               ,@p_UsersId
               ,@p_ActiveDirectoryId)";

        private const string DeleteSPSql = @"[LormeNix].[Del_ActiveDirectoryUsers]";

        private const string DeleteAllAssociationsByUserIdSql = @"
         DELETE FROM [Common].[ActiveDirectoryUsers] WHERE UsersId = @p_UsersId";

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteSPSql; }
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryUsersId", DbType.Guid, id);
        }

        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ActiveDirectoryUser entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryUsersId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_UsersId", DbType.Guid, entity.UserId);
            // The entity's ADGroupId property is stored in the ActiveDirectoryId column.
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryId", DbType.Guid, entity.ADGroupId);
        }

        protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ActiveDirectoryUser entity)
        {
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Any parent type other than ActiveDirectoryUser, null included since null never
            // equals a Type, gets the unfiltered list of every row id; ActiveDirectoryUser itself
            // gets an empty statement.
            if (parentType != typeof(ActiveDirectoryUser))
                return SelectIdsSql;
            else
                return string.Empty;
        }

        protected override string GetIdColumnName()
        {
            return IdColumn;
        }

        /// <summary>
        /// SelectIdsSql has no parameters, so parentType and parentId are ignored.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        protected override string GetUpdateStatement()
        {
            return string.Empty;
        }

        protected override ActiveDirectoryUser CreateEntity(TypedDataReader dataReader)
        {
            // Reads the three columns that SelectSql returns, passed to the constructor as id,
            // user id, Active Directory id.
            var id = dataReader.GetGuid(IdColumn);
            var usersId = dataReader.GetGuid("UsersId");
            var activeDirectoryId = dataReader.GetGuid("ActiveDirectoryId");
            return new ActiveDirectoryUser(id, usersId, activeDirectoryId);
        }

        /// <summary>
        /// Deletes all ActiveDirectory to User associations based on UserId.
        /// </summary>
        /// <param name="userId">The user id</param>
        internal void DeleteAllAssociationsByUserId(Guid userId)
        {
            // One DELETE removes every row for the user; a user with no rows simply affects none.
            DACHelper.ExecuteNonQuery(DataContext, DeleteAllAssociationsByUserIdSql,
                (db, cmd) => DACHelper.AddCommandParameter(cmd, "@p_UsersId", DbType.Guid, userId), false);
        }

        /// <summary>
        /// Returns the sum of the rows affected by each insert, e.g. three group ids, each
        /// inserting one row, return 3. A null sequence throws ArgumentException, and an empty one
        /// returns 0 without touching the database. groupIds is enumerated twice, once by Count and
        /// once by the loop. Duplicate ids are sent as separate inserts.
        /// </summary>
        internal int RecordAssociations(Guid userId, IEnumerable<Guid> groupIds)
        {
            if (groupIds == null)
            {
                throw new System.ArgumentException(@"Group Ids can't be null");
            }

            int affectedRecords = 0;

            if ((groupIds.Count()) == 0)
            {
                return affectedRecords;
            }

            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = this.CreateDatabase();
                using (System.Data.Common.DbCommand cmd = DACHelper.CreateCommand(db, InsertSql, false, 1))
                {
                    // The two per-row parameters are created once without values and filled inside
                    // the loop; the user id stays fixed for every row.
                    DACHelper.AddCommandParameter(cmd, "@p_ActiveDirectoryUsersId", DbType.Guid);
                    DACHelper.AddCommandParameter(cmd, "@p_ActiveDirectoryId", DbType.Guid);
                    DACHelper.AddCommandParameter(cmd, "@p_UsersId", DbType.Guid, userId);
                    foreach (Guid groupId in groupIds)
                    {
                        // A fresh Guid per iteration gives each inserted row its own primary key.
                        cmd.Parameters["@p_ActiveDirectoryUsersId"].Value = Guid.NewGuid();
                        cmd.Parameters["@p_ActiveDirectoryId"].Value = groupId;
                        affectedRecords += ExecuteNonQuery(db, cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to the shared handler, then rethrown with its original
                // stack.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return affectedRecords;
        }
    }

    #endregion
}
