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
    /// Data Access for <see cref="MultiFamilyLevel"/> class.
    /// </summary>
    public sealed class MultiFamilyLevelDAC : RootEntitySPDAC<MultiFamilyLevel>
    {
        #region Constant data members
        /// <summary>
        /// Levels, unlike definitions, have a delete procedure, keyed by the level's Guid.
        /// </summary>
        private const string DeleteStoredProcedure = "[LormeNix].[Del_MultiFamilyLevel]";
        private const string InsertMultiFamilyLevelOrderSql =
            "[LormeNix].[Insert_MultiFamilyLevel]";
        private const string UpdateMultiFamilyLevelOrderSql =
            "[LormeNix].[Update_MultiFamilyLevel]";
        /// <summary>
        /// Lists every level under one phase, identified by the phase's numeric key.
        /// </summary>
        private const string GetMultiFamilyLevelByPhaseIdSql =
            "[LormeNix].[Get_MultiFamilyLevelByPhaseId]";
        private const string GetMultiFamilyLevelByLevelIdSql =
            "[LormeNix].[Get_MultiFamilyLevelByLevelId]";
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
            // The base entity query goes through the level-id procedure, which
            // FillEntityQueryCommandParams fills with either a Guid or an Int64.
            return GetMultiFamilyLevelByLevelIdSql;
        }
        
        /// <summary>
        /// Gets the <see cref="MultiFamilyLevel"/> associated with the phaseId.
        /// </summary>
        /// <param name="phaseId">
        /// The MultiFamilyPhases_Id which corresponds to the MultiFamilyPhases_Id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiFamilyLevel"/> associated with the phaseId.
        /// </returns>
        public List<MultiFamilyLevel> GetMultiFamilyLevelsByPhaseId(long phaseId)
        {
            // An empty list, never null, is returned when the phase has no levels.
            List<MultiFamilyLevel> multiFamilyLevels = new List<MultiFamilyLevel>();

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiFamilyLevelByPhaseIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@MultiFamilyPhases_Id", DbType.Int64, phaseId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        while (dataReader.Read())
                        {
                            // One entity per row, kept in the order the procedure returns them.
                            multiFamilyLevels.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return multiFamilyLevels;
        }

        /// <summary>
        /// Gets the <see cref="MultiFamilyLevel"/> associated with the levelId.
        /// </summary>
        /// <param name="levelId">
        /// The MultiFamilyLevels_Id which corresponds to the MultiFamilyLevels_Id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiFamilyLevel"/> associated with the levelId.
        /// </returns>
        public MultiFamilyLevel GetMultiFamilyLevelByLevelId(long levelId)
        {
            // A blank level is returned when the id matches nothing, so the caller gets an object
            // rather than null.
            MultiFamilyLevel result = new MultiFamilyLevel();

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiFamilyLevelByLevelIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@MultiFamilyLevels_Id", DbType.Int64, levelId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        // If several rows match, the last one read is returned.
                        while (dataReader.Read())
                        {
                            result = CreateEntity(dataReader);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handled by the shared exception helper, then rethrown unchanged.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return result;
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
            return UpdateMultiFamilyLevelOrderSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        protected override string GetInsertStatement()
        {
            return InsertMultiFamilyLevelOrderSql;
        }

        /// <summary>
        /// Fills the insert command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyLevel entity)
        {
            // Only insert sends the Guid; update identifies the row by its numeric key instead.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyLevelsId", DbType.Guid, entity.Id);
            CreateMultiFamilyLevelParams(dbCommand, entity);
        }

        /// <summary>
        /// Fills the update command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiFamilyLevel entity)
        {
            // No RecordVersion is sent, so unlike the definition update this carries no timestamp.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyLevels_Id", DbType.Int64, entity.DatabaseId);                                                
            CreateMultiFamilyLevelParams(dbCommand, entity);
        }

        /// <summary>
        /// Creates the multi family level parameters.
        /// </summary>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        private static void CreateMultiFamilyLevelParams(
            DbCommand dbCommand, MultiFamilyLevel entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);
            // Sent on both insert and update, so an update can move a level to another phase.
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyPhases_Id", DbType.Int64, entity.PhaseId);            
        }

        /// <summary>
        /// The timestamp is ignored; the delete is keyed by the Guid alone.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyLevelsId", DbType.Guid, id);
        }

        /// <summary>
        /// Entity-based delete sends the same Guid parameter as the id-based overload.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // A null or non-level entity leaves the command with no parameters rather than
            // throwing here.
            MultiFamilyLevel multiFamilyLevat = entity as MultiFamilyLevel;
            if (multiFamilyLevat != null)
            {
                // Passing null for the SqlBinary works through its implicit conversion, and that
                // value is never read.
                FillDeleteStoredProcedureParameters(db, dbCommand, multiFamilyLevat.Id, null);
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
            DACHelper.AddCommandParameter(dbCommand, "@MultiFamilyLevelsId", DbType.Guid, id);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        protected override MultiFamilyLevel CreateEntity(TypedDataReader dataReader)
        {
            // Argument order must follow the MultiFamilyLevel constructor: Guid, numeric id, phase
            // id, name, timestamp.
            return new MultiFamilyLevel(
                dataReader.GetGuid("MultiFamilyLevelsId"),
                dataReader.GetInt64("MultiFamilyLevels_Id"),
                dataReader.GetInt64("MultiFamilyPhases_Id"),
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
            // This overload uses the numeric key instead of the Guid, and both go to the same
            // level-id procedure.
            DACHelper.AddCommandParameter(
                dbCommand, "@MultiFamilyLevels_Id", DbType.Int64, databaseId);
        }
    }
}
