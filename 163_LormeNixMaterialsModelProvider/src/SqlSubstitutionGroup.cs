/*
 * Reads and updates substitution groups through three stored procedures. Each method opens a
 * Connection.Handle and builds a stored-procedure command from it. Given a transaction, the handle
 * reuses that transaction's connection and SqlTransaction; given null, it opens its own
 * connection, which closes when the handle is disposed. Read turns one result row into a
 * SubstitutionGroup with its category and wraps it in a provider bound to the Connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.DAC;
using System.Data.SqlClient;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlSubstitutionGroup
    {
        private const string _sprocGetMMSSubstitutionCategoriesByBlocksId =
            "[LormeNix].[Get_SubstitutionCategoriesByBlocksId]";
        private const string _sprocGetSubstitutionCategoriesById =
            "[LormeNix].[Get_SubstitutionCategoriesById]";
        private const string _sprocUpdateBlockSubstitutionCategories =
            "[LormeNix].[Update_BlockSubstitutionCategories]";

        /// <summary>
        /// Column names must match the procedure's result set; the group id, the category id and
        /// name, and the check-stock flag all come from a single row.
        /// </summary>
        private static SubstitutionGroupProvider Read(TypedDataReader reader, Connection connection)
        {
            var substitutionGroup = new SubstitutionGroup(
                reader.GetGuid("BlockSubstitutionCategoriesId"),
                new SubstitutionCategory(
                    reader.GetGuid("SubstitutionCategoriesid"),
                    reader.GetString("CategoryName")),
                reader.GetBoolean("IsCheckStock"));

            return new SubstitutionGroupProvider(connection, substitutionGroup);
        }

        /// <summary>
        /// A null transaction is allowed and makes the handle open its own connection. No rows
        /// yields an empty list. The final Cast is needed because a
        /// List&lt;SubstitutionGroupProvider&gt; cannot be returned as a
        /// List&lt;ISubstitutionGroupProvider&gt;.
        /// </summary>
        public static List<ISubstitutionGroupProvider> SelectAll(TransactionProvider transaction,
            Connection connection, Guid blockId)
        {
            var providers = new List<SubstitutionGroupProvider>();
            using (var handle = connection.CreateHandle(transaction))
            using (var command = handle.CreateCommand(_sprocGetMMSSubstitutionCategoriesByBlocksId))
            {
                command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;

                // The reader is disposed before the command and the handle, so the connection is
                // released only after reading ends.
                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                    while (reader.Read())
                        providers.Add(Read(reader, connection));
            }

            return providers.Cast<ISubstitutionGroupProvider>().ToList();
        }

        /// <summary>
        /// Always runs without a transaction. Every row is read but only the first is returned;
        /// with no rows the result is null.
        /// </summary>
        public static SubstitutionGroupProvider Select(Connection connection, Guid substitutionGroupId)
        {
            var providers = new List<SubstitutionGroupProvider>();
            using (var handle = connection.CreateHandle(null))
            using (var command = handle.CreateCommand(_sprocGetSubstitutionCategoriesById))
            {
                command.Parameters.Add("@SubstitutionGroupId", SqlDbType.UniqueIdentifier).
                    Value = substitutionGroupId;

                using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                    while (reader.Read())
                        providers.Add(Read(reader, connection));
            }
            
            return providers.FirstOrDefault();
        }

        /// <summary>
        /// Only the id and IsCheckStock are sent, so category changes on substitutionGroup are not
        /// written. The transaction must be non-null, and nothing is committed here.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid substitutionGroupId,
            SubstitutionGroup substitutionGroup)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocUpdateBlockSubstitutionCategories))
            {
                command.Parameters.Add("@BlockSubstitutionCategoriesId", SqlDbType.UniqueIdentifier).
                    Value = substitutionGroupId;
                command.Parameters.Add("@isCheckStock", SqlDbType.Bit).
                    Value = substitutionGroup.IsCheckStock;

                command.ExecuteNonQuery();
            }
        }
    }
}
