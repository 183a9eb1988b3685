namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Data.Common;
   using System.Data.SqlClient;
   using System.Linq;

   using Microsoft.Practices.EnterpriseLibrary.Data;

   using LormeNix.Infrastructure.DAC;
   using LormeNix.Infrastructure.Entity;
   using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

   /// <summary>
   /// This data access class is handling data persistence for <see cref="ItemsAssociation"/> objects.
   /// </summary>
   public sealed class ItemsAssociationDAC :
      ChildEntitySPDAC<ItemsAssociation>,
      IChildrenOfMasterContainerDAC,
      IEntityCreator,
      ISaveBulkChangesDAC<ItemsAssociation>
   {
      private const string UpdateStoredProcedure = "[LormeNix].[Update_LinkedItems]";
      private const string InsertStoredProcedure = "[LormeNix].[Insert_LinkedItems]";
      private const string DeleteStoredProcedure = "[LormeNix].[Del_LinkedItems]";
      private const string GetByStructureStoredProcedure = "[LormeNix].[Get_LinkedItems_for_Structure]";
      /// <summary>
      /// Unlike the other names this is a full EXEC text with its parameter, because it is handed
      /// out as an SQL string for loading children of a master container rather than run as a
      /// procedure name.
      /// </summary>
      private const string GetByOrderTransactionStoredProcedure = "EXEC [LormeNix].[Get_LinkedItems_For_Transactions] @Transactions_Id";

      #region BaseDAC overrides

      /// <summary>
      /// Gets the name of the stored procedure used for delete.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get
         {
            return DeleteStoredProcedure;
         }
      }

      /// <summary>
      /// Creates an ItemsAssociation business entity object.
      /// </summary>
      /// <param name="dataReader">Data reader object where the value of the entity's property is provided.</param>
      /// <returns>The newly created entity object with the information retrieved from the data source.</returns>
      protected override ItemsAssociation CreateEntity(TypedDataReader dataReader)
      {
         // Column names must match what the select procedures return; both the identity stamp and
         // database id are read for the entity and each linked item.
         return
            new ItemsAssociation(
               dataReader.GetGuid("ItemsID"),
               dataReader.GetGuid("AssociatedItemsID"),
               dataReader.GetInt64("Items_ID"),
               dataReader.GetInt64("AssociatedItems_ID"),
               dataReader.GetGuid("StructuresID"),
               dataReader.GetInt32("Quantity"),
               dataReader.GetGuid("LinkedItemsID"),
               dataReader.GetInt64("LinkedItems_ID"),
               dataReader.GetTimeStamp("RecordVersion"));
      }

      /// <summary>
      /// Returns the stored procedure name used for select operation.
      /// </summary>
      /// <param name="parentType">The parent entity type.</param>
      /// <returns>The stored procedure name.</returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // Only a structure is supported as parent; any other parent type throws, so a new parent
         // type needs its own query here and parameter below.
         if (parentType == typeof(Structure))
         {
            return GetByStructureStoredProcedure;
         }

         throw new NotImplementedException();
      }

      /// <summary>
      /// Returns the stored procedure name used for update operation.
      /// </summary>
      /// <returns>The stored procedure name.</returns>
      protected override string GetUpdateStatement()
      {
         return UpdateStoredProcedure;
      }

      /// <summary>
      /// Returns the stored procedure name used for insert operation.
      /// </summary>
      /// <returns>The stored procedure name.</returns>
      protected override string GetInsertStatement()
      {
         return InsertStoredProcedure;
      }

      /// <summary>
      /// Fills the database command parameters that are not used for actual data manipulation,
      /// including concurrency control parameters.
      /// </summary>
      /// <param name="db">The database object.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="parentType">The parent type of the entity.</param>
      /// <param name="parentId">Identity stamp of the parent entity.</param>
      /// <remarks>Identity stamp based queries are not supported.</remarks>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // Loading by identity stamp is not supported; only loading by database id is.
         throw new NotImplementedException();
      }

      /// <summary>
      /// Fills the database command parameters that are not used for actual data manipulation,
      /// including concurrency control parameters.
      /// </summary>
      /// <param name="db">The database object.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="parentType">The parent type of the entity.</param>
      /// <param name="parentDbId">Database id of the parent entity.</param>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
      {
         // For any other parent type no parameter is added, which stays consistent only because
         // the query statement already throws for those types.
         if (parentType == typeof(Structure))
         {
            DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", DbType.Int64, parentDbId);
         }
      }

      /// <summary>
      /// Fills the parameters needed for insert sql command object. Used only for inset of single entity.
      /// </summary>
      /// <param name="db">Database object.</param>
      /// <param name="dbCommand">SqlCommand object.</param>
      /// <param name="entity">The entity.</param>
      /// <param name="parentType">Parent entity type.</param>
      /// <param name="parentId">Parent entity id.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ItemsAssociation entity, Type parentType, Guid parentId)
      {
         // Single-entity insert throws; inserts go through the bulk path only.
         throw new NotImplementedException();
      }

      /// <summary>
      /// Fills the parameters needed for update sql command object. Update is only used to update a single entity.
      /// </summary>
      /// <param name="db">Database object.</param>
      /// <param name="dbCommand">SqlCommand object.</param>
      /// <param name="entity">The entity.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ItemsAssociation entity)
      {
         // Single-entity update throws; updates go through the bulk path only.
         throw new NotImplementedException();
      }

      /// <summary>
      /// Fills the database command parameters for insert. This method is used only for bulk insert of multiple entities.
      /// </summary>
      /// <param name="db">The database object.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="entities">The collection of entities.</param>
      /// <param name="entityParentInfoCollection">Entity parent information collection.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ItemsAssociation[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         // The table's column order must match the table type the insert and update procedures
         // declare, because table-valued rows bind to it by position rather than by column name.
         DataTable dataTable = this.CreateDataTable(entities);
         // The parameter name must match the table-valued parameter declared by the insert and
         // update procedures.
         var tvpParameter = new SqlParameter("@tvpLinkedItems", dataTable);

         dbCommand.Parameters.Add(tvpParameter);
      }

      /// <summary>
      /// Fills the database command parameters for update. This method is used only for bulk update of multiple entities.
      /// </summary>
      /// <param name="db">The database object.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="entities">The collection of entities.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ItemsAssociation[] entities)
      {
         // Bulk update sends the same table as bulk insert, so both procedures receive identical
         // columns; a null parent collection is passed because the table is built from the
         // entities alone.
         this.FillInsertCommandParams(ref db, ref dbCommand, entities, null);
      }

      /// <summary>
      /// Creates a data table that represents the entities that are to be sent to the data container (bulk action).
      /// </summary>
      /// <param name="entities">Collection of entities to be sent to data container (bulk action).</param>
      /// <returns>Data table that represents the entities that are to be sent to data container (bulk action).</returns>
      private DataTable CreateDataTable(ItemsAssociation[] entities)
      {
         var dataTable = new DataTable();

         // Each row holds both the database id and the identity stamp; on insert the database id
         // may still be unset, and its column then takes whatever the entity holds.
         dataTable.Columns.Add("LinkedItems_ID", typeof(long));
         dataTable.Columns.Add("LinkedItemsID", typeof(Guid));
         dataTable.Columns.Add("Items_Id", typeof(long));
         dataTable.Columns.Add("AssociatedItems_ID", typeof(long));
         dataTable.Columns.Add("Quantity", typeof(int));
         // RecordVersion carries the timestamp loaded with each entity, so the update procedure
         // can compare it with the stored row version and report rows changed since loading as
         // conflicts.
         dataTable.Columns.Add("RecordVersion", typeof(System.Data.SqlTypes.SqlBinary));

         foreach (ItemsAssociation entity in entities)
         {
            // Values are listed in the same order as the columns above; reordering either side
            // shifts data into the wrong column without any error from the data table.
            dataTable.Rows.Add(
               entity.DatabaseId,
               entity.Id,
               entity.SupportingItemsDbId,
               entity.AncillaryItemsDbId,
               entity.Quantity,
               entity.TimeStamp);
         }

         return dataTable;
      }

      /// <summary>
      /// Fill in the stored procedure parameters for delete
      /// </summary>
      /// <param name="db">Database object</param>
      /// <param name="dbCommand">command</param>
      /// <param name="entities">list of entities to delete</param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, ItemsAssociation[] entities)
      {
         // Every entity given for deletion must already have a database id, since Value is read
         // without a check and throws for an entity that was never stored.
         DataTable dataTable = DACHelper.CreateDataTableForIdDbIdList(entities.Select((e) => new KeyValuePair<Guid, long>(e.Id, e.DatabaseId.Value)).ToArray());
         // The name must match the list parameter declared by the delete procedure.
         var tvpParameter = new SqlParameter("@LinkedItemsIDList", dataTable);
         // The structured type is set here explicitly; the insert parameter leaves it to be
         // inferred from the data table value.
         tvpParameter.SqlDbType = SqlDbType.Structured;

         dbCommand.Parameters.Add(tvpParameter);
      }

      #endregion

      #region IChildrenOfMasterContainerDAC

      /// <summary>
      /// Gets the select sql string
      /// </summary>
      /// <param name="masterContainerType">Container Type</param>
      /// <returns>The SQL string.</returns>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // The type is only checked for null; any non-null container type gets the transaction
         // query.
         if (masterContainerType == null)
         {
            throw new ArgumentNullException("Master container type can't be null!");
         }

         return GetByOrderTransactionStoredProcedure;
      }

      #endregion

      #region - Bulk action methods -

      /// <summary>
      /// Inserts entites into the persistent layer, in a bulk manner.
      /// </summary>
      /// <param name="entities">Collection of entities to be inserted.</param>
      /// <param name="entityParentInfoCollection">Entity parent information.</param>
      public void Insert(ItemsAssociation[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         this.InsertBulkChanges(entities, entityParentInfoCollection);
      }

      /// <summary>
      /// Updates the given entities in the data persistence layer in a bulk manner.
      /// </summary>
      /// <param name="entities">Collection of entities to be updated.</param>
      /// <param name="conflictingEntities">Entities that cannot be updated due to a change in the data persistence layer since they where last loaded.</param>
      /// <returns>True if the update succeeded; otherwise false.</returns>
      public bool Update(ItemsAssociation[] entities, out IList<ItemsAssociation> conflictingEntities)
      {
         // Returns false when rows conflict with changes made since loading; those entities come
         // back in the out list.
         return this.UpdateBulkChanges(entities, out conflictingEntities);
      }

      /// <summary>
      /// Deletes the given entities from the data persistence layer in a bulk manner.
      /// </summary>
      /// <param name="entities">Collection of entities to be deleted.</param>
      /// <returns>True if the deletion succeeded; otherwise false.</returns>
      public bool Delete(ItemsAssociation[] entities)
      {
         return this.DeleteBulkChanges(entities);
      }

      #endregion
   }
}
