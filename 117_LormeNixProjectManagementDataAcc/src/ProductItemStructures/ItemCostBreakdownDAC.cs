/*
 * Reads and writes item cost breakdown rows through SQL Server stored procedures, as a child DAC
 * under an item. CreateEntity maps rows that are read back to ItemCostBreakdown. Bulk inserts and
 * bulk updates both send one table-valued parameter built by CreateDataTable, and deletes send a
 * distinct table of ids. The single-entity parameter fillers throw NotSupportedException, so
 * writes go through arrays and child queries go by the item's database id.
 * GetWorkUnitTotalsByItemID returns work unit totals for each item and work type as a nested
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Logging;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
   /// <summary>
   /// The public Insert, Update and Delete at the end forward whole arrays to the base class bulk
   /// methods. The overrides below supply the procedure names and the parameters.
   /// </summary>
   public sealed class ItemCostBreakdownDAC: ChildEntitySPDAC<ItemCostBreakdown>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<ItemCostBreakdown>
   {
      /// <summary>
      /// Passed with the entity count to TimeoutHelper.SetDbCommandTimeoutValue for insert, update
      /// and delete commands. The timeout set on a command therefore depends on both the batch size
      /// and this value.
      /// </summary>
      private readonly double _breakdownQuantityFactor = 2500;

      private const string GetItemCostBreakDownStoredProc = "EXEC [LormeNix].[Get_ItemCostBreakDown] @Transactions_Id";
      private const string GetWorkUnitTotalsByItemIdStoredProcedure = "[LormeNix].[Get_ItemCostBreakdownWorkUnitTotalsByItemID]";
      private const string SelectByParentSql = "[LormeNix].[Get_ItemCostBreakDownByItemsID]";
      private const string InsertStoredProcedure = "[LormeNix].[Insert_ItemCostBreakdowns]";
      private const string UpdateStoredProcedure = "[LormeNix].[Update_ItemCostBreakdowns]";
      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_ItemCostBreakdowns]";

      protected override string DeleteStoredProcedureName
      {
         get { return DeleteStoredProcedureSql; }
      }

      /// <summary>
      /// Column names must match the result sets of the select procedures. LaborWorkTypesID is the
      /// only nullable Guid read here, which matches the DBNull that CreateDataTable writes when
      /// there is no work type.
      /// </summary>
      protected override ItemCostBreakdown CreateEntity(TypedDataReader dataReader)
      {
         var result = new ItemCostBreakdown(dataReader.GetGuid("ItemCostBreakdownsID"),
            dataReader.GetInt64("ItemCostBreakdowns_ID"),
            dataReader.GetGuid("ItemsID"),
            dataReader.GetInt64("Items_ID"),
            dataReader.GetNullableGuid("LaborWorkTypesID"),
            dataReader.GetString("Description"),
            dataReader.GetDecimal("WorkLoad"),
            dataReader.GetDecimal("WorkLoadFactor"),
            dataReader.GetDecimal("WorkUnits"),
            dataReader.GetDecimal("AmountPerWorkUnit"),
            dataReader.GetDecimal("UnitCost"),
            dataReader.GetString("WorkType"),
            dataReader.GetString("LaborType"),
            dataReader.GetEnum<CalculationType>("CalculationType"),
            dataReader.GetString("WorkTypeName"),
            dataReader.GetString("CostDefinition"),
            dataReader.GetBoolean("IsMaterialAdderCost"),
            dataReader.GetBoolean("IsOverhead"),
            dataReader.GetEnum<ItemCostBreakDownSourceType>("SourceType"),
            dataReader.GetString("LaborCostCategoryName"),
            dataReader.GetInt32("ListOrder"),
            dataReader.GetTimeStamp("RecordVersion"));
            return result;
      }

      /// <summary>
      /// Item1 is the item database id, Item2 the work type id, and Item3 the total work units,
      /// which may be null.
      /// </summary>
      private Tuple<long, Guid, decimal?> CreateItemWorkUnitTotalTuple(TypedDataReader dataReader)
      {
         return new Tuple<long, Guid, decimal?>
                   (
                    dataReader.GetInt64("Items_Id"),
                    dataReader.GetGuid("LaborWorkTypesID"),
                    dataReader.GetNullableDecimal("TotalWorkUnits")
                   );
      }

      /// <summary>
      /// Sends all ids in one table-valued parameter and groups the returned rows by item, then by
      /// work type. For example, rows (7, A, 3.5), (7, B, null) and (9, A, 1) give {7: {A: 3.5, B:
      /// null}, 9: {A: 1}}. An item with no rows is absent from the result rather than mapped to an
      /// empty dictionary, so look items up with TryGetValue or ContainsKey.
      /// </summary>
      internal Dictionary<long, Dictionary<Guid, decimal?>> GetWorkUnitTotalsByItemID(IEnumerable<long> itemIds)
      {
         var database = CreateDatabase();

         var dictionary = new Dictionary<long, Dictionary<Guid, decimal?>>();

         using (DbCommand storedProcCommand = DACHelper.CreateCommand(database, GetWorkUnitTotalsByItemIdStoredProcedure, true))
         using (DataTable idList = DACHelper.CreateDataTableForIdList<long>(itemIds, "ID"))
         {
            // SqlDbType.Structured makes the provider send the DataTable, with its single ID
            // column, as a table-valued parameter.
            SqlParameter idsParam = new SqlParameter("@IntItemIdsTvp", idList);
            idsParam.SqlDbType = SqlDbType.Structured;
            storedProcCommand.Parameters.Add(idsParam);

            using (var dataReader = new TypedDataReader(ExecuteReader(database, storedProcCommand), false))
            {
               while (dataReader.Read())
               {
                  var resultTuple = CreateItemWorkUnitTotalTuple(dataReader);

                  Dictionary<Guid, decimal?> totals;
                  // The first row for an item creates that item's inner dictionary; later rows for
                  // the same item add to it.
                  if (!dictionary.TryGetValue(resultTuple.Item1, out totals))
                  {
                     totals = new Dictionary<Guid, decimal?>();
                     dictionary.Add(resultTuple.Item1, totals);
                  }

                  // Each pair of item and work type may occur at most once in the result, because
                  // Dictionary.Add throws ArgumentException on a repeated key.
                  totals.Add(resultTuple.Item2, resultTuple.Item3);
               }
            }
         }

         return dictionary;
      }

      protected override string GetInsertStatement()
      {
         return InsertStoredProcedure;
      }

      protected override string GetUpdateStatement()
      {
         return UpdateStoredProcedure;
      }

      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return SelectByParentSql;
      }

      /// <summary>
      /// The single-entity insert, single-entity update and Guid-based query fillers all throw. The
      /// working paths are the array overloads and the Int64 query overload.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ItemCostBreakdown entity, Type parentType, Guid parentId)
      {
         throw new NotSupportedException();
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ItemCostBreakdown entity)
      {
         throw new NotSupportedException();
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Children are selected by the parent item's database id; parentType is not used.
      /// </summary>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Int64 parentDbId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@Items_Id", DbType.Int64, parentDbId);
      }
      
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, ItemCostBreakdown[] entities)
      {
         TimeoutHelper.SetDbCommandTimeoutValue(dbCommand, entities.Count(), _breakdownQuantityFactor);

         // Each entity contributes its Guid and its database id. DatabaseId must have a value,
         // because Nullable.Value throws InvalidOperationException when it is empty. Distinct
         // compares both key and value, so an entity passed twice is sent once.
         var dt = DACHelper.CreateDataTableForIdDbIdList(entities
                                                            .Select(e => 
                                                                        new KeyValuePair<Guid, long>(e.Id, e.DatabaseId.Value))
                                                            .Distinct()
                                                            .ToArray());
         
         SqlParameter idParam = new SqlParameter("@ItemCostBreakdownIDList", dt);
         idParam.SqlDbType = SqlDbType.Structured;
         dbCommand.Parameters.Add(idParam);
      }

      #region IEntiryCreator implementation

      /// <summary>
      /// Puts every entity into one table-valued parameter, so the whole batch goes to the insert
      /// procedure as one command.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ItemCostBreakdown[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         TimeoutHelper.SetDbCommandTimeoutValue(dbCommand, entities.Count(), _breakdownQuantityFactor);

         DataTable dt = CreateDataTable(entities, entityParentInfoCollection);

         SqlParameter sqlParam = new SqlParameter("@tvpItemCostBreakdown", dt);
         sqlParam.SqlDbType = SqlDbType.Structured;
         dbCommand.Parameters.Add(sqlParam);

      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ItemCostBreakdown[] entities)
      {
         // Update reuses the insert table layout. With null parent info, no ItemsDbId is
         // reassigned, so each entity keeps the parent id it already holds.
         FillInsertCommandParams(ref db, ref dbCommand, entities, null);
      }

      /// <summary>
      /// Values are positional: dt.Rows.Add fills columns in the order they were declared. The
      /// column list and the value list below must therefore stay in the same order, and match the
      /// table type the procedures expect.
      /// </summary>
      private DataTable CreateDataTable(ItemCostBreakdown[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         DataTable dt = new DataTable();
         dt.Columns.Add("ItemCostBreakdowns_ID", typeof(Int64));
         dt.Columns.Add("ItemCostBreakdownsID", typeof(Guid));

         dt.Columns.Add("Description", typeof(string));
         dt.Columns.Add("WorkLoad", typeof(decimal));
         dt.Columns.Add("WorkLoadFactor", typeof(decimal));
         dt.Columns.Add("WorkUnits", typeof(decimal));
         dt.Columns.Add("AmountPerWorkUnit", typeof(decimal));
         dt.Columns.Add("UnitCost", typeof(decimal));
         dt.Columns.Add("WorkType", typeof(string));
         dt.Columns.Add("CalculationType", typeof(byte));
         dt.Columns.Add("LaborType", typeof(string));
         dt.Columns.Add("CostDefinition", typeof(string));
         dt.Columns.Add("Items_ID", typeof(Int64));
         dt.Columns.Add("IsMaterialAdderCost", typeof(bool));
         dt.Columns.Add("LaborCostCategoryName", typeof(string));
         dt.Columns.Add("LaborWorkTypesID", typeof(Guid));
         dt.Columns.Add("SourceType", typeof(byte));
         dt.Columns.Add("RecordVersion", typeof(System.Data.SqlTypes.SqlBinary));
         dt.Columns.Add("ListOrder", typeof(byte));
         dt.Columns.Add("IsOverhead", typeof(bool));

         // With no parent info an empty lookup is used. Its indexer returns an empty sequence for
         // any key, so the loop needs no separate null branch.
         var entityToParentEntityInfoLookup = entityParentInfoCollection != null
                                                 ? entityParentInfoCollection.ToLookup(e => e.EntityId)
                                                 : Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid));

         foreach (ItemCostBreakdown entity in entities)
         {
            // As a side effect, when this entity's parent info carries a ParentDbId, that id is
            // written back into entity.ItemsDbId before the row is built. The parent id therefore
            // reaches both the table row and the entity itself. If several infos share one entity
            // id, only the first is used.
            EntityParentInfo entityAndParentInfo = entityToParentEntityInfoLookup[entity.Id].FirstOrDefault();
            if (entityAndParentInfo != null)
            {
               if (entityAndParentInfo.ParentDbId != null)
               {
                  entity.ItemsDbId = entityAndParentInfo.ParentDbId.Value;
               }
            }

            dt.Rows.Add(entity.DatabaseId,
                        entity.Id,
                        entity.Description,
                        entity.WorkLoad,
                        entity.WorkLoadFactor,
                        entity.WorkUnits,
                        entity.AmountPerWorkUnit,
                        entity.UnitCost,
                        entity.WorkType,
                        entity.CalculationType,
                        entity.LaborType,
                        entity.CostDefinition,
                        entity.ItemsDbId,
                        entity.IsMaterialAdderCost,
                        entity.LaborCostCategoryName,
                        entity.LaborWorkTypesId ?? Convert.DBNull,
                        entity.SourceType,
                        entity.TimeStamp,
                        entity.ListOrder,
                        entity.IsOverhead);
         }

         return dt;
      }

      #endregion IEntiryCreator implementation

      /// <summary>
      /// Returns the same EXEC text for any non-null container type; the type is only checked for
      /// null, not used to choose the query.
      /// </summary>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         if (masterContainerType is null)
         {
            throw new ArgumentNullException($"Master container type can't be null!");
         }

         return GetItemCostBreakDownStoredProc;
      }



      /// <summary>
      /// Update returns the base result and passes conflictingEntities back unchanged; Delete
      /// returns the base result as well.
      /// </summary>
      public void Insert(ItemCostBreakdown[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         base.InsertBulkChanges(entities, entityParentInfoCollection);
      }

      public bool Update(ItemCostBreakdown[] entities, out IList<ItemCostBreakdown> conflictingEntities)
      {
         return UpdateBulkChanges(entities, out conflictingEntities);
      }

      public bool Delete(ItemCostBreakdown[] entities)
      {
         return DeleteBulkChanges(entities);
      }
   }
}
