/*
 * Maps rows of the [BusinessMgmt].[FacilityMaterialCategories] table to FacilityMaterialCategory
 * objects and back. It does this by overriding ChildEntityDAC hooks: the SQL for reading one row
 * or all rows of a facility, the insert, update and delete commands, and the parameters each of
 * them needs. Every read goes through CreateEntity, so every select here must return the six
 * columns it reads. An update sends the row version read by CreateEntity back to the database. A
 * delete takes that row version from its caller.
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
    /// Class to talk to the [BusinessMgmt].[FacilityMaterialCategories] table.
    /// </summary>
    public sealed class FacilityMaterialCategoryDAC : ChildEntityDAC<FacilityMaterialCategory>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Sql constants

        #region Sql constants - new types

        private const string GetFacilityMaterialCategoriesStoredProc = @"EXEC [LormeNix].[Get_FacilityMaterialCategoriesByFacilitiesId] @p_FacilityId";

        #endregion

        /// <summary>
        /// Has the same column list as SelectSql, so CreateEntity can read rows from either query.
        /// </summary>
        private const string SelectByParentSql = @"
                            SELECT 
                                 [FacilityMaterialCategoriesID]
                                 ,[MaterialCategoriesID]
                                 ,[MarkupRateTypesID]
                                 ,[DiscountRateTypesID]
                                 ,[FacilitiesID]
                                 ,[RecordVersion]
                            FROM 
                                  [BusinessMgmt].[FacilityMaterialCategories]
                            WHERE 
                                  [FacilitiesID] = @FacilitiesID
";

        private const string SelectSql = @"
                            SELECT 
                                 [FacilityMaterialCategoriesID]
                                 ,[MaterialCategoriesID]
                                 ,[MarkupRateTypesID]
                                 ,[DiscountRateTypesID]
                                 ,[FacilitiesID]
                                 ,[RecordVersion]
                            FROM 
                                  [BusinessMgmt].[FacilityMaterialCategories]
                            WHERE 
                                  [FacilityMaterialCategoriesId] = @FacilityMaterialCategoriesID";

        /// <summary>
        /// The procedure's arguments are passed by position, so this order must match the
        /// procedure's signature. FillInsertCommandParams adds parameters with exactly these names.
        /// </summary>
        private const string InsertStoredPrecedureSql = @"EXEC [LormeNix].[Insert_FacilityMaterialCategories] 
            @FacilityMaterialCategoriesID, @MaterialCategoriesID, @MarkupRateTypesID, @DiscountRateTypesID, @FacilitiesID";

        private const string UpdateStoredProcedureSql = @"EXEC [LormeNix].[Update_FacilityMaterialCategories]
            @FacilityMaterialCategoriesID, @MaterialCategoriesID, @MarkupRateTypesID, @DiscountRateTypesID, @FacilitiesID, @TimeStamp";

        /// <summary>
        /// Unlike the insert and update strings, this is a bare procedure name rather than an EXEC
        /// statement.
        /// </summary>
        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_FacilityMaterialCategories]";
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

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectByParentSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertStoredPrecedureSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedureSql;
        }

        /// <summary>
        /// The markup and discount rate types are read as nullable and become null when the column
        /// is NULL. RecordVersion becomes the entity's timestamp, which update and delete later
        /// send back.
        /// </summary>
        protected override FacilityMaterialCategory CreateEntity(TypedDataReader dataReader)
        {
            return new FacilityMaterialCategory(
                                        id: dataReader.GetGuid("FacilityMaterialCategoriesID"),
                                        materialCategoriesId: dataReader.GetGuid("MaterialCategoriesID"),
                                        markupRateTypesId: dataReader.GetNullableGuid("MarkupRateTypesID"),
                                        discountRateTypesId: dataReader.GetNullableGuid("DiscountRateTypesID"),
                                        facilitiesId: dataReader.GetGuid("FacilitiesID"),
                                        timeStamp: dataReader.GetTimeStamp("RecordVersion")
                                        );
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialCategoriesID", DbType.Guid, id);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, parentId);
        }

        /// <summary>
        /// parentType and parentId are not used. The facility comes from entity.FacilitiesId, which
        /// is why FillUpdateCommandParams can pass any values for them.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMaterialCategory entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialCategoriesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCategoriesID", DbType.Guid, entity.MaterialCategoriesId);
            DACHelper.AddCommandParameter(dbCommand, "@MarkupRateTypesID", DbType.Guid, entity.MarkupRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@DiscountRateTypesID", DbType.Guid, entity.DiscountRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilitiesId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMaterialCategory entity)
        {
            // Reuses the five insert parameters, then adds @TimeStamp, the extra argument of
            // UpdateStoredProcedureSql.
            FillInsertCommandParams(ref db, ref dbCommand, entity, typeof(Facility), entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMaterialCategoriesId", DbType.Guid, id);
            // The row version supplied by the caller is passed along with the key, as
            // @PrimaryKeyTimeStamp.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Give a SQL statement that can be used to select all children entities
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // masterContainerType is ignored, so every container type gets the same facility-keyed
            // procedure call.
            return GetFacilityMaterialCategoriesStoredProc;
        }
    }
}
