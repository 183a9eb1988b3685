/*
 * Stores and loads composite items on top of the root-entity stored-procedure base class. The
 * public Insert, Update and Delete only forward to the base class's bulk methods, while the
 * protected overrides supply the procedure names and fill the commands. Inserts and updates both
 * send the whole batch as one @tvpItems table built by ItemDataTableFactory. Deletes send a table
 * of distinct item database ids. CreateEntity turns one reader row into a CompositeItem and also
 * serves batch loading through CreateBatchLoadEntity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public sealed class CompositeItemDAC : RootEntitySPDAC<CompositeItem>, ISaveBulkChangesDAC<CompositeItem>, ICreateBatchLoadEntityDAC
    {
        /// <summary>
        /// Names the Guid identity column; the long database id is read separately from Items_ID.
        /// </summary>
        private const string IdColumnName = "ItemsID";
        private const string InsertItemStoredProc = "[LormeNix].[Insert_Items]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Items]";
        private const string UpdateStoredProc = "[LormeNix].[Update_Items]";

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        #region Public Methods
        /// <summary>
        /// Inserts one of more items into the underlying database
        /// </summary>
        /// <param name="entities">The items to insert</param>
        /// <param name="entityParentInfoCollection">current parent info for referencing correct parent id</param>
        public void Insert(CompositeItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The parent info array has the same shape that the batch FillInsertCommandParams
            // takes, where ItemDataTableFactory combines it with the entities to reference the
            // correct parent ids.
            InsertBulkChanges(entities, entityParentInfoCollection);            
        }

        public bool Delete(CompositeItem[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        public bool Update(CompositeItem[] entities, out IList<CompositeItem> conflictingEntities)
        {
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        #endregion

        #region IBulkLoader Members
        /// <summary>
        /// Returns the same item CreateEntity builds, typed as BaseEntity.
        /// </summary>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return this.CreateEntity(dataReader);
        }
        #endregion

        #region state engine methods

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid itemId)
        {
            throw new NotImplementedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItem[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var itemDataTable = ItemDataTableFactory.CreateCompositeItemDataTable(
                entities,
                entityParentInfoCollection);

            // Only SqlDbType.Structured is set here. The table's columns come from
            // ItemDataTableFactory, so any change to their order or types has to be made there.
            var param = new SqlParameter("@tvpItems", itemDataTable);
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItem entity)
        {
            throw new NotImplementedException();
        }
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItem entity)
        {
            throw new NotImplementedException();
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, CompositeItem[] entities)
        {
            // Every entity must already have a database id, because .Value throws
            // InvalidOperationException on a missing one. Distinct means ids 5, 5 and 7 send only
            // the rows 5 and 7.
            var idList =  entities.Select(e => e.DatabaseId.Value).Distinct();

            // The ids go into a single-column table named ID and travel as one structured
            // parameter, so one procedure call covers the whole batch.
            DataTable dtIdList = DACHelper.CreateDataTableForIdList(idList, "ID");
            SqlParameter param = new SqlParameter("@ItemIdList", dtIdList);
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        protected override string GetEntityQueryStatement()
        {
            return null;
        }

        /// <summary>
        /// Gives the base class the same constant that CreateEntity uses for the Guid id.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return CompositeItemDAC.IdColumnName;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotImplementedException();
        }

        protected override CompositeItem CreateEntity(TypedDataReader dataReader)
        {
            // Both identities are read: the Guid from ItemsID and the long from Items_ID.
            Guid id = dataReader.GetGuid(CompositeItemDAC.IdColumnName);
            long databaseId = dataReader.GetInt64("Items_ID");

            // Columns read through the GetNullable methods may be NULL in the row; the others are
            // read as required values.
            Guid? applicationCategoriesId = dataReader.GetNullableGuid("ApplicationCategoriesID");
            Guid? setsId = dataReader.GetNullableGuid("SetsID");
            Guid structuresId = dataReader.GetGuid("StructuresID");
            Guid transactionsId = dataReader.GetGuid("TransactionsID");

            long? setsDbId = dataReader.GetNullableInt64("Sets_ID");
            long structuresDbId = dataReader.GetInt64("Structures_ID");
            long transactionsDbId = dataReader.GetInt64("Transactions_ID");

            string itemName = dataReader.GetString("ItemName");
            string description = dataReader.GetString("Description");
            string note = dataReader.GetString("Note");
            // Quantities are stored as decimals but narrowed to float, so digits beyond single
            // precision are lost; for example, 1.23456789 comes back as about 1.234568.
            float userQuantity = (float)dataReader.GetDecimal("UserQuantity");
            float calculatedQuantity = (float)dataReader.GetDecimal("CalculatedQuantity");
            float wasteQuantity = (float)dataReader.GetDecimal("WasteQuantity");
            byte itemType = dataReader.GetByte("ItemType");
            ManualCostChangeStatus isManualChange = dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange");
            SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");

            string manualCategory = dataReader.GetString("ManualCategory");
            Guid? formulaId = dataReader.GetNullableGuid("FormulasId");

            Guid? itemSettingsId = dataReader.GetNullableGuid("ItemSettingsID");
            Guid? itemGroupsId = dataReader.GetNullableGuid("ItemGroupsID");
            Guid? materialCostCategoriesId = dataReader.GetNullableGuid("MaterialCostCategoriesId");
            double actualVolume = dataReader.GetFloat("ActualVolume");
            double nominalVolume = dataReader.GetFloat("NominalVolume");
            bool isModifiable = dataReader.GetBoolean("IsModifiable");
            QuickInputModeTypes quickInputMode = dataReader.GetEnum<QuickInputModeTypes>("QuickInputModeType");
            long createdTime = dataReader.GetInt64("CreatedTime");
            bool isSpecialOrder = dataReader.GetBoolean("IsSpecialOrder");
            bool isPackageItem = dataReader.GetBoolean("IsPackageItem");
            double weight = dataReader.GetFloat("Weight");
            double shippingVolume = dataReader.GetFloat("ShippingVolume");
            Guid changeoverValueId = dataReader.GetGuid("ChangeoverValueId");
            Guid? laborCostSchemesID = dataReader.GetNullableGuid("LaborCostSchemesID");
            bool isBomItem = dataReader.GetBoolean("IsBOMItem");

            // DesignStatus is stored as a short and mapped to its enum by ItemDataTableFactory,
            // the same factory that builds the insert table.
            var designstatus = dataReader.GetInt16("DesignStatus");
            var designstatusEnum = ItemDataTableFactory.ConvertDesignStatusDatabaseIntToEnum(designstatus);

            
            var method = dataReader.GetEnum<LormeNix.Common.BusinessEntities.OperationsCostsManagement.MarkupCalculationMethod>("MarkupCalculationMethod");
            string nameSuffix = dataReader.GetString("NameSuffix");
            
            // Arguments follow the CompositeItem constructor's order, not the order the columns
            // were read in. Several Guid, long and bool values sit side by side, so a swapped pair
            // would still compile.
            CompositeItem item = new CompositeItem(id, databaseId, itemName, itemType, description, note, manualCategory,
                                                   userQuantity, calculatedQuantity, wasteQuantity,
                                                   isManualChange, applicationCategoriesId, setsId, structuresId, transactionsId,
                                                   setsDbId, structuresDbId, transactionsDbId, itemSettingsId, itemGroupsId, materialCostCategoriesId, 
                                                   actualVolume, nominalVolume, isModifiable, quickInputMode, createdTime,
                                                   recordVersion, designstatusEnum, method, nameSuffix, isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, laborCostSchemesID, isBomItem);
            // FormulaId has no constructor parameter and is set afterwards.
            item.FormulaId = formulaId;
            return item;
        }
        




        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItem[] entities)
        {
            // Updates send the same @tvpItems table as inserts, built with null parent info
            // instead of a parent info array.
            FillInsertCommandParams(ref db, ref dbCommand, entities, null);
        }

       

        protected override string GetInsertStatement()
        {
            // Procedure name for inserts; the batch FillInsertCommandParams supplies its @tvpItems
            // parameter.
            return InsertItemStoredProc;
        }

       

        protected override string GetUpdateStatement()
        {
            // Procedure name for updates, which receive the same @tvpItems table shape as inserts.
            return UpdateStoredProc;
        }

        #endregion
    }
}
