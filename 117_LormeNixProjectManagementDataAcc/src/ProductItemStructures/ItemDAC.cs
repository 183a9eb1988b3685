/*
 * Reads items, and small lookups about items, from SQL Server stored procedures. CreateEntity maps
 * an item row, converting the design status and narrowing UserQuantity to float. Generic entity
 * creation, single-entity writes and the root query statements throw, leaving that work to other
 * DACs. Most of the remaining methods open a database, build one command, and then return a
 * TypedDataReader to the caller, return a scalar, or reduce the result to a small value. The
 * lookup methods pass exceptions to ExceptionHelper and then rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
   public sealed class ItemDAC : RootEntitySPDAC<Item>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      private const string GetItemsByTransactionIdStoredProc = "EXEC [LormeNix].[Get_Items_for_Transactions] @Transactions_Id";

      /// <summary>
      /// Procedure names for the owner-based readers used in unit calculation. GetItemsByOwnerId
      /// pairs each name with its own parameter name.
      /// </summary>
      private string GetItemsByTransactionsIdToCalcUnitsStoredProc = "[LormeNix].[Get_ItemsToCalculateUnitsByTransactionsId]";
      private string GetItemsByStructuresIdToCalcUnitsStoredProc = "[LormeNix].[Get_ItemsToCalculateUnitsByStructureId]";
      /// <summary>
      /// A text batch rather than a procedure name. GetItemType creates it with false as the third
      /// argument, like the other EXEC-text commands, while commands built from procedure names
      /// pass true.
      /// </summary>
      private const string GetItemTypeStoredProc = "EXEC @ItemType = [LormeNix].[Get_ItemType] @ItemsID";
      private string GetLaborCostSchemeIdByItemNameAndStructureId = "[LormeNix].[Get_LaborCostSchemeIdByItemNameAndStructuresId]";
      private string GetItemsIdByNameAndStructureIdSql = "[LormeNix].[Get_ItemsIdByNameAndStructuresId]";
      private string GetItemForiegnkeysByItems_IdSql = "[LormeNix].[Get_ItemForiegnkeysByItems_Id]";

      private const string GetItemsToCalcUnitsStoredProc = "[LormeNix].[Get_ItemsToCalculateUnits]";

      /// <summary>
      /// Column names must match the item result sets. The remaining columns map directly, in the
      /// order of the Item constructor's parameters.
      /// </summary>
      protected override Item CreateEntity (TypedDataReader dataReader)
      {
         // DesignStatus arrives as Int16, and ItemDataTableFactory converts it into the nullable
         // enum passed to the constructor as designStatus.
         SimpleDesignStatus? designStatus = ItemDataTableFactory.ConvertDesignStatusDatabaseIntToEnum(dataReader.GetInt16(nameof(Item.DesignStatus)));

         Item returnItem = new Item(dataReader.GetGuid("ItemsID"),
                                    dataReader.GetInt64("Items_ID"),
                                    dataReader.GetString("ItemName"),
                                    dataReader.GetByte("itemType"),
                                    dataReader.GetString("Description"),
                                    dataReader.GetString("Note"),
                                    (float)dataReader.GetDecimal("UserQuantity"), 
                                    dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange"),
                                    dataReader.GetNullableGuid("ApplicationCategoriesID"),
                                    dataReader.GetNullableGuid("SetsID"), 
                                    dataReader.GetGuid("StructuresID"),
                                    dataReader.GetGuid("TransactionsID"), 
                                    dataReader.GetNullableInt64("Sets_ID"), 
                                    dataReader.GetInt64("Structures_ID"), 
                                    dataReader.GetInt64("Transactions_ID"), 
                                    dataReader.GetNullableGuid("ItemSettingsID"),
                                    dataReader.GetNullableGuid("ItemGroupsID"),
                                    dataReader.GetNullableGuid("WorkStationsID"),
                                    dataReader.GetNullableGuid("MaterialCostCategoriesId"), 
                                    dataReader.GetFloat("ActualVolume"),
                                    dataReader.GetFloat("NominalVolume"),
                                    dataReader.GetInt64("CreatedTime"),
                                    dataReader.GetTimeStamp("RecordVersion"),
                                    dataReader.GetInt32("RectangularPieces"),
                                    dataReader.GetInt32("PlatePieces"),
                                    dataReader.GetInt32("TotalPieces"),
                                    designStatus,
                                    dataReader.GetEnum<MarkupCalculationMethod>("MarkupCalculationMethod"),
                                    dataReader.GetString("NameSuffix"),
                                    dataReader.GetBoolean("IsSpecialOrder"),
                                    dataReader.GetBoolean("IsPackageItem"),
                                    dataReader.GetFloat("Weight"),
                                    dataReader.GetFloat("ShippingVolume"),
                                    dataReader.GetGuid("ChangeoverValueId"),
                                    dataReader.GetBoolean("IsBOMItem"));
         return returnItem;
      }


      /// <summary>
      /// Returns a reader over the properties needed to calculate units using the specified item ids
      /// </summary>
      /// <param name="itemIds"></param>
      /// <returns></returns>
      public TypedDataReader GetItemsForCalculatingUnits(Int64[] itemIds)
      {
         var database = CreateDatabase();

         using (DbCommand storedProcCommand = DACHelper.CreateCommand(database, GetItemsToCalcUnitsStoredProc, true))
         using (DataTable idList = DACHelper.CreateDataTableForIdList<Int64>(itemIds, "ID"))
         { 
            SqlParameter idsParam = new SqlParameter("@IdList", idList);
            idsParam.TypeName = "[LormeNix].[Generic_BigintType]";
            idsParam.SqlDbType = SqlDbType.Structured;
            storedProcCommand.Parameters.Add(idsParam);
            
            return new TypedDataReader(ExecuteReader(database, storedProcCommand), false);
         }
      }

      internal TypedDataReader GetItemsByTransactionsIdForCalculatingUnits(long transactionId)
      {
         return GetItemsByOwnerId(transactionId, "@Transactions_ID", GetItemsByTransactionsIdToCalcUnitsStoredProc);
      }

      internal TypedDataReader GetItemsByStructuresIdForCalculatingUnits(long structureId)
      {
         return GetItemsByOwnerId(structureId, "@Structure_ID", GetItemsByStructuresIdToCalcUnitsStoredProc);
      }

      /// <summary>
      /// Binds ownerId as Int64 under the given parameter name, then hands the open reader back for
      /// the caller to read and dispose.
      /// </summary>
      private TypedDataReader GetItemsByOwnerId(long ownerId, string parameter, string sql)
      {
         var database = CreateDatabase();

         using (DbCommand storedProcCommand = DACHelper.CreateCommand(database, sql, true))
         {
            DACHelper.AddCommandParameter(storedProcCommand, parameter, DbType.Int64, ownerId);
            return new TypedDataReader(ExecuteReader(database, storedProcCommand), false);
         }
      }

      /// <summary>
      /// Get the labor cost scheme ID for an item (by items name) that is in a specific structure.
      /// </summary>
      /// <param name="itemName"></param>
      /// <param name="structureDbId"></param>
      /// <returns></returns>
      internal Guid? GetLaborCostSchemeId(string itemName, Int64? structureDbId)
      {
         Guid? result = null;

         if (structureDbId == null)
         {
            return result;
         }

         try
         {
            var database = CreateDatabase();

            using (DbCommand reservedCommand = DACHelper.CreateCommand(database, GetLaborCostSchemeIdByItemNameAndStructureId, true))
            {
               DACHelper.AddCommandParameter(reservedCommand, "@ItemName", DbType.String, itemName);
               DACHelper.AddCommandParameter(reservedCommand, "@Structures_ID", DbType.Int64, structureDbId.Value);

               // The as cast yields null for any scalar that is not a Guid, such as DBNull or no
               // result at all. A missing match therefore comes back as null rather than as an
               // exception.
               result = ExecuteScalar(database, reservedCommand) as Guid?;
            }
         }
         catch (Exception ex)
         {
            // ProcessException handles the exception, then throw; rethrows the same exception with
            // its stack trace, so callers still see the failure. The other lookups below follow
            // the same pattern.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result;
      }

      /// <summary>
      /// Returns the item id and the material cost category id as a pair; with no matching row,
      /// both are null. structureDbId must have a value, because Nullable.Value throws
      /// InvalidOperationException when it is empty.
      /// </summary>
      internal Tuple<Guid?, Guid?> GetItemsIdAndMatCostCatIdByNameAndStructureId(string itemName, Int64? structureDbId)
      {
         Tuple<Guid?, Guid?> returnValue = new Tuple<Guid?, Guid?>(null, null);

         try
         {
            var database = CreateDatabase();

            using (DbCommand reservedCommand = DACHelper.CreateCommand(database, GetItemsIdByNameAndStructureIdSql, true)) 
            {
               DACHelper.AddCommandParameter(reservedCommand, "@ItemName", DbType.String, itemName);
               DACHelper.AddCommandParameter(reservedCommand, "@Structures_ID", DbType.Int64, structureDbId.Value);

                     using (var dataReader = new TypedDataReader(ExecuteReader(database, reservedCommand), false))
                     {
                  // If several rows match, each one overwrites returnValue, so the last row read
                  // wins.
                  while (dataReader.Read())
                  {
                     var ItemID = dataReader.GetGuid("ItemsID");
                     var materialCostCategoriesId = dataReader.GetNullableGuid("MaterialCostCategoriesId");

                     returnValue = new Tuple<Guid?, Guid?>(ItemID, materialCostCategoriesId);
                  }
               }
            }

         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return returnValue;
      }

      /// <summary>
      /// Key is the transaction database id and Value is the structure database id. With no row,
      /// both are 0, the default of KeyValuePair&lt;long, long&gt;; with several rows, the last one
      /// wins.
      /// </summary>
      public KeyValuePair<Int64, Int64> GetForeignKeyIdByItemsId(Int64 itemId)
      {
         KeyValuePair<Int64, Int64>  returnValue = new KeyValuePair<Int64, Int64>();

         try
         {
            var database = CreateDatabase();

            using (DbCommand reservedCommand = DACHelper.CreateCommand(database, GetItemForiegnkeysByItems_IdSql, true))
            {
               DACHelper.AddCommandParameter(reservedCommand, "@Items_Id", DbType.Int64, itemId);

               using (var dataReader = new TypedDataReader(ExecuteReader(database, reservedCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var transactionId = dataReader.GetInt64("Transactions_Id");
                     var structureId = dataReader.GetInt64("Structures_Id");

                     returnValue = new KeyValuePair<Int64, Int64>(transactionId, structureId);
                  }
               }
            }


         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return returnValue;
      }

      public ItemAndPieceType GetItemType(Guid itemId)
      {
         // Other is only a starting value. A successful call always overwrites it, and a failure
         // rethrows, so Other itself is never returned by this path.
         ItemAndPieceType retVal = ItemAndPieceType.Other;
         try
         {
            var database = CreateDatabase();

            using (DbCommand itemCommand = DACHelper.CreateCommand(database, GetItemTypeStoredProc, false))
            {
               // Setup the input parameters
               DACHelper.AddCommandParameter(itemCommand, "@ItemsID", DbType.Guid, itemId);

               // Setup the Output parameter
               DbParameter outputParameter = DACHelper.AddCommandParameter(itemCommand, "@ItemType", DbType.Byte);
               // The item type comes from the procedure's RETURN value, not a result set, so the
               // batch assigns it to @ItemType, which is bound as an output parameter.
               outputParameter.Direction = ParameterDirection.Output;

               ExecuteNonQuery(database, itemCommand);

               // GetParameterValue returns object, so the value is unboxed as Byte and then
               // converted to the enum. Unboxing requires the boxed value to be exactly a byte.
               retVal = (ItemAndPieceType) (Byte) (database.GetParameterValue(itemCommand, "@ItemType"));
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return retVal;
      }

      #region IEntityCreator implementation

      /// <summary>
      /// Generic creation is refused: any caller that reaches this gets an Exception whose message
      /// names the item-specific DACs to use instead.
      /// </summary>
      public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
      {
         throw new Exception("Entities should be created using specific DACs (ComponentItemDAC, IndividualItemDAC, etc).");
      }

      #endregion

      #region IChildrenOfMasterContainerDAC implementation

      /// <summary>
      /// Returns the same EXEC text for any non-null container type; the type is only checked for
      /// null.
      /// </summary>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         if (masterContainerType is null)
         {
            throw new ArgumentNullException($"Master container type can't be null!");
         }

         return GetItemsByTransactionIdStoredProc;
      }

      /// <summary>
      /// Advances the caller's reader by one row and reads itemType from it, returning null when no
      /// row is left. The reader stays open, positioned on the row that was read, for the caller to
      /// continue.
      /// </summary>
      public ItemAndPieceType? GetItemType(TypedDataReader dataReader)
      {
         if (!dataReader.Read())
         {
            return null;
         }

         return dataReader.GetEnum<ItemAndPieceType>("itemType");
      }
      #endregion

      #region BaseEntitySPDAC implementation

      /// <summary>
      /// Every BaseEntitySPDAC hook from here to the end throws NotSupportedException.
      /// Single-entity queries, inserts and updates of Item through these base class hooks
      /// therefore fail.
      /// </summary>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         throw new NotSupportedException();
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         throw new NotSupportedException();
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Item entity)
      {
         throw new NotSupportedException();
      }

      protected override string GetEntityQueryStatement()
      {
         throw new NotSupportedException();
      }

      protected override string GetIdColumnName()
      {
         throw new NotSupportedException();
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         throw new NotSupportedException();
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Item entity)
      {
         throw new NotSupportedException();
      }

      protected override string GetInsertStatement()
      {
         throw new NotSupportedException();
      }

      protected override string GetUpdateStatement()
      {
         throw new NotSupportedException();
      }

      #endregion
   }
}
