/*
 * Reads and writes material cost categories through four stored procedures, one per operation.
 * SelectAll lists the categories of one block and wraps each row in a CostCategoryProvider bound
 * to the given connection. SelectAll accepts a transaction so it can run inside one, while Update,
 * Insert and Delete always take their handle from the transaction. Each method opens its handle
 * and command in using blocks, so both are disposed even when the call throws.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlCostCategory
    {
        #region SPROCS
        /// <summary>
        /// Schema-qualified procedure names; each is used by exactly one method below.
        /// </summary>
        static readonly string _sprocGetMaterialCostCategoriesByBlockId = "[LormeNix].[Get_MaterialCostCategoriesByBlockId]";
        static readonly string _sprocUpdateMaterialCostCategories = "[LormeNix].[Update_MaterialCostCategories]";
        static readonly string _sprocInsertMaterialCostCategories = "[LormeNix].[Insert_MaterialCostCategories]";
        static readonly string _sprocDelMaterialCostCategories = "[LormeNix].[Del_MaterialCostCategories]";
        #endregion

        /// <summary>
        /// Returns an empty list when the block has no categories. The block id on each
        /// CostCategory comes from the argument, not from the row, so every item carries the id
        /// that was asked for.
        /// </summary>
        public static List<ICostCategoryProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blockId)
        {
            var list = new List<ICostCategoryProvider>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (var command = handle.CreateCommand(_sprocGetMaterialCostCategoriesByBlockId))
                {
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;                    

                    using (var reader = new LormeNix.Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            list.Add(new CostCategoryProvider(connection,
                                new CostCategory(reader.GetGuid("MaterialCostCategoriesId"),
                                                            blockId,
                                                            reader.GetString("MaterialCostCategoryName"),
                                                            reader.GetString("Description"),
                                                            reader.GetString("Note"),
                                                            reader.GetBoolean("IsDefault"))
                                                            ));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The key is passed separately from costCat, so the row updated is the one named by
        /// materialCostCategoriesId, whatever Id costCat holds. Description and Note go through
        /// SqlHelper.AddParam rather than a typed Add.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCostCategoriesId, CostCategory costCat)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocUpdateMaterialCostCategories))
                {
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCostCategoriesId;
                    command.Parameters.Add("@MaterialCostCategoryName", SqlDbType.NVarChar).Value = costCat.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", costCat.Description);
                    SqlHelper.AddParam(command.Parameters, "@Note", costCat.Note);
                    command.Parameters.Add("@isDefault", SqlDbType.Bit).Value = costCat.IsDefault;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The new row's key is costCat.Id, so the caller creates the Guid before inserting;
        /// blocksId links the category to its block.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid blocksId, CostCategory costCat)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocInsertMaterialCostCategories))
                {
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = costCat.Id;
                    command.Parameters.Add("@MaterialCostCategoryName", SqlDbType.NVarChar).Value = costCat.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", costCat.Description);
                    SqlHelper.AddParam(command.Parameters, "@Note", costCat.Note);
                    command.Parameters.Add("@isDefault", SqlDbType.Bit).Value = costCat.IsDefault;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes one category by key; the procedure receives no other value.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialCostCategoriesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocDelMaterialCostCategories))
                {
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCostCategoriesId;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
