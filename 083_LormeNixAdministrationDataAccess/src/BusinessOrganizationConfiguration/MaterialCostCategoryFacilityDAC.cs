/*
 * Supplies stored procedure names, parameters and row mapping so the RootEntitySPDAC base can
 * read, list, insert, update and delete MaterialCostCategoryFacility records. Each record links a
 * material cost category to a facility, with a default flag and an optional effective date.
 * Single-record lookups key on the record's Guid, while the id query and the list query filter by
 * the facility Guid under different parameter names. Insert and update send an identical parameter
 * set, and delete sends only the record Guid. An EXEC batch for the same list procedure is also
 * exposed for loading these records as children of a master container.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlTypes;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    public sealed class MaterialCostCategoryFacilityDAC : RootEntitySPDAC<MaterialCostCategoryFacility>, IChildrenOfMasterContainerDAC
    {
        #region Constants

        private const string IdColumnName = "MaterialCostCategoryFacilitiesID";
        private const string GetMaterialCostCategoryFacilitiesStoredProc = @"EXEC [LormeNix].[Get_MaterialCostCategoryFacilities] @p_FacilityId";
        private const string GetMaterialCostCategoryFacilitiesByFacilityId = "[LormeNix].[Get_MaterialCostCategoryFacilities]";
        private const string GetSql = @"[LormeNix].[Get_MaterialCostCategoryFacilityById]";
        private const string GetIdsByFacilitySql = @"[LormeNix].[Get_MaterialCostCategoryFacilityIdsByFacilitiesId]";
        private const string InsertSql = @"[LormeNix].[Insert_MaterialCostCategoryFacilities]";
        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_MaterialCostCategoryFacilities]";
        private const string UpdateSql = @"[LormeNix].[Update_MaterialCostCategoryFacilities]";

        #endregion

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override string GetEntityQueryStatement()
        {
            return GetSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetIdsByFacilitySql;
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return GetMaterialCostCategoryFacilitiesByFacilityId;
        }

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            DACHelper.AddCommandParameter(command, "@FacilityId", DbType.Guid, guid);
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoryFacilitiesId", DbType.Guid, id);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Insert and update bind the same five parameters, so the update procedure gets the record
        /// Guid as its key alongside the new values.
        /// </summary>
        protected override void  FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, MaterialCostCategoryFacility entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoryFacilitiesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoriesId", DbType.Guid, entity.MaterialCostCategoriesId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@EffectiveDate", DbType.DateTime, entity.MaterialCostEffectiveDate);
        }

        protected override void  FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, MaterialCostCategoryFacility entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoryFacilitiesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoriesId", DbType.Guid, entity.MaterialCostCategoriesId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@EffectiveDate", DbType.DateTime, entity.MaterialCostEffectiveDate);
        }

        /// <summary>
        /// Only the Guid is sent; the timestamp argument is not passed to the procedure.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoryFacilitiesId", DbType.Guid, id);
        }

        protected override MaterialCostCategoryFacility CreateEntity(TypedDataReader dataReader)
        {
            var id = dataReader.GetGuid("MaterialCostCategoryFacilitiesId");
            var materialCostCategoriesId = dataReader.GetGuid("MaterialCostCategoriesId");
            var facilitiesId = dataReader.GetGuid("FacilitiesId");
            var isDefault = dataReader.GetBoolean("IsDefault");
            var timestamp = dataReader.GetTimeStamp("RecordVersion");
            // EffectiveDate may be null, and non-null values come back with
            // DateTimeKind.Unspecified.
            var effectiveDate = dataReader.GetNullableDateTime("EffectiveDate", DateTimeKind.Unspecified);

            // The constructor takes the facility id before the category id, the reverse of the
            // read order above.
            return new MaterialCostCategoryFacility(id, facilitiesId, materialCostCategoriesId, isDefault, timestamp, effectiveDate);
        }

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Returns the same batch for any container type, null included.
            return GetMaterialCostCategoryFacilitiesStoredProc;
        }
    }
}
