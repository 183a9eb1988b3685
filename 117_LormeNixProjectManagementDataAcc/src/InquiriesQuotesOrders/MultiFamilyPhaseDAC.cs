using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Data Access for <see cref="MultiFamilyPhase"/> class.
    /// </summary>
    public sealed class MultiFamilyPhaseDAC : RootEntitySPDAC<MultiFamilyPhase>
    {
        #region Constant data members
        /// <summary>
        /// Phases are deleted by Guid; nothing in this class removes the phase's levels first.
        /// </summary>
        private const string DeleteStoredProcedure = "[LormeNix].[Del_MultiFamilyPhase]";
        private const string InsertMultiFamilyPhaseOrderSql =
            "[LormeNix].[Insert_MultiFamilyPhase]";
        private const string UpdateMultiFamilyPhaseOrderSql =
            "[LormeNix].[Update_MultiFamilyPhase]";
        /// <summary>
        /// Lists every phase of one project, keyed by the project's numeric id.
        /// </summary>
        private const string GetMultiFamilyPhaseByProjectIdSql =
            "[LormeNix].[Get_MultiFamilyPhaseByProjectId]";
        private const string GetMultiFamilyPhaseByPhaseIdSql =
            "[LormeNix].[Get_MultiFamilyPhaseByPhaseId]";
        #endregion

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        /// <value>
        /// The delete stored procedure name.
        /// </value>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedure; }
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
        /// <param name="parentType">The type of the parent.</param>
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
            // Used by the base single-entity lookup, with either a Guid or an Int64 parameter.
            return GetMultiFamilyPhaseByPhaseIdSql;
        }

        /// <summary>
        /// Gets the <see cref="MultiFamilyPhase"/> associated with the projectId.
        /// </summary>
        /// <param name="projectId">
        /// The Projects_Id which corresponds to the Projects_Id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiFamilyPhase"/> associated with the projectId.
        /// </returns>
        public List<MultiFamilyPhase> GetMultiFamilyPhasesByProjectId(long projectId)
        {
            // An empty list, never null, comes back for a project with no phases.
            List<MultiFamilyPhase> multiFamilyPhases = new List<MultiFamilyPhase>();

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiFamilyPhaseByProjectIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@Projects_Id", DbType.Int64, projectId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        while (dataReader.Read())
                        {
                            multiFamilyPhases.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return multiFamilyPhases;
        }

        /// <summary>
        /// Gets the <see cref="MultiFamilyPhase"/> associated with the phaseId.
        /// </summary>
        /// <param name="phaseId">
        /// The MultiFamilyPhases_Id which corresponds to the MultiFamilyPhases_Id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiFamilyPhase"/> associated with the phaseId.
        /// </returns>
        public MultiFamilyPhase GetMultiFamilyPhaseByPhaseId(long phaseId)
        {
            // A blank phase is returned when nothing matches; when several rows match, the last
            // one read wins.
            MultiFamilyPhase multiFamilyPhase = new MultiFamilyPhase();

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiFamilyPhaseByPhaseIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@MultiFamilyPhases_Id", DbType.Int64, phaseId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        while (dataReader.Read())
                        {
                            multiFamilyPhase = CreateEntity(dataReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged by the shared helper and rethrown with its stack trace intact.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return multiFamilyPhase;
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
            return UpdateMultiFamilyPhaseOrderSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        protected override string GetInsertStatement()
        {
            return InsertMultiFamilyPhaseOrderSql;
        }

        /// <summary>
        /// Fills the insert command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyPhase entity)
        {
            // The Guid goes only on insert; update locates the row through the numeric key.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyPhasesId", DbType.Guid, entity.Id);            
            CreateMultiFamilyPhaseParams(dbCommand, entity);
        }

        /// <summary>
        /// Fills the update command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyPhase entity)
        {
            // No RecordVersion is passed, so this update sends no timestamp to compare.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyPhases_Id", DbType.Int64, entity.DatabaseId);            
            CreateMultiFamilyPhaseParams(dbCommand, entity);
        }

        /// <summary>
        /// Creates the multi family phase parameters.
        /// </summary>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        private static void CreateMultiFamilyPhaseParams(
            DbCommand dbCommand, MultiFamilyPhase entity)
        {
            // Shared by insert and update, so an update can reassign the project.
            DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, entity.ProjectId);
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);            
        }

        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // The timeStamp argument is not used here.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyPhasesId", DbType.Guid, id);
        }

        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // Anything other than a MultiFamilyPhase adds no parameter.
            MultiFamilyPhase multiFamilyPhase = entity as MultiFamilyPhase;
            if (multiFamilyPhase != null)
            {
                // The null converts to SqlBinary.Null, and this overload never reads it.
                FillDeleteStoredProcedureParameters(db, dbCommand, multiFamilyPhase.Id, null);
            }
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
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyPhasesId", DbType.Guid, id);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        protected override MultiFamilyPhase CreateEntity(TypedDataReader dataReader)
        {
            // Argument order must match the MultiFamilyPhase constructor.
            return new MultiFamilyPhase(
                dataReader.GetGuid("MultiFamilyPhasesId"),
                dataReader.GetInt64("MultiFamilyPhases_Id"),
                dataReader.GetInt64("Projects_Id"),
                dataReader.GetString("Name"),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Fills the entity query command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="databaseId">The database id.</param>
        protected override void FillEntityQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            // The numeric key sits beside the Guid overload; both feed the same phase-id
            // procedure.
            DACHelper.AddCommandParameter(
                dbCommand, "@MultiFamilyPhases_Id", DbType.Int64, databaseId);
        }
    }
}
