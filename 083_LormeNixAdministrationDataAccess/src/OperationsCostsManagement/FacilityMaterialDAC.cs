/*
 * Maps rows of [BusinessMgmt].[FacilityMaterials] to FacilityMaterial objects and back. It does
 * this through ChildEntityDAC overrides that supply the select, insert, update and delete commands
 * and their parameters. Reads join [MaterialMgmt].[Materials] so that CreateEntity can build a
 * MaterialKey from the material's integer id, GUID and category. Writes send only the material
 * GUID taken from that key. The row version read into the entity is sent back on update. A delete
 * takes it from its caller.
 */
using System;
using System.Data;
using System.Data.Common;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary>
    /// Class to talk to the [BusinessMgmt].[FacilityMaterials] table.
    /// </summary>
    public sealed class FacilityMaterialDAC : ChildEntityDAC<FacilityMaterial>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Sql constants

        #region Sql constants - new types

        private const string GetFacilityMaterialsStoredProc = @"EXEC [LormeNix].[Get_FacilityMaterialsByFacilityId] @p_FacilityId";

        #endregion

        /// <summary>
        /// The INNER JOIN drops any FacilityMaterials row whose Materials_ID has no match in
        /// [MaterialMgmt].[Materials]. Such rows never reach CreateEntity.
        /// </summary>
        private const string SelectByParentSql = @"
                            SELECT 
                                  [FacilityMaterialsID],
                                  M.[Materials_ID],
                                  M.[MaterialsID],
                                  M.[MaterialCategoriesId],
                                  [MarkupRateTypesID],
                                  [DiscountRateTypesID],
                                  [FacilitiesID],
                                  [RecordVersion]
                            FROM 
                                  [BusinessMgmt].[FacilityMaterials] FM
                            INNER JOIN 
                                  [MaterialMgmt].[Materials] M ON M.[Materials_ID] = FM.[Materials_ID]
                            WHERE 
                                  [FacilitiesID] = @FacilitiesID";

        /// <summary>
        /// Has the same columns and join as SelectByParentSql, so CreateEntity reads rows from
        /// both. If the material row is missing, the join returns no row at all for the id.
        /// </summary>
        private const string SelectSql = @"
                            SELECT 
                                  [FacilityMaterialsID],
                                  M.[Materials_ID],
                                  M.[MaterialsID],
                                  M.[MaterialCategoriesId],
                                  [MarkupRateTypesID],
                                  [DiscountRateTypesID],
                                  [FacilitiesID],
                                  [RecordVersion]
                            FROM 
                                  [BusinessMgmt].[FacilityMaterials] FM
                            INNER JOIN 
                                  [MaterialMgmt].[Materials] M ON M.[Materials_ID] = FM.[Materials_ID]
                            WHERE 
                                  [FacilityMaterialsID] = @FacilityMaterialsID";

        private const string InsertStoredProcedureSql = @"EXEC [LormeNix].[Insert_FacilityMaterials] 
                  @FacilityMaterialsID, @MaterialsID, @MarkupRateTypesID, @DiscountRateTypesID, @FacilitiesID";

        private const string UpdateStoredProcedureSql = @"EXEC [LormeNix].[Update_FacilityMaterials]
                  @FacilityMaterialsID, @MaterialsID, @MarkupRateTypesID, @DiscountRateTypesID, @FacilitiesID, @PrimaryKeyTimeStamp";

        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_FacilityMaterials]";
        #endregion Sql constants

        protected override string ChildEntityQueryStatement
        {
            get
            {
                return SelectSql;
            }
        }

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// parentType is ignored. The only parent filter here is the facility id bound by
        /// FillQueryCommandParams.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectByParentSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertStoredProcedureSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedureSql;
        }

        protected override FacilityMaterial CreateEntity(TypedDataReader dataReader)
        {
            // The three MaterialKey parts come from the joined Materials row: the integer
            // Materials_ID, the MaterialsID GUID and the category GUID. Markup and discount rate
            // types become null when their columns are NULL.
            return new FacilityMaterial(
                        id: dataReader.GetGuid("FacilityMaterialsID"),
                        materialKey: MaterialKey.Create(
                            dataReader.GetInt32("Materials_ID"),
                            dataReader.GetGuid("MaterialsID"),
                            dataReader.GetGuid("MaterialCategoriesId")),
                        markupRateTypesId: dataReader.GetNullableGuid("MarkupRateTypesID"),
                        discountRateTypesId: dataReader.GetNullableGuid("DiscountRateTypesID"),
                        facilitiesId: dataReader.GetGuid("FacilitiesID"),
                        timeStamp: dataReader.GetTimeStamp("RecordVersion")
                        );
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialsID", DbType.Guid, id);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, parentId);
        }

        /// <summary>
        /// parentType and parentId are not used; the facility comes from entity.FacilitiesId. Of
        /// the MaterialKey, only EntityID is sent.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMaterial entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@MaterialsID", DbType.Guid, entity.MaterialKey.EntityID);
            DACHelper.AddCommandParameter(dbCommand, "@MarkupRateTypesID", DbType.Guid, entity.MarkupRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@DiscountRateTypesID", DbType.Guid, entity.DiscountRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilitiesId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMaterial entity)
        {
            // Reuses the insert parameters, then appends the row version the update statement
            // expects last. The typeof(Facility) and FacilitiesId arguments are ignored by the
            // callee.
            FillInsertCommandParams(ref db, ref dbCommand, entity, typeof(Facility), entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // The caller supplies both the key GUID and the row version it last read.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Give a SQL statement that can be used to select all children entities
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // masterContainerType is ignored, so every container type gets the same facility-keyed
            // procedure call.
            return GetFacilityMaterialsStoredProc;
        }
}
}
