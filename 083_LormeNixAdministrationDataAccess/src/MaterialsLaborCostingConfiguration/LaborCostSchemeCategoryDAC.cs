/*
 * Persists the link rows that place a labor cost category in a labor cost scheme, each holding the
 * category id and a list order, through the stored procedures named below. A scheme's links are
 * listed by passing the scheme id as the parent, and a single link is fetched by its own id.
 * Insert takes the scheme id from the parent id argument rather than from the entity. Update sends
 * only the link id, category, order and RecordVersion, so a link's scheme is set at insert and
 * update does not change it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
    public sealed class LaborCostSchemeCategoryDAC : ChildEntitySPDAC<LaborCostSchemeCategory>
    {
        #region Private Member Variables

        /// <summary>
        /// Lists the links of one scheme; GetEntitiesQueryStatement returns it for any parent type,
        /// and FillQueryCommandParams binds its scheme id.
        /// </summary>
        private readonly string SelectLaborCostSchemeCategoriesBySchemesSql = "[LormeNix].[Get_LaborCostSchemeCategoriesBySchemesId]";
        /// <summary>
        /// Fetches one link by its own id, bound by FillChildEntityQueryCommandParams.
        /// </summary>
        private readonly string SelectLaborCostSchemeCategoriesByCostSchemeCategoriesIdSql = "[LormeNix].[Get_LaborCostSchemeCategoriesByCostSchemeCategoriesId]";
        private readonly string InsertLaborCostSchemeCategoriesSql = "[LormeNix].[Insert_LaborCostSchemeCategories]";
        private readonly string UpdateLaborCostSchemeCategoriesSql = "[LormeNix].[Update_LaborCostSchemeCategories]";
        private readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_LaborCostSchemeCategories]";

        #endregion

        #region Overrider

        protected override string ChildEntityQueryStatement => SelectLaborCostSchemeCategoriesByCostSchemeCategoriesIdSql;

        /// <summary>
        /// Reads the link id, category id, order and row version by column name.
        /// </summary>
        protected override LaborCostSchemeCategory CreateEntity(TypedDataReader dataReader)
        {
            return new LaborCostSchemeCategory(
            dataReader.GetGuid("LaborCostSchemeCategoriesID"),
            dataReader.GetGuid("LaborCostCategoriesID"),
            dataReader.GetInt32("ListOrder"),
            dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override string GetInsertStatement() => InsertLaborCostSchemeCategoriesSql;

        protected override string GetUpdateStatement() => UpdateLaborCostSchemeCategoriesSql;

        protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

        /// <summary>
        /// The parent type is ignored, so every parent is treated as a scheme.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectLaborCostSchemeCategoriesBySchemesSql;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostSchemeCategory entity,
           Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemeCategoriesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostCategoriesID", DbType.Guid, entity.LaborCostCategoriesId);
            // parentId is the owning scheme's id; the entity itself carries no scheme id.
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesID", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Int32, entity.ItemOrder);
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemeCategoriesID", DbType.Guid, id);
        }
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostSchemeCategory entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemeCategoriesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostCategoriesID", DbType.Guid, entity.LaborCostCategoriesId);
            DACHelper.AddCommandParameter(dbCommand, "@ListOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemeCategoriesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesID", DbType.Guid, parentId);
        }
    }
}
