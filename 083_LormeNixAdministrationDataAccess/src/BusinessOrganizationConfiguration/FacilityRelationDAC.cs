/*
 * Maps facility reference rows to FacilityRelation child entities owned either by an order
 * transaction or by a product structure, and supplies the ChildEntitySPDAC base with procedure
 * names and parameter sets. Reads filter by the owner's Int64 database key plus an owner-type byte
 * derived from the parent type. Inserts and updates share one helper that writes the facility,
 * owner and type columns. An insert takes the owner key from the parent at save time, while an
 * update reuses the owner key already on the entity and finds the row by its own Int64 key. A
 * fixed EXEC batch is also given out for loading these children together with an order
 * transaction.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    public sealed class FacilityRelationDAC : ChildEntitySPDAC<FacilityRelation>, IChildrenOfMasterContainerDAC
    {
        #region Constants
        private const string SelectByEntityStoredProcedureSql = "[LormeNix].[Get_FacilityReferences]";

        private const string SelectByOrderTransactionStoredProcedureSql = "EXEC [LormeNix].[Get_FacilityReferences] @Transactions_Id, @OwnerType = 1";

        private const string InsertStoredProcedureSql = "[LormeNix].[Insert_FacilityReferences]";
        private const string UpdateStoredProcedureSql = "[LormeNix].[Update_FacilityReferences]";

        #endregion

        #region Base Class Implementations

        protected override FacilityRelation CreateEntity(TypedDataReader dataReader)
        {
            // Each entity carries both Guid identities and Int64 database keys. OwnerType and
            // ReferenceType are read as enums, and RecordVersion becomes the entity's timestamp.
            return new FacilityRelation(dataReader.GetGuid("FacilityReferencesId"),
                                        dataReader.GetGuid("FacilitiesID"),
                                        dataReader.GetGuid("OwnerId"),
                                        dataReader.GetEnum<FacilityRelationEntityType>("OwnerType"),
                                        dataReader.GetEnum<FacilityTypes>("ReferenceType"),
                                        dataReader.GetTimeStamp("RecordVersion"),
                                        dataReader.GetInt64("Owner_Id"),
                                        dataReader.GetInt64("FacilityReferences_Id"));
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // One procedure serves every parent type, and the @OwnerType parameter added in
            // FillQueryCommandParams tells the owners apart.
            return SelectByEntityStoredProcedureSql;
        }

        /// <summary>
        /// Returns the insert command string.
        /// </summary>
        protected override string GetInsertStatement()
        {
            return InsertStoredProcedureSql;
        }

        /// <summary>
        /// Returns the update command string.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedureSql;
        }
        #endregion

        #region IMasterContainerChildrenDAC Members

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, parentDbId);
            byte ownerType;
            // IsAssignableFrom also matches subclasses, so a type derived from OrderTransaction
            // yields 1 and one derived from Structure yields 2; any other parent type throws
            // before @OwnerType is added.
            if (typeof(OrderTransaction).IsAssignableFrom(parentType))
            {
                ownerType = 1;
            }
            else if (typeof(Structure).IsAssignableFrom(parentType))
            {
                ownerType = 2;
            }
            else
            {
                throw new NotImplementedException();
            }
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ISimpleDAC<FacilityRelation> Members

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityRelation entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the insert command parameters for updating a fully-populated <see cref="FacilityRelation"/> entity.
        /// </summary>
        /// <param name="db">An instance of the <see cref="Database"/> class.</param>
        /// <param name="dbCommand">An instance of the <see cref="DbCommand"/> class.</param>
        /// <param name="entity">An entity of the type <see cref="FacilityRelation"/>.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityRelation entity, Type parentType, Int64 parentDatabaseId)
        {
            // Must run before AddFacilityOwnerParams, which reads OwnerDbId for @Owner_Id; it also
            // leaves the parent key on the entity, where a later update reads it.
            entity.OwnerDbId = parentDatabaseId;

            AddFacilityOwnerParams(dbCommand, entity);

            // An insert names the new row by its Guid, whereas an update finds it by the Int64
            // key.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityReferencesId", DbType.Guid, entity.Id);
        }

        /// <summary>
        /// Fills the update command parameters for updating a fully-populated <see cref="FacilityRelation"/> entity.
        /// </summary>
        /// <param name="db">An instance of the <see cref="Database"/> class.</param>
        /// <param name="dbCommand">An instance of the <see cref="DbCommand"/> class.</param>
        /// <param name="entity">An entity of the type <see cref="FacilityRelation"/>.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityRelation entity)
        {
            AddFacilityOwnerParams(dbCommand, entity);

            // Reads DatabaseId.Value, so the entity must already carry its Int64 row key, as one
            // built by CreateEntity does. The owner key sent is whatever OwnerDbId holds at this
            // point.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityReferences_Id", DbType.Int64, entity.DatabaseId.Value);
        }

        private void AddFacilityOwnerParams(DbCommand dbCommand, FacilityRelation entity)
        {
            // Shared by insert and update, so both send the same four columns. Both enum values go
            // out as DbType.Byte, the same byte form used for the owner type in queries.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, entity.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.EntityType);
            DACHelper.AddCommandParameter(dbCommand, "@ReferenceType", DbType.Byte, entity.RelationType);
        }
        #endregion

        #region IChildrenOfMasterContainerDAC Members

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Only null is rejected; any non-null container type gets the order-transaction batch.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }
            return SelectByOrderTransactionStoredProcedureSql;
        }

        #endregion
    }
}
