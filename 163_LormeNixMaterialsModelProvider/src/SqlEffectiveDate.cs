/*
 * Stores and loads cost effective dates for a material cost category, and loads every material
 * cost recorded under one date. The list, update, insert and delete methods each call one stored
 * procedure with the ids they need. SelectAll can join a caller's transaction, and the writers
 * always run in one. LoadAllCosts is the heavy reader: it turns one flat result set into a tree of
 * category costs, each holding product costs, each of which may hold length costs. It returns
 * providers bound to the given connection so the loaded values can later be updated.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlEffectiveDate
    {
        #region SPROCS
        const string _sprocGetCostEffectiveDatesByMaterialCostCategoriesId = "[LormeNix].[Get_CostEffectiveDatesByMaterialCostCategoriesId]";
        const string _sprocGetMaterialCostsByCostEffectiveDatesId = "[LormeNix].[Get_MaterialCostsByCostEffectiveDatesId]";
        const string _updateCostEffectiveDatesById = "[LormeNix].[Update_CostEffectiveDatesById]";
        const string _sprocInsertCostEffectiveDates = "[LormeNix].[Insert_CostEffectiveDates]";
        const string _sprocDelCostEffectiveDates = "[LormeNix].[Del_CostEffectiveDates]";
        #endregion

        /// <summary>
        /// Lists a category's dates by the key's EntityID, but the whole key is stored on each
        /// EffectiveDate. The nullable CostEffectiveDates_Id column is passed as the fourth
        /// constructor argument; LoadAllCosts later sends effectiveDate.Identity under a parameter
        /// of that same name.
        /// </summary>
        public static List<IEffectiveDateProvider> SelectAll(TransactionProvider transaction, Connection connection, CostCategoryKey costCategoryKey)
        {
            var list = new List<IEffectiveDateProvider>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (var command = handle.CreateCommand(_sprocGetCostEffectiveDatesByMaterialCostCategoriesId))
                {
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = costCategoryKey.EntityID;

                    using (var reader = new LormeNix.Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            var effectiveDate = new EffectiveDate(reader.GetGuid("CostEffectiveDatesId"),
                                                            costCategoryKey,
                                                            DateTime.SpecifyKind(reader.GetDateTime("EffectiveDate"), DateTimeKind.Local), // SPECIAL HANDLING NEEDED TO ISSUE DATE AS LOCAL.  Default is Utc
                                                          reader.GetNullableInt64("CostEffectiveDates_Id"));

                            list.Add(new EffectiveDateProvider(connection, effectiveDate));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// SqlDbType.Date holds only a calendar date, so any time of day in effectiveDate.DateTime
        /// is not stored.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid costEffectiveDatesId, EffectiveDate effectiveDate)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_updateCostEffectiveDatesById))
                {
                    command.Parameters.Add("@CostEffectiveDatesId", SqlDbType.UniqueIdentifier).Value = costEffectiveDatesId;
                    command.Parameters.Add("@EffectiveDate", SqlDbType.Date).Value = effectiveDate.DateTime;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The date's own Id becomes the row key, and the category id links the row to its parent;
        /// as in Update, the value is sent as a Date.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid materialCostCategoriesId, EffectiveDate effectiveDate)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocInsertCostEffectiveDates))
                {
                    command.Parameters.Add("@CostEffectiveDatesId", SqlDbType.UniqueIdentifier).Value = effectiveDate.Id;
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCostCategoriesId;
                    command.Parameters.Add("@EffectiveDate", SqlDbType.Date).Value = effectiveDate.DateTime;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes one date row by its key.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid costEffectiveDatesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocDelCostEffectiveDates))
                {
                    command.Parameters.Add("@CostEffectiveDatesId", SqlDbType.UniqueIdentifier).Value = costEffectiveDatesId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs with a null transaction, so it reads outside any transaction a caller may have
        /// open. Both the Guid key and the Identity of the date are sent to the procedure.
        /// </summary>
        public static EffectiveDateCosts LoadAllCosts(Connection connection, EffectiveDate effectiveDate)
        {
            var categoryCosts = new EffectiveDateCosts();
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (var command = handle.CreateCommand(_sprocGetMaterialCostsByCostEffectiveDatesId))
                {
                    command.Parameters.Add(new SqlParameter("@CostEffectiveDatesId", effectiveDate.Id));
                    command.Parameters.Add(new SqlParameter("@CostEffectiveDates_Id", effectiveDate.Identity));

                    // Running state for grouping rows: the last category and material seen, and
                    // the containers rows are being added to. Grouping relies on the result set
                    // returning all rows of a category together and, within each category, all
                    // rows of a material together. A category or material that reappears later
                    // would start a second entry.
                    var lastCategoryId = Guid.Empty;
                    MaterialCategoryCosts currentCategory = null;
                    var lastMaterialId = Guid.Empty;

                    ProductLengthCosts productLengthCosts = null;

                    // Normal is only a starting value; it is replaced on the first row of each
                    // material.
                    CostingMethod lastCostingMethod = CostingMethod.Normal;

                    using (var reader = new LormeNix.Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            var miteCategoryId = reader.GetGuid("MaterialCategoriesId");
                            // A new category starts a fresh MaterialCategoryCosts and clears the
                            // material state. As a result, the same material id under two
                            // categories yields two product entries.
                            if (miteCategoryId != lastCategoryId) // can be empty category
                            {
                                lastCategoryId = miteCategoryId;
                                currentCategory = new MaterialCategoryCosts(miteCategoryId);
                                categoryCosts.Add(currentCategory);

                                lastMaterialId = Guid.Empty; // reset the last material id
                                productLengthCosts = null;
                                lastCostingMethod = CostingMethod.Normal;
                            }

                            var materialId = reader.GetGuid("MaterialsId");
                            // The first row of a material builds its ProductCost from that row,
                            // reusing the row's MaterialCostsId as the product cost Id. It also
                            // reads the costing method that decides below whether this material's
                            // rows become length costs.
                            if (materialId != lastMaterialId) // can be an empty category
                            {
                                lastMaterialId = materialId;
                                lastCostingMethod = (CostingMethod)reader.GetByte("CostingMethod");

                                productLengthCosts = new ProductLengthCosts(new ProductCostProvider(connection, effectiveDate.Id, new ProductCost(reader.GetGuid("MaterialCostsId"),
                                                                            miteCategoryId,
                                                                            materialId,
                                                                            lastCostingMethod,
                                                                            (float)reader.GetDecimal("Cost"),
                                                                            (float)reader.GetDecimal("MaterialPrice"),
                                                                            (CostingUnitBaseType)reader.GetByte("BasedUnitsType"),
                                                                            reader.GetBoolean("IsUsedForCosting"),
                                                                            reader.GetBoolean("IsStocked"))));

                                currentCategory.Add(productLengthCosts);
                            }

                            // Only variable-length materials get length costs, and each of their
                            // rows, including the first, becomes one length entry. Normal
                            // materials are expected to give one row each.
                            if(lastCostingMethod == CostingMethod.StockLength)
                            {
                                // Example: rows (C1, M1, StockLength, 6), (C1, M1, StockLength,
                                // 12), (C1, M2, Normal), (C2, M3, Normal) give two categories. C1
                                // holds M1 with length entries for 6 and 12, plus M2 with none,
                                // and C2 holds M3. M1's product cost and its first length entry
                                // share the first row's MaterialCostsId.
                                productLengthCosts.Add(new LengthCostProvider(connection, new LengthCost(reader.GetGuid("MaterialCostsId"),
                                                                    reader.GetFloat("StockLength"),
                                                                    (OverLengthOptions)reader.GetByte("LengthInformation"),
                                                                    (StockLengthUsageTypes)reader.GetByte("Usage"),
                                                                    (float)reader.GetDecimal("Cost"),
                                                                    (float)reader.GetDecimal("MaterialPrice"),
                                                                    (CostingUnitBaseType)reader.GetByte("BasedUnitsType"),
                                                                    reader.GetBoolean("IsUsedForCosting"),
                                                                    reader.GetBoolean("IsStocked"))));
                            }
                        }
                    }
                }
            }

            // An empty result gives an empty EffectiveDateCosts, not null.
            return categoryCosts;
        }
    }
}
