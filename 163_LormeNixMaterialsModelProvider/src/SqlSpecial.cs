/*
 * Wraps five stored procedures of the LormeNix schema in static methods. Each method opens a
 * handle from the given Connection and builds a command for one procedure name. It then either
 * reads every row into a list or, for the cost-category check, runs the procedure only for its
 * outcome. Handles, commands and readers are nested in using blocks, so they are disposed in
 * reverse order even when reading throws. Results are fully built before returning, so callers
 * never hold an open reader. Methods that take a TransactionProvider pass it to CreateHandle; the
 * others pass null.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSpecial
    {
        private const string _sprocGetFacilityDefaultsByRoundingWastageSchemesId = "[LormeNix].[Get_FacilityDefaultsByRoundingWastageSchemesId]";
        private const string _sprocGetRequiredApplicationCategories = "[LormeNix].[Get_RequiredApplicationCategories]";
        private const string _sprocGetSubstitutionRules = "[LormeNix].[Get_SubstitutionRules]";
        private const string _sprocGetConsiderFacilities = "[LormeNix].[Get_ConsiderFacilities]";
        private const string _sprocCheckInUseMaterialCostCategories = "[LormeNix].[Check_InUseMaterialCostCategories]";

        /// <summary>
        /// Reads columns by position, so the procedure must return the facility id first and the
        /// text second. No rows yields an empty list.
        /// </summary>
        public static List<System.Tuple<System.Guid, string>> GetMaterialSchemeFacilityDefaults(Connection connection, System.Guid schemeId)
        {
            List<System.Tuple<System.Guid, string>> nameList = new List<System.Tuple<System.Guid, string>>();

            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(SqlSpecial._sprocGetFacilityDefaultsByRoundingWastageSchemesId))
                {
                    // The parameter type is set explicitly here, while the other methods let
                    // SqlParameter infer it from the Guid value.
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = (object) schemeId;
                    using (Infrastructure.DAC.TypedDataReader dataReader = new Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (dataReader.Read())
                            nameList.Add(new System.Tuple<System.Guid, string>(dataReader.GetGuid(0), dataReader.GetString(1)));
                    }
                }
            }

            return nameList;
        }

        /// <summary>
        /// Pairs each category id with its type byte, both read by column name. Duplicate ids are
        /// kept, since the result is a list, not a dictionary.
        /// </summary>
        public static IEnumerable<KeyValuePair<System.Guid, byte>> GetRequiredApplicationCategories(TransactionProvider transaction, Connection connection)
        {
            List<KeyValuePair<System.Guid, byte>> keyValuePairList = new List<KeyValuePair<System.Guid, byte>>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRequiredApplicationCategories))
                {
                    using (Infrastructure.DAC.TypedDataReader dataReader = new Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (dataReader.Read())
                            keyValuePairList.Add(new KeyValuePair<System.Guid, byte>(dataReader.GetGuid("ApplicationCategoriesId"), dataReader.GetByte("ApplicationCategoryType")));
                    }
                }
            }

            return (IEnumerable<KeyValuePair<System.Guid, byte>>) keyValuePairList;
        }

        /// <summary>
        /// Builds one SubstitutionRule per row from its id, name and description columns.
        /// </summary>
        public static IEnumerable<SubstitutionRule> GetSubstitutionRules(Connection connection)
        {
            List<SubstitutionRule> substitutionRuleList = new List<SubstitutionRule>();

            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetSubstitutionRules))
                {
                    using (Infrastructure.DAC.TypedDataReader dataReader = new Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (dataReader.Read())
                            substitutionRuleList.Add(new SubstitutionRule(dataReader.GetGuid("SubstitutionRulesId"), dataReader.GetString("RuleName"), dataReader.GetString("RuleDescription")));
                    }
                }
            }

            return (IEnumerable<SubstitutionRule>) substitutionRuleList;
        }

        public static List<System.Guid> GetConsiderFacilities(Connection connection, System.Guid considerGroupId)
        {
            List<System.Guid> guidList = new List<System.Guid>();

            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetConsiderFacilities))
                {
                    // The type of @ConsiderListsId is inferred from the Guid value.
                    command.Parameters.Add(new SqlParameter("@ConsiderListsId", considerGroupId));
                    using (Infrastructure.DAC.TypedDataReader dataReader = new Infrastructure.DAC.TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (dataReader.Read())
                            guidList.Add(dataReader.GetGuid("FacilitiesId"));
                    }
                }
            }

            return guidList;
        }

        /// <summary>
        /// Returns true only when the check procedure runs without any exception. The scalar result
        /// is discarded, so an in-use category must be signalled by the procedure raising an error.
        /// Any exception, including connection failures, yields false with its message in error.
        /// </summary>
        public static bool CanMaterialCostCategoryBeDeleted(TransactionProvider transaction, Connection connection, System.Guid costCategoryId, out string error)
        {
            bool flag = true;
            // error stays null on success; an out parameter must be assigned before the method
            // returns.
            error = (string) null;
            try
            {
                using (Connection.Handle handle = connection.CreateHandle(transaction))
                {
                    using (SqlCommand command = handle.CreateCommand(_sprocCheckInUseMaterialCostCategories))
                    {
                        command.Parameters.Add(new SqlParameter("@MaterialCostCategoriesId", costCategoryId));
                        command.ExecuteScalar();
                    }
                }
            }
            catch (System.Exception ex)
            {
                flag = false;
                error = ex.Message;
            }
            return flag;
        }
    }
}
