/*
 * Maps DeliveryCostCalculation entities to and from stored procedures in the LormeNix schema. The
 * Fill* overrides add parameters to insert, update, delete and query commands, and CreateEntity
 * turns a reader row into an entity. Only overloads keyed by long database ids are implemented.
 * Every Guid-keyed overload throws NotSupportedException, so both the entity and its parent are
 * addressed by numeric keys. Child rows of a master container are selected with an EXEC text bound
 * to @Transactions_Id, which is the same parameter name that FillQueryCommandParams adds.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Sealed data-access class whose reads and writes go through the stored procedures named
    /// below, together with the container interfaces it implements.
    /// </summary>
    public sealed class DeliveryCostCalculationDAC : ChildEntitySPDAC<DeliveryCostCalculation>, IChildrenOfMasterContainerDAC, IEntityCreator
    {

        #region SP Names
        private const string GetDeliveryCostCalculationStoredProc = "EXEC [LormeNix].[Get_DeliveryCostCalculation] @Transactions_Id";
        private const string InsertDeliveryCostCalculationSql = "[LormeNix].[Insert_DeliveryCostCalculation]";
        private const string UpdateDeliveryCostCalculationSql = "[LormeNix].[Update_DeliveryCostCalculation]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_DeliveryCostCalculation]";

        #endregion

        #region SPDAC implementation

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }


        /// <summary>
        /// Parents identified by Guid are not supported, so an insert needs the parent's long
        /// database id.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, DeliveryCostCalculation deliveryCostCalculation, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            DeliveryCostCalculation deliveryCostCalculation,
            Type parentType,
            long parentDatabaseId)
        {

            // The insert sends the entity's Guid but no numeric key for the row itself.
            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostCalculationID", DbType.Guid, deliveryCostCalculation.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_FixedCost", DbType.Decimal, deliveryCostCalculation.FixedCost);
            // DistanceToSite is a double, since CreateEntity casts it from decimal. It is turned
            // into decimal by formatting it as a string and parsing it back, and both steps use
            // the current culture.
            DACHelper.AddCommandParameter(dbCommand, "@p_DistanceToSite", DbType.Decimal, decimal.Parse(deliveryCostCalculation.DistanceToSite.ToString()));
            DACHelper.AddCommandParameter(dbCommand, "@p_IsTaxOnFreight", DbType.Boolean, deliveryCostCalculation.IsTaxOnDelivery);

            // DeliveryCostMethod travels as Int16 here and is read back through GetEnum, so the
            // enum's values must fit that column.
            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostMethod", DbType.Int16, deliveryCostCalculation.DeliveryCostMethod);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsCostManuallyChanged", DbType.Boolean, deliveryCostCalculation.IsManuallyChanged);

            // DropCharge goes through the same string round trip as DistanceToSite.
            DACHelper.AddCommandParameter(dbCommand, "@p_DropCharge", DbType.Decimal, decimal.Parse(deliveryCostCalculation.DropCharge.ToString()));
            // DistributionLevel is sent as a single byte.
            DACHelper.AddCommandParameter(dbCommand, "@p_DistributionLevel", DbType.Byte, deliveryCostCalculation.DistributionLevel);
            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostToArea", DbType.Decimal, deliveryCostCalculation.DeliveryCostToArea);
            DACHelper.AddCommandParameter(dbCommand, "@p_CostPerDistance", DbType.Decimal, deliveryCostCalculation.CostPerDistance);
            DACHelper.AddCommandParameter(dbCommand, "@p_HideDelivery", DbType.Boolean, deliveryCostCalculation.HideDelivery);
            // The parent type decides which foreign key gets parentDatabaseId. For example, an
            // OrderTransaction parent with id 42 gives @p_Transactions_Id = 42 and a null
            // @p_Structures_Id. Any other parent with id 7 gives @p_Structures_Id = 7, and
            // @p_Transactions_Id is then taken from the entity's OrderTransactionsDbId. Both
            // parameters are added on either path.
            if (parentType == typeof(OrderTransaction))
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_Transactions_Id", DbType.Int64, parentDatabaseId);
                DACHelper.AddCommandParameter(dbCommand, "@p_Structures_Id", DbType.Int64, null);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_Structures_Id", DbType.Int64, parentDatabaseId);
                DACHelper.AddCommandParameter(dbCommand, "@p_Transactions_Id", DbType.Int64, deliveryCostCalculation.OrderTransactionsDbId);
            }
        }

        /// <summary>
        /// The update addresses the row by its numeric key and resends every editable field along
        /// with the row version.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, DeliveryCostCalculation deliveryCostCalculation)
        {

            // DatabaseId is nullable, so .Value throws InvalidOperationException for an entity
            // that has no database id yet. The update therefore only works on entities that were
            // read or saved earlier.
            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostCalculation_ID", DbType.Int64, deliveryCostCalculation.DatabaseId.Value);
            // These two names lack the @p_ prefix used elsewhere, and they must match the update
            // procedure's parameter names exactly.
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, deliveryCostCalculation.OrderTransactionsDbId);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostCalculationID", DbType.Guid, deliveryCostCalculation.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_FixedCost", DbType.Decimal, deliveryCostCalculation.FixedCost);
            DACHelper.AddCommandParameter(dbCommand, "@p_DistanceToSite", DbType.Decimal, decimal.Parse(deliveryCostCalculation.DistanceToSite.ToString()));
            DACHelper.AddCommandParameter(dbCommand, "@p_IsTaxOnFreight", DbType.Boolean, deliveryCostCalculation.IsTaxOnDelivery);

            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostMethod", DbType.Int16, deliveryCostCalculation.DeliveryCostMethod);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsCostManuallyChanged", DbType.Boolean, deliveryCostCalculation.IsManuallyChanged);

            DACHelper.AddCommandParameter(dbCommand, "@p_DropCharge", DbType.Decimal, decimal.Parse(deliveryCostCalculation.DropCharge.ToString()));
            DACHelper.AddCommandParameter(dbCommand, "@p_DistributionLevel", DbType.Byte, deliveryCostCalculation.DistributionLevel);
            DACHelper.AddCommandParameter(dbCommand, "@p_DeliveryCostToArea", DbType.Decimal, deliveryCostCalculation.DeliveryCostToArea);
            DACHelper.AddCommandParameter(dbCommand, "@p_CostPerDistance", DbType.Decimal, deliveryCostCalculation.CostPerDistance);

            DACHelper.AddCommandParameter(dbCommand, "@p_HideDelivery", DbType.Boolean, deliveryCostCalculation.HideDelivery);

            // The entity's TimeStamp is sent as binary next to the key.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, deliveryCostCalculation.TimeStamp);
        }

        /// <summary>
        /// A delete needs only the numeric key and the row version.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(
            Database db,
            DbCommand dbCommand,
            long databaseId,
            SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostCalculation_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Deletion by Guid is not supported.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(
            Database db,
            DbCommand dbCommand,
            System.Guid id,
            SqlBinary timeStamp)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Queries by a Guid parent are not supported.
        /// </summary>
        protected override void FillQueryCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            Type parentType,
            Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillQueryCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            Type parentType,
            long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, parentDbId);
        }

        /// <summary>
        /// Loading a single child by its Guid is not supported.
        /// </summary>
        protected override void FillChildEntityQueryCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            System.Guid DeliveryCostCalculationID
            )
        {
            throw new NotSupportedException();
        }

        protected override string GetUpdateStatement()
        {
            return UpdateDeliveryCostCalculationSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertDeliveryCostCalculationSql;
        }

        /// <summary>
        /// No per-parent query text is provided here. The select text is available only through
        /// GetSelectChildrenEntitiesSqlString.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region DAC implementation
        /// <summary>
        /// Reads the row at the reader's current position without calling Read. StructuresId and
        /// Structures_Id use nullable getters, so a row without a structure parent is accepted,
        /// while every other column is read with a non-nullable getter.
        /// </summary>
        protected override DeliveryCostCalculation CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid("DeliveryCostCalculationID");
            // The parent keys are read in two forms, as Guids and as long database ids, and both
            // are passed to the constructor.
            Guid transactionsId = dataReader.GetGuid("TransactionsId");
            Guid? structuresId = dataReader.GetNullableGuid("StructuresId");
            decimal fixedCost = dataReader.GetDecimal("FixedCost");
            // The stored decimal is narrowed to double, so digits beyond double precision are lost
            // on read.
            double distanceToSite = (double)dataReader.GetDecimal("DistanceToSite");
            bool isTaxOnFreight = dataReader.GetBoolean("IsTaxOnFreight");
            bool isManuallyChanged = dataReader.GetBoolean("IsCostManuallyChanged");
            decimal dropCharge = dataReader.GetDecimal("DropCharge");
            DeliveryCostMethod deliveryCostMethod = dataReader.GetEnum<DeliveryCostMethod>("DeliveryCostMethod");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");
            decimal costPerDistance = dataReader.GetDecimal("CostPerDistance");
            decimal deliveryCostToArea = dataReader.GetDecimal("DeliveryCostToArea");
            long databaseId = dataReader.GetInt64("DeliveryCostCalculation_Id");
            long? structures_Id = dataReader.GetNullableInt64("Structures_Id");
            long transactions_id = dataReader.GetInt64("Transactions_Id");
            DistributionLevel distributionLevel = dataReader.GetEnum<DistributionLevel>("DistributionLevel");
            // The arguments are positional and must follow the constructor's parameter order.
            // HideDelivery is read inline at this point.
            return new DeliveryCostCalculation(id, transactionsId, structuresId, fixedCost, distanceToSite, isTaxOnFreight, isManuallyChanged, dropCharge, deliveryCostMethod, distributionLevel, costPerDistance, deliveryCostToArea, dataReader.GetBoolean("HideDelivery"), recordVersion, databaseId, transactions_id, structures_Id);
        }

        /// <summary>
        /// Unlike CreateEntity, this method advances the reader itself and consumes at most one
        /// row. It returns null when no row is available.
        /// </summary>
        internal DeliveryCostCalculation CreateEntityForInvoiceGroupContainer(TypedDataReader dataReader)
        {
            DeliveryCostCalculation deliveryCostCalculation = null;
            if (dataReader.Read())
            {
                // Only HideDelivery, DeliveryCostMethod and DistributionLevel are filled, so every
                // other field keeps the default from the parameterless constructor.
                deliveryCostCalculation = new DeliveryCostCalculation();
                deliveryCostCalculation.HideDelivery = dataReader.GetBoolean("HideDelivery");
                deliveryCostCalculation.DeliveryCostMethod = dataReader.GetEnum<DeliveryCostMethod>("DeliveryCostMethod");
                deliveryCostCalculation.DistributionLevel = dataReader.GetEnum<DistributionLevel>("DistributionLevel");
            }
            return deliveryCostCalculation;
        }
        #endregion

        #region IChildrenOfMasterContainerDAC Implementation
        /// <summary>
        /// A null container type is rejected, but any non-null type gets the same statement.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            // The returned text still needs @Transactions_Id bound before it can run.
            return GetDeliveryCostCalculationStoredProc;
        }
        #endregion
    }
}
