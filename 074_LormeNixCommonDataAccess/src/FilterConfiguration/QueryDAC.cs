/*
 * Persists saved filter queries through stored procedures and also runs the ad-hoc search
 * statements built from them. The overridden hooks give the RootEntitySPDAC<Query> base type its
 * procedure names, the parameters it needs and the mapping from a result row to a Query. Each
 * public method opens its own database with CreateDatabase and builds one command. It then reads
 * either a single output value, a list of rows or the first result table, and disposes the command
 * before returning. The only fields are constant procedure and column names, so calls share no
 * other state here.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    public sealed class QueryDAC : RootEntitySPDAC<Query>
    {
        //Sql Statements
        private readonly string SelectSql = "[LormeNix].[Get_NewQueriesById]";
        private readonly string UpdateSql= "[LormeNix].[Update_NewQueries]";
        private readonly string InsertSql = "[LormeNix].[Insert_NewQueries]";
        private readonly string GetIdSql = "[LormeNix].[Get_NewQueriesByBusinessObject]";
        private readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_NewQueries]";
        private readonly string GetAllSearchQueryIdsAndNamesSql = "[LormeNix].[Get_NewQueriesByUserId]";
        private readonly string GetSearchQueryIdsAndNamesByBusinessObjectMetadataIdSql = "[LormeNix].[Get_SearchByBusinessObjectUser]";
        private readonly string CheckPrivateQueryIsUnique = "[LormeNix].[Check_NewQueriesPrivate]";
        private readonly string CheckPublicQueryIsUnique = "[LormeNix].[Check_NewQueriesPublic]";
        private readonly string GetApplicationSelectionListItemsByUserDefinedFieldIdSql = "[LormeNix].[Get_ApplicationSelectionListItemsByUserDefinedFieldId]";
        private readonly string GetEmployeesByUserDefinedFieldIdSql = "[LormeNix].[Get_EmployeeByUserDefinedFieldId]";
        private readonly string GetEmployeesBySkillTypeId = "[LormeNix].Get_EmployeesBySkillTypeId";
        private readonly string GetPersonnelBySkillTypeId = "[LormeNix].[Get_PersonnelBySkillTypeId]";
        private readonly string GetBusinessesByTypeSql = "[LormeNix].[Get_BusinessesByType]";
        private readonly string GetGadgetRefreshRatesAndUserCountsByQueryId = "[LormeNix].[Get_GadgetRefreshRatesAndUserCountsByQueryId]";
        private readonly string GetFilterRefreshRatesAndUserCountsByQueryId = "[LormeNix].[Get_FilterRefreshRatesAndUserCountsByQueryId]";
        /// <summary>
        /// These two column names are shared by CreateEntity and both list readers, so every
        /// procedure feeding them must return columns named exactly QueriesID and QueryName.
        /// </summary>
        private const string _idColumn = "QueriesID";
        private const string _nameColumn = "QueryName";

        #region Database methods

        protected override string DeleteStoredProcedureName
        {
            get { return this.DeleteStoredProcedureSql; }
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Query entity)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Query entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@QueryName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@QueryContent", DbType.String, entity.Content);
            DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, entity.UserId);
            // RefreshRate, Description, PortalType and NumberOfResultsSelectionListId come from
            // fixed values, not from the entity. Every insert or update therefore stores
            // NoRefresh, an empty description, PortalType.None and a database null, whatever the
            // Query holds.
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, RefreshRate.NoRefresh);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, string.Empty);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetadataId", DbType.Guid, entity.BusinessObjectMetadataId);
            DACHelper.AddCommandParameter(dbCommand, "@FilterType", DbType.Byte, entity.FilterType);
            DACHelper.AddCommandParameter(dbCommand, "@IsPublic", DbType.Boolean, entity.IsPublic);
            DACHelper.AddCommandParameter(dbCommand, "@PortalType", DbType.Byte, PortalType.None);
            DACHelper.AddCommandParameter(dbCommand, "@NumberOfResultsSelectionListId", DbType.Guid, DBNull.Value);
        }

        /// <summary>
        /// A delete identifies the row by its id and also passes the caller's timestamp, so both
        /// values must be available to the caller.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesID", DbType.Guid, id);
        }

        /// <summary>
        /// parentType is ignored and parentId is always sent as the business object metadata id.
        /// This matches GetIdsQueryStatement, which also returns the same procedure for any parent
        /// type.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetadataId", DbType.Guid, parentId);
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetIdSql;
        }

        protected override string GetIdColumnName()
        {
            return _idColumn;
        }

        /// <summary>
        /// Column names must match what the select procedure returns. UsersID is read as nullable
        /// so a query without an owning user still loads, RecordVersion is read as the timestamp,
        /// and FilterType is converted from its stored value to the enum.
        /// </summary>
        protected override Query CreateEntity(TypedDataReader dataReader)
        {
            return new Query(
                dataReader.GetGuid(_idColumn),
                dataReader.GetString(_nameColumn),
                dataReader.GetNullableGuid("UsersID"),
                dataReader.GetGuid("BusinessObjectMetaDataID"),
                dataReader.GetString("QueryContent"),
                dataReader.GetBoolean("IsPublic"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetEnum<FilterType>("FilterType"));
        }

        #endregion

        #region Public methods

        public bool IsQueryNameUnique(Query query)
        {
            bool isUnique = false;

            try
            {
                var db = CreateDatabase();

                var sqlStatemnt = query.IsPublic ? CheckPublicQueryIsUnique : CheckPrivateQueryIsUnique;
                using (var dbCommand = DACHelper.CreateCommand(db, sqlStatemnt, true))
                {
                    //add param just for private queries
                    if (!query.IsPublic)
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, query.UserId);
                    }
                    DACHelper.AddCommandParameter(dbCommand, "@QueryId", DbType.Guid, query.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@QueryName", DbType.String, query.Name);
                    DACHelper.AddCommandParameter(dbCommand, "@FilterType", DbType.Byte, query.FilterType);

                    // The output parameter is added without a value, and Direction must be set to
                    // Output so the procedure's result is written back into it.
                    DACHelper.AddCommandParameter(dbCommand, "@IsUnique", DbType.Boolean).Direction = ParameterDirection.Output;

                    ExecuteNonQuery(db, dbCommand);
                    isUnique = (bool)db.GetParameterValue(dbCommand, "@IsUnique");
                }
            }
            catch (Exception exception)
            {
                // The exception is handed to ExceptionHelper and then rethrown with its original
                // stack, so callers never get a false result from a failed check.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return isUnique;
        }

        /// <summary>
        /// Returns the given user's queries as QueryHelper id/name pairs, in the order the
        /// procedure yields them. When there are no rows the result is an empty list, not null.
        /// </summary>
        public IList<QueryHelper> GetAllSearchQueryIdsAndNames(Guid userId)
        {
            var queries = new List<QueryHelper>();
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, this.GetAllSearchQueryIdsAndNamesSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, userId); ;

                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            var query = new QueryHelper(dataReader.GetGuid(_idColumn), dataReader.GetString(_nameColumn));
                            queries.Add(query);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return queries;
        }

        /// <summary>
        /// Uses the same row mapping as GetAllSearchQueryIdsAndNames, but the procedure receives
        /// both the business object metadata id and the user id.
        /// </summary>
        public IList<QueryHelper> GetSearchQueryIdsAndNamesByBusinessObjectMetadataId(Guid metaId, Guid userId)
        {
            var queries = new List<QueryHelper>();
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, this.GetSearchQueryIdsAndNamesByBusinessObjectMetadataIdSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetaDataID", DbType.Guid, metaId);
                    DACHelper.AddCommandParameter(dbCommand, "@UsersID", DbType.Guid, userId);

                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            var query = new QueryHelper(dataReader.GetGuid(_idColumn), dataReader.GetString(_nameColumn));
                            queries.Add(query);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return queries;
        }

        /// <summary>
        /// Runs an SQL statement and returns its first result set; the statement's parameters
        /// (name, type and value of each, as the query builder makes them) go on the command.
        /// </summary>
        public DataTable ExecuteSearch(string sqlStatement, IEnumerable<DbParameter> parameters = null)
        {
            try
            {
                var db = CreateDatabase();
                // The statement text is passed with false as the third CreateCommand argument,
                // whereas every stored-procedure call in this class passes true.
                using (var dbCommand = DACHelper.CreateCommand(db, sqlStatement, false))
                {
                    // CommandTimeout is measured in seconds, so a search can run for up to four
                    // minutes before the provider cancels it.
                    dbCommand.CommandTimeout = 240;
                    // A null parameter list becomes an empty array, so a statement with no
                    // parameters still runs. Each parameter is re-added by name, DbType and value
                    // only, so Direction, Size or any other setting on the objects passed in is
                    // not carried over.
                    foreach (var parameter in parameters ?? new DbParameter[0])
                    {
                        DACHelper.AddCommandParameter(dbCommand, parameter.ParameterName, parameter.DbType, parameter.Value);
                    }

                    using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                    {
                        if (dataSet.Tables.Count > 0)
                        {
                            return dataSet.Tables[0];
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            // Null is returned only when the statement produced no result set at all. Callers must
            // therefore handle null as well as an empty table.
            return null;
        }

        /// <summary>
        /// Returns the first result table from the selection-list procedure for this user-defined
        /// field, or null when the procedure returns no result set. Exceptions are processed and
        /// rethrown.
        /// </summary>
        public DataTable GetApplicationSelectionListItems(Guid userDefinedFieldId)
        {
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, this.GetApplicationSelectionListItemsByUserDefinedFieldIdSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldId", DbType.Guid, userDefinedFieldId);
                    using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                    {
                        if (dataSet.Tables.Count > 0)
                        {
                            return dataSet.Tables[0];
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return null;
        }

        /// <summary>
        /// Follows the same pattern as GetApplicationSelectionListItems but with the employee
        /// procedure; the method name is the only sign of which columns come back.
        /// </summary>
        public DataTable GetEmployeeFirstAndLastNames(Guid userDefinedFieldId)
        {
            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, this.GetEmployeesByUserDefinedFieldIdSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldId", DbType.Guid, userDefinedFieldId);
                    using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                    {
                        if (dataSet.Tables.Count > 0)
                        {
                            return dataSet.Tables[0];
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return null;
        }

        /// <summary>
        /// This method has no try/catch, so failures reach the caller without passing through
        /// ExceptionHelper. It returns null when no result set comes back.
        /// </summary>
        public DataTable GetEmployeesBySkillType(Guid skillTypeId)
        {
            var db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetEmployeesBySkillTypeId, true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@SkillTypeId", DbType.Guid, skillTypeId);
                using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                {
                    if (dataSet.Tables.Count > 0)
                    {
                        return dataSet.Tables[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same shape as GetEmployeesBySkillType, but the table is held in a local variable and
        /// returned after the using blocks end. Here too exceptions bypass ExceptionHelper.
        /// </summary>
        public DataTable GetPersonnelBySkillType(Guid skillTypeId)
        {
            DataTable dataTable = null;
            var db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetPersonnelBySkillTypeId, true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@SkillTypeId", DbType.Guid, skillTypeId);
                using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                {
                    if (dataSet.Tables.Count > 0)
                    {
                        dataTable = dataSet.Tables[0];
                    }
                }
            }

            return dataTable;
        }

        public DataTable GetBusinessesByType(int type)
        {
            DataTable dataTable = null;
            var db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetBusinessesByTypeSql, true))
            {
                // The business type goes to the procedure as a plain Int32, so any value is
                // accepted here without checking.
                DACHelper.AddCommandParameter(dbCommand, "@BusinessType", DbType.Int32, type);

                using (var dataSet = DACHelper.ExecuteDataSet(DataContext, db, dbCommand))
                {
                    if (dataSet.Tables.Count > 0)
                    {
                        dataTable = dataSet.Tables[0];
                    }
                }
            }

            return dataTable;
        }

        public IList<(RefreshRate refreshRate, int userCount)> GetRefreshRatesAndUserCountsByQueryId(Guid queryId, bool isForGadget)
        {
            var refreshRatesAndUserCount = new List<(RefreshRate refreshRate, int userCount)>();

            try
            {
                var db = CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(db, (isForGadget ? GetGadgetRefreshRatesAndUserCountsByQueryId : GetFilterRefreshRatesAndUserCountsByQueryId), true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, queryId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            var data = (dataReader.GetEnum<RefreshRate>("UserRefreshRate"), dataReader.GetInt32("UserCount"));

                            refreshRatesAndUserCount.Add(data);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return refreshRatesAndUserCount;
        }
        #endregion
    }
}
