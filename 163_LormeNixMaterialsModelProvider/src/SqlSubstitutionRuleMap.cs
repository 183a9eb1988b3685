/*
 * Loads, for one substitution category, a map from each category-rule link id to the substitution
 * rule it points at.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSubstitutionRuleMap
    {
        private const string _sprocGetSubstitutionRuleMap =
            "[LormeNix].[Get_SubstitutionRuleCategoryRuleMapBySubstitutionCategoriesId]";
        public static Dictionary<Guid, Guid> GetSubstitutionRuleMap(
            TransactionProvider transaction, Connection connection, Guid subCatId)
        {
            //key=SubstitutionCategoryRulesId, value=SubstitutionRulesId
            var subRuleMap = new Dictionary<Guid, Guid>();

            using (var handle = connection.CreateHandle(transaction))
            using (var command = handle.CreateCommand(_sprocGetSubstitutionRuleMap))
            {
                command.Parameters.Add(new SqlParameter("@SubstitutionCategoriesid", subCatId));
                // Dictionary.Add throws ArgumentException if the procedure returns the same
                // SubstitutionCategoryRulesId twice; with no rows the map is empty, and a null
                // transaction makes the handle open its own connection.
                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                    while (reader.Read())
                        subRuleMap.Add(reader.GetGuid("SubstitutionCategoryRulesId"), reader.GetGuid("SubstitutionRulesId"));
            }
            return subRuleMap;
        }
    }
}
