/*
 * Loads and bulk-inserts the named properties of composite items. Loading goes through the
 * children-of-master-container path: GetSelectChildrenEntitiesSqlString returns an EXEC statement
 * keyed by @Transactions_Id, and CreateEntity maps each row to a CompositeItemProperty. Inserting
 * goes through Insert to the base class, and the batch FillInsertCommandParams turns all the
 * properties into one @ItemCompositeProperties table for the insert procedure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public sealed class CompositeItemPropertyDAC : ChildEntitySPDAC<CompositeItemProperty>, ISaveBulkChangesDAC<CompositeItemProperty>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string GetItemCompositePropertiesSql = @"EXEC [LormeNix].[Get_ItemCompositePropertiesByTransactionsId] @Transactions_Id";
        private const string InsertStoredProcedureSQL = @"[LormeNix].[Insert_ItemCompositeProperty]";

        #region state engine methods
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            throw new NotImplementedException();
        }

        protected override CompositeItemProperty CreateEntity(TypedDataReader dataReader)
        {

            // The property and its item are each read in both forms, Guid and long, from separate
            // columns.
            var compositeItemPropertiesId = dataReader.GetGuid("ItemCompositePropertiesId");
            var compositeItemPropertiesDatabaseId = dataReader.GetInt64("ItemCompositeProperties_Id");
            var itemsId = dataReader.GetGuid("ItemsId");
            var itemsDatabaseId = dataReader.GetInt64("Items_Id");
            var propertyName = dataReader.GetString("PropertyName");
            var isModifiable = dataReader.GetBoolean("IsModifiable");
            var compositeItemPropertyValue = dataReader.GetString("Value");
            var itemSettingsPropRecVersion = dataReader.GetTimeStamp("RecordVersion");
            
            // The constructor takes the property's own database id near the end, after the value,
            // rather than next to its Guid. Keep this order if columns are added.
            var itemSettingsProp = new CompositeItemProperty(compositeItemPropertiesId, itemsId, itemsDatabaseId,
                                              propertyName, isModifiable, compositeItemPropertyValue,
                                              compositeItemPropertiesDatabaseId, itemSettingsPropRecVersion);
            return itemSettingsProp;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItemProperty entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItemProperty entity, Type parentType, long parentDatabaseId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Column order must match [LormeNix].[ItemCompositePropertiesType], since rows are added
        /// by position.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItemProperty[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var compositePropDataTable = new DataTable();
            compositePropDataTable.Columns.Add("ItemCompositePropertiesId", typeof(Guid));
            compositePropDataTable.Columns.Add("PropertyName", typeof(string));
            compositePropDataTable.Columns.Add("Value", typeof(string));
            compositePropDataTable.Columns.Add("IsModifiable", typeof(bool));
            compositePropDataTable.Columns.Add("Items_Id", typeof(long));

            foreach (var prop in entities)
            {
                // Without parent info, each row uses the ItemsDbId already on the property.
                if (entityParentInfoCollection != null)
                {
                    // First throws InvalidOperationException if no entry matches the property's
                    // Id. When parent info is given, it must therefore cover every property in the
                    // batch.
                    var entityInfo = System.Linq.Enumerable.First(entityParentInfoCollection, e => e.EntityId == prop.Id);
                    // An entry without ParentDbId leaves the existing ItemsDbId in place.
                    if (entityInfo.ParentDbId.HasValue)
                    {
                        // Writes the parent's database id back onto the entity before the row is
                        // added, so the caller's object and the row agree. A parent id of 812
                        // gives a row ending in 812.
                        prop.ItemsDbId = System.Linq.Enumerable.First(entityParentInfoCollection, e => e.EntityId == prop.Id).ParentDbId.Value;
                    }
                }
                compositePropDataTable.Rows.Add(
                    prop.Id,
                    prop.PropertyName,
                    prop.Value,
                    prop.IsModifiable,
                    prop.ItemsDbId);
            }
            // One structured parameter carries the whole batch, so one procedure call inserts all
            // the rows. An empty array sends an empty table.
            var param = new SqlParameter("@ItemCompositeProperties", compositePropDataTable);
            param.TypeName = "[LormeNix].[ItemCompositePropertiesType]";
            param.SqlDbType = SqlDbType.Structured;

            dbCommand.Parameters.Add(param);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompositeItemProperty entity)
        {
            throw new NotImplementedException();
        }

        protected override string GetInsertStatement()
        {
            return InsertStoredProcedureSQL;
        }

        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        public bool Delete(CompositeItemProperty[] entities)
        {
            throw new NotImplementedException();
        }

        public void Insert(CompositeItemProperty[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The parent info passed here has the shape that the batch FillInsertCommandParams
            // uses to set each property's item id.
            base.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public bool Update(CompositeItemProperty[] entities, out System.Collections.Generic.IList<CompositeItemProperty> conflictingEntities)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IChildrenOfMasterContainerDAC Members
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Only a null type is rejected; every other master container type gets the same
            // transaction-keyed query.
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            return GetItemCompositePropertiesSql;
        }
        #endregion

    }
}
