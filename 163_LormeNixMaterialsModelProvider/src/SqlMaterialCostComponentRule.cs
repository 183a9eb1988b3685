/*
 * Reads and writes the cost-component rules of a material cost scheme through stored procedures,
 * one command per call. SelectAll reads on a plain connection handle with no transaction and wraps
 * each row in a MaterialCostComponentRuleProvider bound to that connection. Update, Insert, Delete
 * and DeleteAll each take a TransactionProvider and run a single non-query on a handle made from
 * it. The scheme id travels under the @RoundingWastageSchemesId parameter name for select and
 * insert, but under @SchemesId for DeleteAll.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

#endregion

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMaterialCostComponentRule
    {
        #region Constants

        /// <summary>
        /// Stored-procedure names; each method passes one of them to handle.CreateCommand.
        /// </summary>
        private const string _sprocGetMaterialCostComponentRulesBySchemeId = "[LormeNix].[Get_MaterialCostSchemeComponentRulesBySchemeId]";
        private const string _sprocUpdateMaterialCostComponentRules = "[LormeNix].[Update_MaterialCostSchemeComponentRules]";
        private const string _sprocInsertMaterialCostComponentRules = "[LormeNix].[Insert_MaterialCostSchemeComponentRules]";
        private const string _sprocDeleteMaterialCostComponentRules = "[LormeNix].[Del_MaterialCostSchemeComponentRules]";
        private const string _sprocDelRulesByParent                 = "[LormeNix].[Del_MaterialCostSchemeComponentRulesBySchemesId]";

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty list when no rows come back; otherwise the list keeps the row order the
        /// procedure returns.
        /// </summary>
        public static List<IMaterialCostComponentRuleProvider> SelectAll(Connection connection, Guid materialCostSchemesId)
        {
            var materialCostComponentRules = new List<IMaterialCostComponentRuleProvider>();

            using (Connection.Handle handle = connection.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCostComponentRulesBySchemeId))
                {
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = materialCostSchemesId;

                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // ProductType is stored as a byte and cast straight to
                            // CostConsumptionProductType, so a stored value with no matching enum
                            // member still yields an enum value rather than an error. The IsHidden
                            // column fills the fourth constructor argument, and the write methods
                            // send rule.IsObsolete back to the same @IsHidden parameter.
                            var scheme = new MaterialCostComponentRule(reader.GetGuid("MaterialCostSchemeRulesId"),
                                                                       (LormeNix.Materials.Common.CostConsumptionProductType)reader.GetByte("ProductType"),
                                                                       reader.GetGuid("MaterialCostCategoriesId"),
                                                                       reader.GetBoolean("IsHidden"));

                            // Each provider holds the connection passed in, not the handle, which
                            // is disposed when this method returns.
                            materialCostComponentRules.Add(new MaterialCostComponentRuleProvider(connection, scheme));
                        }
                    }
                }
            }

            return materialCostComponentRules;
        }

        /// <summary>
        /// Only the cost category and the hidden flag are sent, keyed by the id argument rather
        /// than rule.Id. A changed ProductType on the rule is therefore not written by this method.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCostComponentRulesId, MaterialCostComponentRule rule)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateMaterialCostComponentRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = materialCostComponentRulesId;
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value = rule.MaterialCostCategoryId;
                    command.Parameters.Add("@IsHidden", SqlDbType.Bit).Value = rule.IsObsolete;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The rule's own Id becomes the new row's key, so handling a second insert with the same
        /// Id is left to the procedure. The scheme id comes from the caller, not from the rule.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid materialCostSchemesId, MaterialCostComponentRule rule)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertMaterialCostComponentRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value   = materialCostSchemesId;
                    command.Parameters.Add("@ProductType",              SqlDbType.TinyInt).Value            = rule.ProductType;
                    command.Parameters.Add("@MaterialCostCategoriesId", SqlDbType.UniqueIdentifier).Value   = rule.MaterialCostCategoryId;
                    command.Parameters.Add("@IsHidden",                 SqlDbType.Bit).Value                = rule.IsObsolete;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes a single rule by its id, whereas DeleteAll below removes every rule of one
        /// scheme in one call.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialCostComponentRulesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocDeleteMaterialCostComponentRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = materialCostComponentRulesId;

                    command.ExecuteNonQuery();
                }
            }
        }

        public static void DeleteAll(TransactionProvider transaction, Guid schemeId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocDelRulesByParent))
                {
                    command.Parameters.Add("@SchemesId", SqlDbType.UniqueIdentifier).Value = schemeId;
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

    }
}
