/*
 * Reads and writes the length-cost rows of one material under one cost effective date.
 * SqlEffectiveDate.LoadAllCosts also reads these rows, in the same result set as product costs.
 * SelectAll filters by effective date and material and wraps each row in a LengthCostProvider.
 * Insert and Update always mark the row with the StockLength costing method, which is what makes
 * LoadAllCosts treat those rows as length entries. The writers run only inside a transaction,
 * while SelectAll takes a connection and transaction pair.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlLengthCost
    {
        #region SPROCS
        const string _sprocGetMaterialLengthCosts = "[LormeNix].[Get_MaterialLengthCosts]";
        const string _sprocUpdateMaterialCosts = "[LormeNix].[Update_MaterialCosts]";
        const string _sprocInsertMaterialCosts = "[LormeNix].[Insert_MaterialCosts]";
        const string _sprocDelMaterialCosts = "[LormeNix].[Del_MaterialCosts]";
        #endregion

        /// <summary>
        /// Reads the same columns LoadAllCosts uses for a length entry, so both paths fill the same
        /// LengthCost fields from a given row. Returns an empty list when the material has no rows
        /// for that date.
        /// </summary>
        public static List<ILengthCostProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid costEffectiveDatesId, Guid materialId)
        {
            var list = new List<ILengthCostProvider>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (var command = handle.CreateCommand(_sprocGetMaterialLengthCosts))
                {
                    command.Parameters.Add(new SqlParameter("@CostEffectiveDatesId", costEffectiveDatesId));
                    command.Parameters.Add(new SqlParameter("@MaterialsId", materialId));

                    using (var reader = new LormeNix.Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            var materialCost = new LengthCost(reader.GetGuid("MaterialCostsId"),
                                                            reader.GetFloat("StockLength"),
                                                            (OverLengthOptions)reader.GetByte("LengthInformation"),
                                                            (StockLengthUsageTypes)reader.GetByte("Usage"),
                                                            (float)reader.GetDecimal("Cost"),
                                                            (float)reader.GetDecimal("MaterialPrice"),
                                                            (CostingUnitBaseType)reader.GetByte("BasedUnitsType"),
                                                            reader.GetBoolean("IsUsedForCosting"),
                                                            reader.GetBoolean("IsStocked"));
                            list.Add(new LengthCostProvider(connection, materialCost));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The row is picked by materialCostsId, not by materialCost.Id. StockLength is sent as
        /// Real and read back through GetFloat. Cost and Price are sent as Decimal and read back
        /// with GetDecimal, then cast to float.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCostsId, LengthCost materialCost)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocUpdateMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId", SqlDbType.UniqueIdentifier).Value = materialCostsId;
                    command.Parameters.Add("@Cost", SqlDbType.Decimal).Value = materialCost.Cost;
                    // The costing method is always written as StockLength, so any row updated
                    // here becomes a length cost whatever it held before.
                    command.Parameters.Add("@CostingMethod", SqlDbType.TinyInt).Value = (byte)CostingMethod.StockLength;
                    command.Parameters.Add("@MaterialPrice", SqlDbType.Decimal).Value = materialCost.Price;
                    command.Parameters.Add("@BasedUnitsType", SqlDbType.TinyInt).Value = materialCost.UnitBaseType;
                    command.Parameters.Add("@IsUsedForCosting", SqlDbType.Bit).Value = materialCost.IsUsedForCosting;
                    command.Parameters.Add("@IsStocked", SqlDbType.Bit).Value = materialCost.IsStocked;
                    command.Parameters.Add("@StockLength", SqlDbType.Real).Value = materialCost.StockLength;
                    command.Parameters.Add("@LengthInformation", SqlDbType.TinyInt).Value = materialCost.LengthInfo;
                    command.Parameters.Add("@Usage", SqlDbType.TinyInt).Value = materialCost.Usage;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The row key is the passed LengthCost's own Id, so the caller supplies it. The effective
        /// date and material ids tie the row to the pair that SelectAll and LoadAllCosts filter on.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid costEffectiveDatesId, Guid materialId, LengthCost materialCost)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocInsertMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId", SqlDbType.UniqueIdentifier).Value = materialCost.Id;
                    command.Parameters.Add("@CostEffectiveDatesId", SqlDbType.UniqueIdentifier).Value = costEffectiveDatesId;
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    // Fixed to StockLength so LoadAllCosts and SelectAll read the row back as a
                    // length cost.
                    command.Parameters.Add("@CostingMethod", SqlDbType.TinyInt).Value = (byte)CostingMethod.StockLength;
                    command.Parameters.Add("@Cost", SqlDbType.Decimal).Value = materialCost.Cost;
                    command.Parameters.Add("@BasedUnitsType", SqlDbType.TinyInt).Value = materialCost.UnitBaseType;
                    command.Parameters.Add("@IsUsedForCosting", SqlDbType.Bit).Value = materialCost.IsUsedForCosting;
                    command.Parameters.Add("@IsStocked", SqlDbType.Bit).Value = materialCost.IsStocked;
                    command.Parameters.Add("@StockLength", SqlDbType.Real).Value = materialCost.StockLength;
                    command.Parameters.Add("@LengthInformation", SqlDbType.TinyInt).Value = materialCost.LengthInfo;
                    command.Parameters.Add("@Usage", SqlDbType.TinyInt).Value = materialCost.Usage;
                    command.Parameters.Add("@MaterialPrice", SqlDbType.Decimal).Value = materialCost.Price;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes one length row by key inside the caller's transaction; the delete procedure
        /// takes no date or material id.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialCostsId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocDelMaterialCosts))
                {
                    command.Parameters.Add("@MaterialCostsId", SqlDbType.UniqueIdentifier).Value = materialCostsId;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
