using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    #region ActiveDirectoryGroupDAC

    /// <summary>
    /// Data access for rows of [Common].[ActiveDirectoryGroups], each linking a directory group to
    /// one application group. Rows are only inserted, read and deleted here; there is no update
    /// statement.
    /// </summary>
    public sealed class ActiveDirectoryGroupDAC : RootEntityDAC<ActiveDirectoryGroup>
    {
        private const string _idColumn = "ActiveDirectoryGroupsId";

        /// <summary>
        /// Loads one row by its key; RecordVersion is read back so a later delete can pass it as
        /// the row's timestamp.
        /// </summary>
        private const string _selectSql = @"
         SELECT
            [ActiveDirectoryGroupsId],
            [ActiveDirectoryId],
            [ApplicationGroupsId],
            [Groupname],
            [Description],
            [RecordVersion]
         FROM [Common].[ActiveDirectoryGroups]
         WHERE [ActiveDirectoryGroupsId] = @p_ActiveDirectoryGroupsId";

        private const string _selectIdsSql = @"
         SELECT
            [ActiveDirectoryGroupsId]
         FROM [Common].[ActiveDirectoryGroups]";

        /// <summary>
        /// Used when ids are asked for under an ApplicationGroup parent; the parameter name must
        /// match the one added in FillIdsQueryCommandParams.
        /// </summary>
        private const string _selectIdsFromAppGroup = @"
         SELECT
	         [ActiveDirectoryGroupsId]
         FROM [Common].[ActiveDirectoryGroups]
         WHERE [ApplicationGroupsId] = @p_ApplicationGroupsId";

        private const string _getIdByNameSql = @"
         SELECT [ActiveDirectoryGroupsId]
         FROM [Common].[ActiveDirectoryGroups]
         WHERE [Groupname] = @p_Groupname";

        /// <summary>
        /// OUTPUT INSERTED.RecordVersion returns the row version the database assigns, so the
        /// caller gets the stamp without a second read.
        /// </summary>
        private const string _insertSql = @"
         INSERT INTO [Common].[ActiveDirectoryGroups]
         (
            [ActiveDirectoryGroupsId],
            [ActiveDirectoryId],
            [ApplicationGroupsId],
            [Groupname],
            [Description]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ActiveDirectoryGroupsId,
            @p_ActiveDirectoryId,
            @p_ApplicationGroupsId,
            @p_Groupname,
            @p_Description
         )";

        private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_ActiveDirectoryGroups]";

        /// <summary>
        /// The {0} placeholder is filled with a quoted, comma-separated list of ids, for example
        /// 'a…','b…', built in GetApplicationGroupIdsAssociatedWithADGroups. It must never be
        /// called with an empty list, because IN () is not valid SQL.
        /// </summary>
        private const string _getApplicationGroupIdsAssociatedWithADGroupsSql = @"
         SELECT [ApplicationGroupsId]
         FROM [Common].[ActiveDirectoryGroups]
         WHERE [ActiveDirectoryId] IN ({0})";

        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// Counts every row in the table with no filter, so the result is greater than zero
        /// whenever any row exists at all.
        /// </summary>
        private const string _checkActiveDirectoryGroupInUse = @"
         SELECT COUNT(*) FROM [Common].[ActiveDirectoryGroups]";

        /// <summary>
        /// Fills the entity query parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="id">The id</param>
        protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryGroupsId", DbType.Guid, id);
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
        protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ActiveDirectoryGroup entity)
        {
            //this overriden method will never be used inside this class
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
            // The stored procedure takes these names without the p_ prefix; @PrimaryKeyTimeStamp
            // carries the RecordVersion read with the entity.
            DACHelper.AddCommandParameter(dbCommand, "@ActiveDirectoryGroupsId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Fills the ids query parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, System.Guid parentId)
        {
            // Only an ApplicationGroup parent adds a parameter, which matches
            // GetIdsQueryStatement: every other parent uses the unfiltered query, which has no
            // parameters.
            if (parentType == typeof(ApplicationGroup))
            {
                DACHelper.AddCommandParameter(dbCommand, "@P_ApplicationGroupsId", DbType.Guid, parentId);
            }

        }

        /// <summary>
        /// Gets the update statement
        /// </summary>
        /// <returns>The update statement</returns>
        protected override string GetUpdateStatement()
        {
            // An empty statement, because this type is never updated; FillUpdateCommandParams adds
            // nothing either.
            return string.Empty;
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
            // Any parent other than ApplicationGroup, null included, returns the ids of every row
            // in the table.
            if (parentType == typeof(ApplicationGroup))
            {
                return _selectIdsFromAppGroup;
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
        /// Creates an instance of <see cref="ActiveDirectoryGroup"/> entity
        /// </summary>
        /// <returns>The instance of <see cref="ActiveDirectoryGroup"/> entity</returns>
        protected override ActiveDirectoryGroup CreateEntity(TypedDataReader dataReader)
        {
            // The column names read here must match the aliases in _selectSql.
            Guid id = dataReader.GetGuid(_idColumn);
            Guid adGroupId = dataReader.GetGuid("ActiveDirectoryId");
            Guid groupId = dataReader.GetGuid("ApplicationGroupsId");
            string groupName = dataReader.GetString("Groupname");
            string description = dataReader.GetString("Description");
            System.Data.SqlTypes.SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
            return new ActiveDirectoryGroup(id, adGroupId, groupId, groupName, description, timeStamp);
        }

        /// <summary>
        /// Fills the insert command parameters into the database command
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The database command</param>
        /// <param name="entity">The entity</param>
        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ActiveDirectoryGroup entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryGroupsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_ActiveDirectoryId", DbType.Guid, entity.ActiveDirectoryId);
            DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupsId", DbType.Guid, entity.GroupId);
            DACHelper.AddCommandParameter(dbCommand, "@p_Groupname", DbType.String, entity.Groupname);
            // The name differs from @p_Description in _insertSql only by case; SQL Server matches
            // parameter names without regard to case under the usual collations.
            DACHelper.AddCommandParameter(dbCommand, "@P_Description", DbType.String, entity.Description);
        }

        /// <summary>
        /// Gets Id by groupname
        /// </summary>
        /// <param name="groupname">The group name</param>
        /// <returns>The entity Id</returns>
        internal System.Guid GetIdByGroupname(string groupname)
        {
            // Returns Guid.Empty when no row has the name. If several rows share the name,
            // ExecuteScalar takes the first one returned.
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = this.CreateDatabase();
                using (System.Data.Common.DbCommand cmd = DACHelper.CreateCommand(db, _getIdByNameSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_Groupname", DbType.String, groupname);
                    object result = this.ExecuteScalar(db, cmd);
                    // ExecuteScalar gives null when no row comes back, which maps to Guid.Empty.
                    // The value is converted through its string form into a Guid.
                    return (result != null ? new Guid(result.ToString()) : Guid.Empty);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Get set of ApplicationGroup Ids associated with specified ActiveDirectoryGroups.
        /// </summary>
        /// <param name="ActiveDirectoryIds">Collection containing ActiveDirectoryGroup Ids</param>
        /// <returns>Collection containing ApplicationGroup Ids</returns>
        internal IList<Guid> GetApplicationGroupIdsAssociatedWithADGroups(IEnumerable<Guid> ActiveDirectoryIds)
        {
            if (ActiveDirectoryIds == null)
            {
                throw new System.ArgumentException(@"Group Ids can't be null");
            }

            var result = new List<Guid>();
            // An empty input returns an empty list before any query is built, so the IN list is
            // never empty.
            if ((ActiveDirectoryIds.Count()) == 0)
            {
                return result;
            }

            var ADGroupIds = new StringBuilder();
            foreach (Guid id in ActiveDirectoryIds)
            {
                // Each Guid is written in its standard hyphenated form and wrapped in quotes; the
                // trailing comma is removed below.
                ADGroupIds.AppendFormat("'{0}',", id.ToString());
            }
            if (ADGroupIds.Length > 0)
            {
                // This drops the last comma, so the list reads 'x','y' and not 'x','y',.
                ADGroupIds.Remove(ADGroupIds.Length - 1, 1);
            }

            var query = string.Format(_getApplicationGroupIdsAssociatedWithADGroupsSql, ADGroupIds.ToString());
            // The query is already complete, so the parameter callback adds nothing. Ids that
            // appear in several rows are added once per row, so the result can contain duplicates.
            DACHelper.ExecuteReader(this.DataContext, query,
                                    (db, cmd) => { },
                                    tdr =>
                                    {
                                        while (tdr.Read())
                                        {
                                            result.Add(tdr.GetGuid("ApplicationGroupsId"));
                                        }
                                    }, false);


            return result;
        }

        internal bool IsActiveDirectoryGroupInUse()
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = this.CreateDatabase();
                using (System.Data.Common.DbCommand cmd = DACHelper.CreateCommand(db, _checkActiveDirectoryGroupInUse, false, 1))
                {
                    // COUNT(*) comes back as a boxed int, so this direct cast relies on that type.
                    return ((int)(this.ExecuteScalar(db, cmd))) > 0;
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
