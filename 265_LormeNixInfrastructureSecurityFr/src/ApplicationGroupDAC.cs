using System;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    #region ApplicationGroupDAC

    /// <summary>
    /// <para>Provides <see cref="ApplicationGroup"/> information from the database.</para>
    /// </summary>
    public sealed class ApplicationGroupDAC : RootEntityDAC<ApplicationGroup>
    {
        /// <summary>
        /// The id column
        /// </summary>
        private const string _idColumn = "ApplicationGroupsId";

        /// <summary>
        /// SQL required to get security groups data
        /// </summary>
        private const string _selectSql = @"
         SELECT
	         [ApplicationGroupsId],
            [GroupName],
            [Description],
            [Notes],
            [RecordVersion]
         FROM [Common].[ApplicationGroups]
         WHERE [ApplicationGroupsId] = @p_ApplicationGroupsId";

        /// <summary>
        /// Used for every parent type except ApplicationGroup, and it takes no parameters.
        /// </summary>
        private const string _selectIdsSql = @"
         SELECT
	         [ApplicationGroupsId]
         FROM [Common].[ApplicationGroups]";

        private const string _getIdByNameSql = @"
         SELECT [ApplicationGroupsId]
         FROM [Common].[ApplicationGroups]
         WHERE [GroupName] = @p_GroupName";

        /// <summary>
        /// Optimistic concurrency: if the row changed since it was read, RecordVersion no longer
        /// matches, no row is updated and nothing is output. The new stamp comes back through
        /// OUTPUT.
        /// </summary>
        private const string _updateSql = @"
         UPDATE [Common].[ApplicationGroups]
         SET
            [GroupName] = @p_GroupName,
            [Notes] = @p_Notes,
            [Description] = @p_Description
            OUTPUT INSERTED.RecordVersion
         WHERE
            ApplicationGroupsId = @p_ApplicationGroupsId
            AND [RecordVersion] = @p_TimeStamp";

        private const string _insertSql = @"
         INSERT INTO [Common].[ApplicationGroups]
         (
            [ApplicationGroupsId],
            [GroupName],
            [Notes],
            [Description]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ApplicationGroupsId,
            @p_GroupName,
            @p_Notes,
            @p_Description
         )";

        private const string _checkUniqueSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [Common].[ApplicationGroups]
            WHERE
               [GroupName] = @p_GroupName
               AND [ApplicationGroupsId]! = @p_ApplicationGroupsId
         )
         SET @p_Unique = 0
         ELSE SET @p_Unique = 1";

        /// <summary>
        /// The delete stored procedure name
        /// </summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_ApplicationGroups]";

        /// <summary>
        /// Gets the name of the delete storedoprocedure sql
        /// </summary>
        /// <value>The name of the delete storedoprocedure sql</value>
        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        #region Overrides of RootEntityDac

        /// <summary>
        /// Fills the entity query parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="id">The id</param>
        protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupsId", System.Data.DbType.Guid, id);

        }

        /// <summary>
        /// Gets the entity query statement
        /// </summary>
        /// <returns>The entity query statement</returns>
        protected override string GetEntityQueryStatement()
        {
            return _selectSql;
        }

        /// <summary>
        /// Fills the update command parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="entity">The entity</param>
        protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ApplicationGroup entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupsId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_Notes", System.Data.DbType.String, entity.Note);
            DACHelper.AddCommandParameter(dbCommand, "@p_Description", System.Data.DbType.String, entity.Description);
            // @p_TimeStamp must be the RecordVersion last read, or the WHERE clause in _updateSql
            // matches no row.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", System.Data.DbType.String, entity.Name);
        }

        /// <summary>
        /// Fills the delete command parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="id">The id</param>
        /// <param name="timeStamp">The time stamp</param>
        protected override void FillDeleteStoredProcedureParameters(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Data.Common.DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupsId", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);

        }

        /// <summary>
        /// Fills the ids query parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, System.Guid parentId)
        {

        }

        /// <summary>
        /// Gets the update statement
        /// </summary>
        /// <returns>The update statement</returns>
        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        /// <summary>
        /// Gets the insert statement
        /// </summary>
        /// <returns>The insert statement</returns>
        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        /// <summary>
        /// Gets the ids query statement
        /// </summary>
        /// <returns>The ids query statement</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // An ApplicationGroup parent has no child ids of its own type here, so it gets an
            // empty statement.
            if (parentType == typeof(ApplicationGroup))
            {
                return string.Empty;
            }
            return _selectIdsSql;
        }

        /// <summary>
        /// Gets the name of the id column
        /// </summary>
        /// <returns>The name of the id column</returns>
        protected override string GetIdColumnName()
        {
            return _idColumn;
        }

        /// <summary>
        /// Creates an instance of <see cref="ApplicationGroup"/> entity
        /// </summary>
        /// <returns>The instance of <see cref="ApplicationGroup "/> entity</returns>
        protected override ApplicationGroup CreateEntity(TypedDataReader dataReader)
        {
            return new ApplicationGroup(dataReader.GetGuid(_idColumn), dataReader.GetString("GroupName"), dataReader.GetString("Description"), dataReader.GetString("Notes"), dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Fills the insert command parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="entity">The entity</param>
        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ApplicationGroup entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupsId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_GroupName", System.Data.DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@p_Notes", System.Data.DbType.String, entity.Note);
            DACHelper.AddCommandParameter(dbCommand, "@p_Description", System.Data.DbType.String, entity.Description);
        }

        #endregion

        /// <summary>
        /// Check if the name is unique connection to other security group.
        /// </summary>
        /// <param name="groupId">The group's id</param>
        /// <param name="name">The name will be checked.</param>
        /// <returns>True: name is unique. False: name is not unique.</returns>
        public bool IsGroupNameUnique(Guid groupId, string name)
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = this.CreateDatabase();
                using (System.Data.Common.DbCommand cmd = DACHelper.CreateCommand(db, _checkUniqueSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_ApplicationGroupsId", System.Data.DbType.Guid, groupId);
                    DACHelper.AddCommandParameter(cmd, "@p_GroupName", System.Data.DbType.String, name);
                    // An output-only bit parameter that the SQL batch sets to 0 or 1.
                    DACHelper.AddCommandParameter(cmd, "@p_Unique", System.Data.DbType.Boolean).Direction = System.Data.ParameterDirection.Output;
                    this.ExecuteNonQuery(db, cmd);
                    // The output value is read back through its string form, "True" or "False",
                    // and then parsed.
                    return Boolean.Parse(db.GetParameterValue(cmd, "@p_Unique").ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets Id by groupname
        /// </summary>
        /// <param name="groupname">The group name</param>
        /// <returns>The entity Id</returns>
        internal System.Guid GetIdByGroupname(string groupname)
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = this.CreateDatabase();
                using (System.Data.Common.DbCommand cmd = DACHelper.CreateCommand(db, _getIdByNameSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_GroupName", System.Data.DbType.String, groupname);
                    object result = this.ExecuteScalar(db, cmd);
                    // Returns Guid.Empty when the name is not found. The name is not checked for
                    // uniqueness here, so the first row returned is taken.
                    return (result != null ? new Guid(result.ToString()) : Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
    }

    #endregion
}
