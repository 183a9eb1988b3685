/*
 * Stores the material-category rules of a material cost scheme through stored procedures, keyed by
 * material category where the component rules use product type. SelectAll opens its own handle on
 * the given connection with no transaction and turns each row into a
 * MaterialCostMaterialCategoryRuleProvider that shares that connection. The update, insert and
 * delete methods each run one non-query on a handle created from the caller's TransactionProvider.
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
    internal static class SqlMaterialCostMaterialCategoryRule
    {
        #region Constants

        private const string _sprocGetMaterialCostMaterialCategoryRulesBySchemeId = "[LormeNix].[Get_MaterialCostSchemeMaterialCategoryRulesBySchemeId]";
        private const string _sprocUpdateMaterialCostMaterialCategoryRules        = "[LormeNix].[Update_MaterialCostSchemeMaterialCategoryRules]";
        private const string _sprocInsertMaterialCostMaterialCategoryRules        = "[LormeNix].[Insert_MaterialCostSchemeMaterialCategoryRules]";
        private const string _sprocDeleteMaterialCostMaterialCategoryRules        = "[LormeNix].[Del_MaterialCostSchemeMaterialCategoryRules]";
        private const string _sprocDelRulesByParent                               = "[LormeNix].[Del_MaterialCostSchemeMaterialCategoryRulesBySchemesId]";

        #endregion

        #region Methods

        /// <summary>
        /// Yields an empty list when the scheme has no rules; nothing is cached, so each call
        /// queries again.
        /// </summary>
        public static List<IMaterialCostMaterialCategoryRuleProvider> SelectAll(Connection connection, Guid materialCostSchemesId)
        {
            var materialCostRules = new List<IMaterialCostMaterialCategoryRuleProvider>();

            using (Connection.Handle handle = connection.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCostMaterialCategoryRulesBySchemeId))
                {
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = materialCostSchemesId;

                    using (TypedDataReader dataReader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (dataReader.Read())
                        {
                            // Rows map by column name: MaterialCategoriesId becomes the rule's
                            // material category and MaterialCostCategoriesId its cost category.
                            // Both are Guids, so if the procedure swapped the two columns the ids
                            // would be crossed with no error.
                            var scheme = new MaterialCostMaterialCategoryRule(dataReader.GetGuid("MaterialCostSchemeRulesId"),
                                                                              dataReader.GetGuid("MaterialCategoriesId"),
                                                                              dataReader.GetGuid("MaterialCostCategoriesId"),
                                                                              dataReader.GetBoolean("IsHidden"));

                            // Providers are bound to the connection argument, so they can outlive
                            // the handle disposed at the end of this method.
                            materialCostRules.Add(new MaterialCostMaterialCategoryRuleProvider(connection, scheme));
                        }
                    }
                }
            }

            return materialCostRules;
        }

        /// <summary>
        /// Sends only the cost category id and the hidden flag, keyed by the id argument. The
        /// rule's MaterialCategoryId and its own Id are not sent, so a changed material category is
        /// not written here.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCostMaterialCategoryRulesId, MaterialCostMaterialCategoryRule rule)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateMaterialCostMaterialCategoryRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = materialCostMaterialCategoryRulesId;
                    command.Parameters.Add("@MaterialCostCategoriesId",  SqlDbType.UniqueIdentifier).Value = rule.MaterialCostCategoryId;
                    // The model's IsObsolete is the value stored in the IsHidden column, both here
                    // and in Insert.
                    command.Parameters.Add("@IsHidden",                  SqlDbType.Bit).Value              = rule.IsObsolete;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The caller supplies the owning scheme id. The rule supplies its own Id as the new row
        /// key, plus both category ids and the hidden flag.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid materialCostSchemesId, MaterialCostMaterialCategoryRule rule)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertMaterialCostMaterialCategoryRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = rule.Id;
                    command.Parameters.Add("@RoundingWastageSchemesId",  SqlDbType.UniqueIdentifier).Value = materialCostSchemesId;
                    command.Parameters.Add("@MaterialCategoriesId",      SqlDbType.UniqueIdentifier).Value = rule.MaterialCategoryId;
                    command.Parameters.Add("@MaterialCostCategoriesId",  SqlDbType.UniqueIdentifier).Value = rule.MaterialCostCategoryId;
                    command.Parameters.Add("@IsHidden",                  SqlDbType.Bit).Value              = rule.IsObsolete;

                    command.ExecuteNonQuery();
                }
            }
        }

        public static void Delete(TransactionProvider transaction, Guid materialCostMaterialCategoryRulesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocDeleteMaterialCostMaterialCategoryRules))
                {
                    command.Parameters.Add("@MaterialCostSchemeRulesId", SqlDbType.UniqueIdentifier).Value = materialCostMaterialCategoryRulesId;

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes every rule of the given scheme with one procedure call; rule providers obtained
        /// earlier from SelectAll are not touched by it.
        /// </summary>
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
