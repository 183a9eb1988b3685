using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// This class represents the <see cref="LormeNix.Infrastructure.DAC.RootEntitySPDAC{T}"/> 
    /// class for <see cref="LaborWorkType"/> objects.
    /// </summary>
    public sealed class LaborWorkTypeDAC : RootEntitySPDAC<LaborWorkType>
    {
        #region Constants

        private const string IdColumn = "LaborWorkTypesID";

        private const string SelectStoredProcedureSQL = "[LormeNix].[Get_LaborWorkTypeById]";
        private const string SelectAllLaborWorkTypesStoredProcedureSQL = "[LormeNix].[Get_LaborWorkTypes]";
        private const string SelectIdsStoredProcedureSQL = "[LormeNix].[Get_LaborWorkTypeIds]";
        private const string SelectIdsByCalculationIdSQL = "[LormeNix].[Get_LaborWorkTypeIdByCalculationId]";

        private const string InsertStoredProcedureSQL = "[LormeNix].[Insert_LaborWorkTypes]";
        private const string UpdateStoredProcedureSQL = "[LormeNix].[Update_LaborWorkTypes]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_LaborWorkTypes]";
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Gets the name of the delete stored procedure.
        /// </summary>
        /// <value>The name of the delete stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Gets the SQL statement to retrieve an entity by ID.
        /// </summary>
        /// <returns>SQL statement to retrieve a <see cref="LaborWorkType"/>.</returns>
        protected override string GetEntityQueryStatement()
        {
            return SelectStoredProcedureSQL;
        }

        /// <summary>
        /// Gets the SQL statement to return all entities.
        /// </summary>
        /// <returns>
        /// SQL statement that returns all <see cref="LaborWorkType"/>.
        /// </returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectAllLaborWorkTypesStoredProcedureSQL;
        }

        /// <summary>
        /// Gets the SQL statement to retrieve an enumeration of ID values based
        /// on the parent ID.
        /// </summary>
        /// <returns>
        /// SQL statement to retrieve an enumeration of ID based on the
        /// specified parent ID in order to load child objects.
        /// </returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Work types can be loaded by their parent calculation. Any other parent type uses the
            // general ID query, which takes no parameters.
            if (parentType == typeof(LaborCostCalculation))
            {
                return SelectIdsByCalculationIdSQL;
            }

            return SelectIdsStoredProcedureSQL;
        }

        /// <summary>
        /// Gets the SQL statement to update a <see cref="LaborWorkType"/> in the
        /// database.
        /// </summary>
        /// <returns>SQL statement used to persist <see cref="LaborWorkType"/>.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedureSQL;
        }

        /// <summary>
        /// Gets the SQL statement to create a new <see cref="LaborWorkType"/> in the
        /// database.
        /// </summary>
        /// <returns>
        /// SQL statement used to persist a new <see cref="LaborWorkType"/>.
        /// </returns>
        protected override string GetInsertStatement()
        {
            return InsertStoredProcedureSQL;
        }

        /// <summary>
        /// Gets the name of the column containing the object ID.
        /// </summary>
        /// <returns>The ID column name of a labor work type.</returns>
        protected override string GetIdColumnName()
        {
            return IdColumn;
        }

        /// <summary>
        /// Fills the database input parameter collection of an entity query
        /// database command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The ID to retrieve entity.</param>
        protected override void FillEntityQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // add parameters to command
            DACHelper.AddCommandParameter(dbCommand, "@LaborWorkTypesID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the database input parameter collection of the IDs query
        /// database command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">The parent entity type.</param>
        /// <param name="parentId">The parent ID.</param>
        protected override void FillIdsQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // If the type is LaborCostCalculation, fill the Labor Cost Calculation Id param
            if (parentType == typeof(LaborCostCalculation))
            {
                // No parameter is added for other parent types. This matches
                // SelectIdsStoredProcedureSQL, which is called without arguments.
                DACHelper.AddCommandParameter(dbCommand, "@LaborCostCalculationId", DbType.Guid, parentId);
            }
        }

        /// <summary>
        /// Fills the database input parameter collection of an insert database
        /// command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
           ref Database db, ref DbCommand dbCommand, LaborWorkType entity)
        {
            // add parameters to command
            DACHelper.AddCommandParameter(
               dbCommand, "@LaborWorkTypesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(
                dbCommand, "@WorkTypeName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(
                dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(
                dbCommand, "@LaborTypeId", DbType.Guid, entity.LaborTypeId);
            DACHelper.AddCommandParameter(
                dbCommand, "@WorkTypeId", DbType.Guid, entity.WorkTypeId);
            // QuantityToApply and ItemOrder are sent as Byte, so their values are limited to the
            // range 0 to 255.
            DACHelper.AddCommandParameter(
                dbCommand, "@QuantityToApply", DbType.Byte, entity.QuantityToApply);
            DACHelper.AddCommandParameter(
                dbCommand, "@ItemOrder", DbType.Byte, entity.ItemOrder);
            DACHelper.AddCommandParameter(
                dbCommand, "@ReportingField", DbType.String, entity.ReportingField);
        }

        /// <summary>
        /// Fills the database input parameter collection of an update database
        /// command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
             ref Database db, ref DbCommand dbCommand, LaborWorkType entity)
        {
            // add parameters to command
            DACHelper.AddCommandParameter(
               dbCommand, "@LaborWorkTypesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(
                dbCommand, "@WorkTypeName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(
                dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(
                dbCommand, "@LaborTypeId", DbType.Guid, entity.LaborTypeId);
            DACHelper.AddCommandParameter(
                dbCommand, "@WorkTypeId", DbType.Guid, entity.WorkTypeId);
            DACHelper.AddCommandParameter(
                dbCommand, "@QuantityToApply", DbType.Byte, entity.QuantityToApply);
            // The timestamp is the record version read in CreateEntity. Sending it back lets the
            // update procedure detect concurrent edits.
            DACHelper.AddCommandParameter(
                dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(
                dbCommand, "@ItemOrder", DbType.Byte, entity.ItemOrder);
            DACHelper.AddCommandParameter(
                dbCommand, "@ReportingField", DbType.String, entity.ReportingField);
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The ID of the entity being deleted.</param>
        /// <param name="timeStamp">The time stamp of the entity being deleted.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborWorkTypesID", DbType.Guid, id);
            // The delete is rejected by the procedure when this timestamp no longer matches the
            // stored row version.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>
        /// Newly created <see cref="LaborWorkType"/> entity.
        /// </returns>
        protected override LaborWorkType CreateEntity(TypedDataReader dataReader)
        {
            // create the entity
            LaborWorkType laborWorkType = new LaborWorkType(
                dataReader.GetGuid(IdColumn),
                dataReader.GetString("WorkTypeName"),
                dataReader.GetString("Description"),
                dataReader.GetGuid("LaborTypeId"),
                dataReader.GetGuid("WorkTypeId"),
                dataReader.GetByte("QuantityToApply"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetByte("ItemOrder"),
                dataReader.GetString("ReportingField"));

            return laborWorkType;
        }
        #endregion
    }
}
