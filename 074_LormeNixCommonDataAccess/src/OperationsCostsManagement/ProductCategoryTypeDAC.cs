/*
 * Reads and writes ProductCategoryType rows, which belong to a facility, through ChildEntityDAC.
 * Select, insert and update use inline SQL, while delete and a bulk markup update use stored
 * procedures. Listing by parent filters on FacilitiesID, and a single row is fetched by its own
 * id. Insert and update both return the new RecordVersion through an OUTPUT clause, and update
 * also matches on the old RecordVersion, so a row changed since it was read is not overwritten.
 * CreateEntity rebuilds entities from the seven columns that both selects list.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Common.DataAccess.OperationsCostsManagement
{
    /// <summary>
    /// IChildrenOfMasterContainerDAC is met by GetSelectChildrenEntitiesSqlString at the end of the
    /// class.
    /// </summary>
    public sealed class ProductCategoryTypeDAC : ChildEntityDAC<ProductCategoryType>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string _getProductCategoryTypesStoredProc = "EXEC [LormeNix].[Get_ProductCategoryTypesByFacilityId] @p_FacilityId";
        private const string _updateAllProductCategoryTypesToPercentageMarkupStoredProc = "[LormeNix].[Update_ProductCategoryTypesToPercentageMarkup]";

        private const string _selectSql = @"
         SELECT
            [ProductCategoryTypesID],
            [ProductType],
	         [MarkupRateTypesID],
            [DiscountRateTypesID],
            [FacilitiesID],
            [MarkupCalculationMethod],
            [RecordVersion]
         FROM [BusinessMgmt].[ProductCategoryTypes]
         WHERE [ProductCategoryTypesID] = @p_ProductCategoryTypeID ";

        private const string _selectByParentSql = @"
         SELECT
            [ProductCategoryTypesID],
            [ProductType],
            [MarkupRateTypesID],
            [DiscountRateTypesID],
            [FacilitiesID],
            [MarkupCalculationMethod],
            [RecordVersion]
         FROM [BusinessMgmt].[ProductCategoryTypes]
         WHERE [FacilitiesID] = @p_FacilitiesID ";

        /// <summary>
        /// RecordVersion is left out of the column list, and OUTPUT INSERTED.RecordVersion returns
        /// the server-generated value as a one-row result rather than only a row count.
        /// </summary>
        private const string _insertSql = @"
         INSERT [BusinessMgmt].[ProductCategoryTypes]
         (
            [ProductCategoryTypesID],
            [ProductType],
            [MarkupRateTypesID],
            [DiscountRateTypesID],
            [FacilitiesID],
            [MarkupCalculationMethod]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ProductCategoryTypesID,
            @p_ProductType,
            @p_MarkupRateTypesID,
            @p_DiscountRateTypesID,
            @p_FacilitiesID,
            @p_MarkupCalculationMethod
         )";

        private const string _updateSql = @"
         UPDATE [BusinessMgmt].[ProductCategoryTypes]
         SET
            [ProductType] =  @p_ProductType,
            [MarkupRateTypesID] = @p_MarkupRateTypesID,
            [DiscountRateTypesID] = @p_DiscountRateTypesID,
            [FacilitiesID] = @p_FacilitiesID,
            [MarkupCalculationMethod] =  @p_MarkupCalculationMethod
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ProductCategoryTypesID] = @p_ProductCategoryTypesID
            AND [RecordVersion] = @p_RecordVersion";

        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_ProductCategoryTypes]";

        protected override string ChildEntityQueryStatement => _selectSql;
        protected override string DeleteStoredProcedureName => _deleteStoredProcedureSql;

        /// <summary>
        /// parentType is ignored, so every parent id is matched against FacilitiesID.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return _selectByParentSql;
        }

        protected override string GetUpdateStatement()
        {
            return _updateSql;
        }

        protected override string GetInsertStatement()
        {
            return _insertSql;
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // parentId is bound as the facility id whatever parentType is.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, parentId);
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ProductCategoryTypeID", DbType.Guid, id);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ProductCategoryType entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_ProductCategoryTypesID", DbType.Guid, entity.Id);
            // ProductType and MarkupCalculationMethod are enums sent with DbType.Byte, so their
            // numeric values need to fit in 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@p_ProductType", DbType.Byte, entity.ProductType);
            DACHelper.AddCommandParameter(dbCommand, "@p_MarkupRateTypesID", DbType.Guid, entity.MarkupRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@p_DiscountRateTypesID", DbType.Guid, entity.DiscountRateTypesId);
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@p_MarkupCalculationMethod", DbType.Byte, entity.MarkupCalculationMethod);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ProductCategoryType entity)
        {
            // Reuses the insert parameters, passing BaseEntity and the entity's own FacilitiesId
            // as parent arguments that FillInsertCommandParams never reads. It then appends the
            // version the row had when loaded, for the WHERE check in _updateSql.
            this.FillInsertCommandParams(ref db, ref dbCommand, entity, typeof(Infrastructure.Entity.BaseEntity), entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@p_RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These names have no p_ prefix because they must match the delete procedure's own
            // parameters, not the inline SQL.
            DACHelper.AddCommandParameter(dbCommand, "@ProductCategoryTypesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        protected override ProductCategoryType CreateEntity(TypedDataReader dataReader)
        {
            Guid productCategoryTypesId = dataReader.GetGuid("ProductCategoryTypesID");
            CostProductCategoryEnum productType = dataReader.GetEnum<CostProductCategoryEnum>("ProductType");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");

            // The markup and discount rate type ids are read as nullable Guids and may be null,
            // while FacilitiesID is read as a required Guid.
            return new ProductCategoryType(productCategoryTypesId, productType, dataReader.GetNullableGuid("MarkupRateTypesID"), dataReader.GetNullableGuid("DiscountRateTypesID"), dataReader.GetGuid("FacilitiesID"),
                dataReader.GetEnum<MarkupCalculationMethod>("MarkupCalculationMethod"), recordVersion);
        }

        /// <summary>
        /// Runs a parameterless procedure and discards its scalar result, so the caller learns
        /// nothing about how many rows changed; which rows change is decided entirely by the
        /// procedure. Failures go to ExceptionHelper and are rethrown.
        /// </summary>
        internal void UpdateAllProductCategoryTypesToPercentageMarkup()
        {
            try
            {
                Database db = this.CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(db, _updateAllProductCategoryTypesToPercentageMarkupStoredProc))
                { 
                    base.ExecuteScalar(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// masterContainerType is ignored, so the same EXEC string is returned for every container
        /// type.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return _getProductCategoryTypesStoredProc;
        }
    }
}
