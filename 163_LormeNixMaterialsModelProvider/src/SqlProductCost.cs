/*
 * Reads and writes per-material cost records for one material category and one cost effective date
 * through stored procedures. SelectAll collapses the procedure's rows to one ProductCostProvider
 * per run of a material. For stock-length rows it uses a fresh id with zero cost and price instead
 * of the stored cost values. Update and Insert skip Aggregate costing entirely, and both always
 * send zero for stock length, length information and usage. Delete removes one cost record by id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlProductCost
    {
        #region Constants

        private const string _sprocGetMaterialProductCosts = "[LormeNix].[Get_MaterialProductCosts]";
        private const string _sprocUpdateMaterialCosts = "[LormeNix].[Update_MaterialCosts]";
        private const string _sprocInsertMaterialCosts = "[LormeNix].[Insert_MaterialCosts]";
        private const string _sprocDelMaterialCosts = "[LormeNix].[Del_MaterialCosts]";

        #endregion

        #region Methods

        /// <summary>
        /// Rows must arrive grouped by MaterialsId: only the first row of each run of equal ids is
        /// used and the rest are skipped. A material whose rows are not adjacent therefore yields
        /// more than one entry; for example, rows for A, A, B, A give three providers, for A, B and
        /// A.
        /// </summary>
        public static List<IProductCostProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid materialCategoriesId, Guid costEffectiveDatesId)
        {
            var materialCosts = new List<IProductCostProvider>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialProductCosts))
                {
                    // These two parameters are built from the Guid values, so their SQL types are
                    // inferred rather than set explicitly as in the write methods.
                    command.Parameters.Add(new SqlParameter("@MaterialCategoriesId", materialCategoriesId));
                    command.Parameters.Add(new SqlParameter("@CostEffectiveDatesId", costEffectiveDatesId));

                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        Guid materialId = Guid.Empty;

                        while (reader.Read())
                        {
                            Guid materialIdTest = reader.GetGuid("MaterialsId");

                            if (materialIdTest != materialId)
                            {
                                materialId = materialIdTest;

                                Guid id;
                                float cost;
                                float price;
                                CostingUnitBaseType unitBaseType;

                                // A stock length of 1.5 takes this branch and the row's stored
                                // cost columns are ignored; a length of 0 or below reads them.
                                if (reader.GetFloat("StockLength") > 0.0f) // It is a stock length.
                                {
                                    // A new Guid is made on every load, so the id of a
                                    // stock-length entry is not read from the row and differs from
                                    // one call to the next.
                                    id = Guid.NewGuid();
                                    cost = 0;
                                    price = 0;
                                    unitBaseType = default(CostingUnitBaseType);
                                }
                                else
                                {
                                    id = reader.GetGuid("MaterialCostsId");
                                    // Cost and MaterialPrice are stored as decimals and narrowed
                                    // to float, so values beyond float's precision are rounded;
                                    // for example 1234567.89 is read as 1234567.875.
                                    cost = (Single)reader.GetDecimal("Cost");
                                    price = (Single)reader.GetDecimal("MaterialPrice");
                                    unitBaseType = (CostingUnitBaseType)reader.GetByte("BasedUnitsType");
                                }

                                // CostingMethod, IsUsedForCosting and IsStocked are read from the
                                // row in both branches; only the id, cost, price and unit base
                                // type depend on the stock-length test.
                                materialCosts.Add(new ProductCostProvider(connection, costEffectiveDatesId,
                                    new ProductCost(
                                        id,
                                        materialCategoriesId,
                                        materialIdTest,
                                        (CostingMethod)reader.GetByte("CostingMethod"),cost, price,
                                        unitBaseType,
                                        reader.GetBoolean("IsUsedForCosting"),
                                        reader.GetBoolean("IsStocked"))));
                            }
                        }
                    }
                }
            }

            return materialCosts;
        }

        /// <summary>
        /// Aggregate costs return before any handle is opened, so no row is touched for them.
        /// Otherwise the cost row is rewritten by id with the model's values; the material id and
        /// the effective date are not sent.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCostsId, ProductCost materialCost)
        {
            if (materialCost.CostingMethod == CostingMethod.Aggregate)
            {
                return; //  A linked material always uses its parents existing record.
            }

            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId",      SqlDbType.UniqueIdentifier).Value = materialCostsId;
                    command.Parameters.Add("@Cost",                 SqlDbType.Decimal).Value = materialCost.Cost;
                    command.Parameters.Add("@CostingMethod",        SqlDbType.TinyInt).Value = materialCost.CostingMethod;
                    command.Parameters.Add("@MaterialPrice",        SqlDbType.Decimal).Value = materialCost.Price;
                    command.Parameters.Add("@BasedUnitsType",       SqlDbType.TinyInt).Value = materialCost.UnitBaseType;
                    command.Parameters.Add("@IsUsedForCosting",     SqlDbType.Bit).Value = materialCost.IsUsedForCosting;
                    command.Parameters.Add("@IsStocked",            SqlDbType.Bit).Value = materialCost.IsStocked;
                    // Stock length, length information and usage are set to zero on every update,
                    // whatever the stored row held.
                    command.Parameters.Add("@StockLength",          SqlDbType.Real).Value = 0;
                    command.Parameters.Add("@LengthInformation",    SqlDbType.TinyInt).Value = 0;
                    command.Parameters.Add("@Usage",                SqlDbType.TinyInt).Value = 0;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Aggregate costs are skipped here as in Update, so no cost row of their own is inserted
        /// for them. The model's Id becomes the row key, and the effective date comes from the
        /// caller, not the model.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid costEffectiveDatesId, ProductCost materialCost)
        {
            if (materialCost.CostingMethod == CostingMethod.Aggregate)
            {
                return; //  A linked material always uses its parents existing record.
            }

            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId",      SqlDbType.UniqueIdentifier).Value = materialCost.Id;
                    command.Parameters.Add("@CostEffectiveDatesId", SqlDbType.UniqueIdentifier).Value = costEffectiveDatesId;
                    command.Parameters.Add("@MaterialsId",          SqlDbType.UniqueIdentifier).Value = materialCost.MaterialId;
                    command.Parameters.Add("@CostingMethod",        SqlDbType.TinyInt).Value = materialCost.CostingMethod;
                    command.Parameters.Add("@Cost",                 SqlDbType.Decimal).Value = materialCost.Cost;
                    command.Parameters.Add("@BasedUnitsType",       SqlDbType.TinyInt).Value = materialCost.UnitBaseType;
                    command.Parameters.Add("@IsUsedForCosting",     SqlDbType.Bit).Value = materialCost.IsUsedForCosting;
                    command.Parameters.Add("@IsStocked",            SqlDbType.Bit).Value = materialCost.IsStocked;
                    command.Parameters.Add("@StockLength",          SqlDbType.Real).Value = 0;
                    command.Parameters.Add("@LengthInformation",    SqlDbType.TinyInt).Value = 0;
                    command.Parameters.Add("@Usage",                SqlDbType.TinyInt).Value = 0;
                    command.Parameters.Add("@MaterialPrice",        SqlDbType.Decimal).Value = materialCost.Price;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Unlike Update and Insert, this has no Aggregate check: it deletes whatever record the id
        /// names.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialCostsId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocDelMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId", SqlDbType.UniqueIdentifier).Value = materialCostsId;

                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

    }
}
