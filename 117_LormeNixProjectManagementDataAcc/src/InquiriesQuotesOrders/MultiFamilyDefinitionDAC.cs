using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Data Access for <see cref="MultiFamilyDefinition"/> class.
    /// </summary>
    public sealed class MultiFamilyDefinitionDAC : RootEntitySPDAC<MultiFamilyDefinition>
    {
        #region Constant data members

        /// <summary>
        /// The insert and update procedures share CreateMultiFamilyDefinitionParams, so a parameter
        /// added there must be accepted by both procedures.
        /// </summary>
        private const string InsertMultiFamilyDefinitionSql =
            "[LormeNix].[Insert_ConfigureMultiFamilyProjects]";
        private const string UpdateMultiFamilyDefinitionSql =
            "[LormeNix].[Update_ConfigureMultiFamilyProjects]";
        
        private const string GetMultiFamilyDefinitionByProjectIdSql =
                "[LormeNix].[Get_ConfigureMultiFamilyProjectsByProjectId]";

        #endregion

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        /// <value>
        /// The delete stored procedure name.
        /// </value>
        protected override string DeleteStoredProcedureName
        {
            // An empty name means this class supplies no delete procedure, even though delete
            // parameters are still filled below.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the query that will retrieve all items for an entity.
        /// </summary>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <returns>
        /// The query that will retrieve all items for an entity.
        /// </returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // Returning an empty string leaves no all-items query; definitions are read only
            // through GetMultiFamilyDefinitionsByProjectId.
            return string.Empty;
        }

        /// <summary>
        /// Gets the ids query statement.
        /// </summary>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <returns>
        /// The get ids query statement.
        /// </returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Fills the ids query command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns>
        /// The entity query statement.
        /// </returns>
        protected override string GetEntityQueryStatement()
        {
            // With no entity query statement, FillEntityQueryCommandParams has no command to act
            // on in this class.
            return string.Empty;
        }

        /// <summary>
        /// Gets the <see cref="MultiFamilyDefinition"/> associated with the Projects Id.
        /// </summary>
        /// <param name="projectId">
        /// The Projects_Id which corresponds to the ConfigureMultiFamilyProjects_Id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiFamilyDefinition"/> associated with the Projects Id.
        /// </returns>
        public MultiFamilyDefinition GetMultiFamilyDefinitionsByProjectId(long projectId)
        {
            // Starts as a new empty entity, so a project with no saved definition yields a blank
            // object rather than null; callers cannot use null to detect absence.
            MultiFamilyDefinition entity = new MultiFamilyDefinition();

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiFamilyDefinitionByProjectIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@Projects_Id", DbType.Int64, projectId);                    

                    // The reader is disposed before the command, because the using blocks close
                    // inner to outer.
                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        // Each row overwrites the previous one, so if several rows come back the
                        // last row read wins.
                        while (dataReader.Read())
                        {
                            entity = CreateEntity(dataReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes through the shared handler first, then the bare throw
                // rethrows it with its original stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return entity;
        }

        /// <summary>
        /// Gets the name of the id column.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            return UpdateMultiFamilyDefinitionSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        protected override string GetInsertStatement()
        {
            return InsertMultiFamilyDefinitionSql;
        }

        /// <summary>
        /// Fills the insert command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyDefinition entity)
        {
            CreateMultiFamilyDefinitionParams(dbCommand, entity);
        }

        /// <summary>
        /// Fills the update command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyDefinition entity)
        {
            // Update names the row by its numeric key and sends RecordVersion with it; insert
            // sends neither.
            DACHelper.AddCommandParameter(
                dbCommand, "@ConfigureMultiFamilyProjects_Id", DbType.Int64, entity.DatabaseId);
            // The stored timestamp goes with the update so the procedure can compare it with the
            // row's current version.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
            CreateMultiFamilyDefinitionParams(dbCommand, entity);
        }

        /// <summary>
        /// Creates the multi family definition parameters.
        /// </summary>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        private static void CreateMultiFamilyDefinitionParams(
            DbCommand dbCommand, MultiFamilyDefinition entity)
        {
            // Both insert and update send the Guid and the project id, so an update can also
            // change which project the row points to.
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureMultiFamilyProjectsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, entity.ProjectId);
            DACHelper.AddCommandParameter(dbCommand, "@PhaseAlias", DbType.String, entity.PhaseAlias);
            DACHelper.AddCommandParameter(dbCommand, "@LevelAlias", DbType.String, entity.LevelAlias);
            DACHelper.AddCommandParameter(dbCommand, "@ReleaseAlias", DbType.String, entity.ReleaseAlias);            
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // The timeStamp argument is ignored; only the Guid is sent.
            DACHelper.AddCommandParameter(
                dbCommand, "@ConfigureMultiFamilyProjectsId", DbType.Guid, id);
        }


        /// <summary>
        /// Fills the entity query command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        protected override void FillEntityQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(
                dbCommand, "@ConfigureMultiFamilyProjectsId", DbType.Guid, id);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        protected override MultiFamilyDefinition CreateEntity(TypedDataReader dataReader)
        {
            // Column names must match the procedure's result set exactly; a renamed column fails
            // here at read time, not at compile time.
            return new MultiFamilyDefinition(
                dataReader.GetGuid("ConfigureMultiFamilyProjectsId"),
                dataReader.GetInt64("ConfigureMultiFamilyProjects_Id"),
                dataReader.GetInt64("Projects_Id"),
                dataReader.GetString("PhaseAlias"),
                dataReader.GetString("LevelAlias"),
                dataReader.GetString("ReleaseAlias"),                                
                dataReader.GetTimeStamp("RecordVersion"));
        }
    }
}
