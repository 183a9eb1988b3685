/*
 * Maps item rows to and from the database for the generic stored-procedure base class, which calls
 * these overrides for procedure names, the id column, parameters and entity construction.
 * CreateEntity reads one row into an IndividualItem. It is also exposed through
 * ICreateBatchLoadEntityDAC, so batch loading can build items from a reader it already holds.
 * Inserts and updates send all items in a single @tvpItems table built by ItemDataTableFactory,
 * and deletes send a distinct list of database ids. Insert, Update and Delete forward to the
 * inherited bulk helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Data.SqlClient;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    #region IndividualItemDAC

    public sealed class IndividualItemDAC : RootEntitySPDAC<IndividualItem>, ICreateBatchLoadEntityDAC, ISaveBulkChangesDAC<IndividualItem>
    {
        private const string IdColumnName = "ItemsID";

        private const string InsertItemStoredProc = "[LormeNix].[Insert_Items]";
        private const string UpdateStoredProc = "[LormeNix].[Update_Items]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Items]";
        protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

        /// <summary>
        /// Column names must match the row shape that the item queries return. Quantities stored as
        /// decimal are narrowed to float, so very precise decimals lose digits. DesignStatus is
        /// stored as an Int16 and converted to its enum by ItemDataTableFactory, while
        /// IsManualChange, MarkupCalculationMethod and BeamLocation are read directly as enums.
        /// </summary>
        protected override IndividualItem CreateEntity(TypedDataReader dataReader)
        {
            var id = dataReader.GetGuid(IdColumnName);
            var databaseId = dataReader.GetInt64("Items_ID");
            Guid? applicationCategoriesId = dataReader.GetNullableGuid("ApplicationCategoriesID");
            Guid? setsId = dataReader.GetNullableGuid("SetsID");
            Guid structuresId = dataReader.GetGuid("StructuresID");
            Guid transactionsId = dataReader.GetGuid("TransactionsID");
            string itemName = dataReader.GetString("ItemName");
            string description = dataReader.GetString("Description");
            string note = dataReader.GetString("Note");
            var userQuantity = (float)dataReader.GetDecimal("UserQuantity");
            var calculatedQuantity = (float)dataReader.GetDecimal("CalculatedQuantity");
            var wasteQuantity = (float)dataReader.GetDecimal("WasteQuantity");
            byte itemType = dataReader.GetByte("ItemType");
            ManualCostChangeStatus isManualChange = dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange");
            var timeStamp = dataReader.GetTimeStamp("RecordVersion");
            string manualCategory = dataReader.GetString("ManualCategory");
            Guid? formulaId = dataReader.GetNullableGuid("FormulasId");
            Guid? itemSettingsId = dataReader.GetNullableGuid("ItemSettingsID");
            Guid? itemGroupsId = dataReader.GetNullableGuid("ItemGroupsID");
            Guid? materialCostCategoryId = dataReader.GetNullableGuid("MaterialCostCategoriesId");
            long? aggregateSetsDbId = dataReader.GetNullableInt64("AggregateSets_ID");
            var actualVolume = dataReader.GetFloat("ActualVolume");
            var nominalVolume = dataReader.GetFloat("NominalVolume");
            Guid? aggregateSetsId = dataReader.GetNullableGuid("AggregateSetsId");
            long createdTime = dataReader.GetInt64("CreatedTime");

            long? setsDbId = dataReader.GetNullableInt64("Sets_ID");
            long structuresDbId = dataReader.GetInt64("Structures_ID");
            long transactionsDbId = dataReader.GetInt64("Transactions_ID");
            var designStatus = ItemDataTableFactory.ConvertDesignStatusDatabaseIntToEnum(dataReader.GetInt16("DesignStatus"));
            var markupCalculationMethod = dataReader.GetEnum<MarkupCalculationMethod>("MarkupCalculationMethod");
            var nameSuffix = dataReader.GetString("NameSuffix");

            bool isSpecialOrder = dataReader.GetBoolean("IsSpecialOrder");
            bool isPackageItem = dataReader.GetBoolean("IsPackageItem");
            var weight = dataReader.GetFloat("Weight");
            var shippingVolume = dataReader.GetFloat("ShippingVolume");
            var changeoverValueId = dataReader.GetGuid("ChangeoverValueId");
            var isBomItem = dataReader.GetBoolean("IsBOMItem");
            var laborCostSchemeId = dataReader.GetNullableGuid("LaborCostSchemesID");
            var beamLocation = dataReader.GetNullableEnum<FrameLocation>("BeamLocation");

            // FormulaId and BeamLocation are not constructor arguments, so they are set through
            // the object initializer after construction.
            var individualItem = new IndividualItem(id, databaseId, itemName, itemType, description, note, manualCategory,
                    userQuantity, calculatedQuantity, wasteQuantity, isManualChange, applicationCategoriesId, setsId, structuresId, transactionsId,
                    setsDbId, structuresDbId, transactionsDbId, itemSettingsId, itemGroupsId, materialCostCategoryId, actualVolume, nominalVolume, aggregateSetsId,
                    createdTime, timeStamp, aggregateSetsDbId, designStatus, markupCalculationMethod, nameSuffix, isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, laborCostSchemeId, isBomItem)
            {
                FormulaId = formulaId,
                BeamLocation = beamLocation
            };

            return individualItem;
        }

        /// <summary>
        /// Unlike the other statement getters here, this returns no single-item query statement.
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            return null;
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProc;
        }
        protected override string GetInsertStatement()
        {
            return InsertItemStoredProc;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, IndividualItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var tvp = ItemDataTableFactory.CreateIndividualItemDataTable(entities, entityParentInfoCollection);

            var sqlParameter = new SqlParameter("@tvpItems", tvp) { SqlDbType = SqlDbType.Structured };
            dbCommand.Parameters.Add(sqlParameter);
        }

        /// <summary>
        /// Updates send the same table shape as inserts, built with null parent info.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, IndividualItem[] entities)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, IndividualItem[] entities)
        {
            // Duplicate items collapse to one row per database id, so items with database ids 5, 5
            // and 7 produce rows 5 and 7 in the single ID column. Every item must already have a
            // DatabaseId, since .Value is read unconditionally.
            var tvp = DACHelper.CreateDataTableForIdList(entities.Select(e => e.DatabaseId.Value).Distinct(), "ID");
            var sqlParameter = new SqlParameter("@ItemIdList", tvp) { SqlDbType = SqlDbType.Structured };
            dbCommand.Parameters.Add(sqlParameter);
        }

        #region ICreateBatchLoadEntityDAC implementation
        /// <summary>
        /// Lets batch loaders build an item through the interface; the item is returned typed as
        /// BaseEntity.
        /// </summary>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return CreateEntity(dataReader);
        }
        #endregion
        public void Insert(IndividualItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Returns the inherited helper's result and passes its conflicting-entities list back
        /// unchanged.
        /// </summary>
        public bool Update(IndividualItem[] entities, out IList<IndividualItem> conflictingEntities)
        {
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        public bool Delete(IndividualItem[] entities)
        {
            return DeleteBulkChanges(entities);
        }
    }

    #endregion IndividualItemDAC
}
