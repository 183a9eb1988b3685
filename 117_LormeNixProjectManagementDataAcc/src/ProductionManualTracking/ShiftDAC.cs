using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

namespace LormeNix.ProjectManagement.DataAccess.ProductionManualTracking
{
    /// <summary>
    /// Data access for actual module
    /// </summary>
    public sealed class ShiftDAC : RootEntitySPDAC<Shift>
    {
        #region Constants
        // stored procedure names
        private const string DeleteStoredProcedure = "[LormeNix].[Del_Shift]";

        // SQL stored procedures
        private const string InsertShiftSql = "[LormeNix].[Insert_Shift]";
        private const string UpdateShiftSql = "[LormeNix].[Update_Shift]";
        private const string GetShiftByShiftIdSql = "[LormeNix].[Get_ShiftByShiftsId]";
        private const string GetShiftsByEffectiveDateSql = "[LormeNix].[Get_ShiftsIdsByEffectiveDate]";
        #endregion

        #region Abstract
        /// <summary>
        /// Gets the stored procedure name that is used to delete
        /// </summary>
        /// <value>Name of the stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedure; }
        }
        #endregion

        #region GetAllItems
        /// <summary>
        /// Get Statement to get all items based on the type.
        /// </summary>
        /// <param name="parentType">The parent type for the shifts.</param>
        /// <returns>SQL statement</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // No statement is provided for loading all shifts by parent type; shifts are listed
            // through GetShiftsByEffectiveDate instead.
            return string.Empty;
        }
        #endregion

        #region GetIds

        /// <summary>
        /// Gets the ids query statement.
        /// </summary>
        /// <param name="parentType">The parent type for the shifts.</param>
        /// <returns>The get ids query statement.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Returns an empty statement, like GetAllItemsStatement; no parent-based id query is
            // defined for shifts.
            return string.Empty;
        }

        /// <summary>
        /// Fills the get ids query command.
        /// </summary>
        /// <param name="db">The DB.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="parentType">the parent type for the shifts.</param>
        /// <param name="parentId">The parent entity type id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // Adds no parameters, matching the empty ids statement above.
            return;
        }
        #endregion

        #region GetEntity

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns>The entity query statement.</returns>
        protected override string GetEntityQueryStatement()
        {
            return GetShiftByShiftIdSql;
        }
        #endregion

        #region Get more Shifts

        /// <summary>
        /// Returns one (ShiftsId, Shifts_Id) pair per shift for the facility and date, and an empty
        /// list when none match.
        /// </summary>
        public List<Tuple<Guid, long>> GetShiftsByEffectiveDate(DateTime effectiveDate, Guid facilitiesId)
        {
            var shiftList = new List<Tuple<Guid, long>>();
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetShiftsByEffectiveDateSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@EffectiveDate", DbType.DateTime, effectiveDate);
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilitiesId);
                    // The reader is disposed with the using block, which ends reading before the
                    // command is disposed.
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            Tuple<Guid, long> entity = new Tuple<Guid, long>(dataReader.GetGuid("ShiftsId"), dataReader.GetInt64("Shifts_Id"));
                            shiftList.Add(entity);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return shiftList;
        }
        #endregion

        #region Commands
        #region FillInsertCommandParams

        /// <summary>
        /// Gets the id column name.
        /// </summary>
        /// <returns>The id column name.</returns>
        protected override string GetIdColumnName()
        {
            // Returns an empty id column name.
            return string.Empty;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns>The update statement.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateShiftSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns>
        /// The insert statement.
        /// </returns>
        protected override string GetInsertStatement()
        {
            return InsertShiftSql;
        }

        /// <summary>
        /// Fills the insert command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The entity to be affected.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Shift entity)
        {
            // Insert identifies the row by its Guid key, while update uses the numeric database
            // key instead.
            DACHelper.AddCommandParameter(dbCommand, "@ShiftsId", DbType.Guid, entity.Id);
            CreateShiftParams(dbCommand, entity);
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The entity to be affected.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Shift entity)
        {
            // Update targets the row by its long database id rather than the Guid passed on
            // insert.
            DACHelper.AddCommandParameter(dbCommand, "@Shifts_Id", DbType.Int64, entity.DatabaseId);
            CreateShiftParams(dbCommand, entity);
        }

        /// <summary>
        /// populates the stored procedure parameters.
        /// </summary>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="entity">The entity to be affected.</param>
        private static void CreateShiftParams(DbCommand dbCommand, Shift entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);            
            DACHelper.AddCommandParameter(dbCommand, "@EffectiveDate", DbType.DateTime, entity.EffectiveDate);
            DACHelper.AddCommandParameter(dbCommand, "@Workers", DbType.Int32, entity.Workers);
            DACHelper.AddCommandParameter(dbCommand, "@Value", DbType.Int32, entity.Value);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
        }
        #endregion

        #region FillDeleteStoredProcedureParameters

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db"> The database.</param>
        /// <param name="dbCommand"> The db command.</param>
        /// <param name="id"> The entity id.</param>
        /// <param name="timeStamp"> The record version.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // Only the Guid key is sent; the record version passed in is not added as a parameter.
            DACHelper.AddCommandParameter(dbCommand, "@ShiftsId", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db"> The database.</param>
        /// <param name="dbCommand"> The db command.</param>
        /// <param name="entity"> The entity.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // Entities that are not a Shift add no parameters at all.
            var parentEntity = entity as Shift;
            if (parentEntity != null)
            {
                // Passes null for the record version, which the Guid overload does not use anyway.
                FillDeleteStoredProcedureParameters(db, dbCommand, parentEntity.Id, null);
            }
        }
        #endregion

        #region FillEntityQueryCommandParams
        /// <summary>
        /// Fills the query command params.
        /// </summary>
        /// <param name="db">The DB.</param>
        /// <param name="dbCommand">The DB command.</param>
        /// <param name="id">The Entity Id.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ShiftsId", DbType.Guid, id);
        }
        #endregion

        #region CreateEntity
        /// <summary>
        /// Creates the Shift entity with the data reader provided.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>The created entity.</returns>
        protected override Shift CreateEntity(TypedDataReader dataReader)
        {
            // Column names must match the result set of Get_ShiftByShiftsId.
            var entity = new Shift(dataReader.GetGuid("ShiftsId"),
                dataReader.GetInt64("Shifts_Id"),
                dataReader.GetString("Name"),
                dataReader.GetDateTime("EffectiveDate"),
                dataReader.GetInt16("Workers"),
                dataReader.GetInt16("Value"),                
                dataReader.GetGuid("FacilitiesId"),
                dataReader.GetTimeStamp("RecordVersion"));
            return entity;
        }
        /// <summary>
        /// Lookup by the long database id, the counterpart of the Guid overload above.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Shifts_Id", DbType.Int64, databaseId);
        }
        #endregion
        #endregion
    }
}
