using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Provides the data access for the DeliveryCostToArea entity class
    /// </summary>
    public sealed class DeliveryCostToAreaDAC : ChildEntitySPDAC<DeliveryCostToArea>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region SQL statements and stored procedures

        private const string GetDeliveryCostToAreaStoredProc = "EXEC [LormeNix].[Get_AreaDeliveryCostsByFacilityId] @p_FacilityId";

        /// <summary>
        /// A bare procedure name, unlike the EXEC text above, so it is used with the parameter
        /// names added in FillQueryCommandParams.
        /// </summary>
        private const string SelectDeliveryCostToAreasByFacilityIdSql = "[LormeNix].[Get_AreaDeliveryCostsByFacilityId]";

        private const string InsertDeliveryCostToAreasSql = "[LormeNix].[Insert_AreaDeliveryCosts]";

        private const string UpdateDeliveryCostToAreasSql = "[LormeNix].[Update_AreaDeliveryCosts]";

        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_AreaDeliveryCosts]";

        #endregion

        #region method overrides

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// Gets insert statement.
        /// </summary>
        /// <returns>Insert statement.</returns>
        protected override string GetInsertStatement()
        {
            return InsertDeliveryCostToAreasSql;
        }

        /// <summary>
        /// Gets update statement.
        /// </summary>
        /// <returns>Update statement.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateDeliveryCostToAreasSql;
        }

        /// <summary>
        /// Gets query statement for getting collection of entities.
        /// </summary>
        /// <param name="parentType">Parent type.</param>
        /// <returns>Query statement for getting collection of entities.</returns>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The parent type is ignored; costs are always read by facility.
            return SelectDeliveryCostToAreasByFacilityIdSql;
        }

        /// <summary>
        /// Fills query command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="parentType">Parent type.</param>
        /// <param name="parentId">Parent Id.</param>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // The parent id is always treated as the facility id.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills insert command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="entity">Instance of entity which is to be provide input parameter values.</param>
        /// <param name="parentType">Parent Type</param>
        /// <param name="parentId">Parent Id</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, DeliveryCostToArea entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@AreaDeliveryCostsId", DbType.Guid, entity.Id);
            // The facility comes from the parent id, not from the entity.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasId", DbType.Guid, entity.SalesDeliveryAreaId);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostToArea", DbType.Decimal, entity.CostToArea);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
        }

        /// <summary>
        /// Fills update command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="entity">Instance of entity which is to be provide input parameter values.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, DeliveryCostToArea entity)
        {
            // Only cost and default flag are sent, so an update never changes the facility or the
            // sales area of a row; RecordVersion lets the procedure detect a row changed since it
            // was read.
            DACHelper.AddCommandParameter(dbCommand, "@AreaDeliveryCostsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostToArea", DbType.Decimal, entity.CostToArea);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Fills parameters for stored procedure.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects</param>
        /// <param name="dbCommand">Database manipulation command</param>
        /// <param name="id">Instance of master container which id is to be provide input parameter value</param>
        /// <param name="timeStamp">Instance of master container timestamp which is to be provide input parameter value</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // Both the id and the timestamp read with the entity are passed, so the procedure can
            // refuse a row whose version has changed.
            DACHelper.AddCommandParameter(dbCommand, "@AreaDeliveryCostsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates an instance of entity using data from data reader.
        /// </summary>
        /// <param name="dataReader">Type safe data reader</param>
        /// <returns>An instance of entity</returns>
        protected override DeliveryCostToArea CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid("AreaDeliveryCostsId");
            Guid salesAreaId = dataReader.GetGuid("SalesDeliveryAreasId");
            Guid facilityId = dataReader.GetGuid("FacilitiesId");
            decimal deliveryCost = dataReader.GetDecimal("DeliveryCostToArea");
            bool isDefault = dataReader.GetBoolean("IsDefault");
            SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
            // The constructor takes the sales area before the facility, the reverse of the insert
            // parameter order.
            return new DeliveryCostToArea(id, salesAreaId, facilityId, deliveryCost, isDefault, timeStamp);
        }

        #endregion

        #region IChildrenOfMasterContainerDAC Members
        /// <summary>
        /// The master container type is ignored; the children are always selected by facility.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return GetDeliveryCostToAreaStoredProc;
        }

        #endregion
    }
}
