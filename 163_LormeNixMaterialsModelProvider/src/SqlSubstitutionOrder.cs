/*
 * Reads the ordered substitution rules of one substitution group and updates a rule's position and
 * active flag, using the same handle-then-command pattern as the group helper. Each row becomes a
 * SubstitutionOrder that holds its nested SubstitutionRule and is wrapped in a provider bound to
 * the given Connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.DAC;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSubstitutionOrder
    {
        private const string _sprocGetMMSSubstitutionRulesByBlockSubstitutionCategoriesId =
            "[LormeNix].[Get_SubstitutionRulesByBlockSubstitutionCategoriesId]";
        private const string _sprocUpdateBlockSubstitutionCategoryRules =
            "[LormeNix].[Update_BlockSubstitutionCategoryRules]";

        /// <summary>
        /// substitutionTypeId is the owning group's id, as SubstitutionGroupProvider passes it.
        /// Rows keep the order in which the procedure returns them; nothing is sorted here, and an
        /// empty result gives an empty list.
        /// </summary>
        public static List<ISubstitutionOrderProvider> SelectAll(TransactionProvider transaction,
            Connection connection, Guid substitutionTypeId)
        {
            var providers = new List<SubstitutionOrderProvider>();
            using (var handle = connection.CreateHandle(transaction))
            using (var command = handle.CreateCommand(_sprocGetMMSSubstitutionRulesByBlockSubstitutionCategoriesId))
            {
                command.Parameters.Add("@BlockSubstitutionCategoriesId", SqlDbType.UniqueIdentifier).Value = substitutionTypeId;

                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                    while (reader.Read())
                    {
                        // RuleOrder is read as a byte, so positions range from 0 to 255, matching
                        // the TinyInt parameter that Update writes back.
                        var substitutionOrder = new SubstitutionOrder(
                            reader.GetGuid("BlockSubstitutionCategoryRulesId"),
                            new SubstitutionRule(
                                reader.GetGuid("SubstitutionRulesId"),
                                reader.GetString("RuleName"),
                                reader.GetString("RuleDescription")),
                            reader.GetByte("RuleOrder"),
                            reader.GetBoolean("IsActive"));

                        providers.Add(new SubstitutionOrderProvider(connection, substitutionOrder));
                    }
            }

            return providers.Cast<ISubstitutionOrderProvider>().ToList();
        }

        /// <summary>
        /// Sends only the order and the active flag for the row named by substitutionOrderId; the
        /// rule itself is not changed. Requires a live transaction, which the caller commits.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid substitutionOrderId,
            SubstitutionOrder substitutionOrder)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocUpdateBlockSubstitutionCategoryRules))
            {
                command.Parameters.Add("@BlockSubstitutionCategoryRulesId", SqlDbType.UniqueIdentifier).
                    Value = substitutionOrderId;
                command.Parameters.Add("@RuleOrder", SqlDbType.TinyInt).
                    Value = substitutionOrder.Order;
                command.Parameters.Add("@IsActive", SqlDbType.Bit).
                    Value = substitutionOrder.IsActive;

                command.ExecuteNonQuery();
            }
        }

        public static void Insert(TransactionProvider transaction, SubstitutionOrder substitutionOrder)
        {
            throw new DataException("NotImplementedException(TODO)");
        }

        public static void Delete(TransactionProvider transaction, Guid id)
        {
            throw new DataException("NotImplementedException(TODO)");
        }

        public static void DeleteAll(TransactionProvider transaction, Guid idOwner)
        {
            throw new DataException("NotImplementedException(TODO)");
        }
    }
}
