/*
 * Reads and writes application categories through stored procedures run on a Connection.Handle.
 * Reads turn each row into an ApplicationCategory wrapped in an ApplicationCategoryProvider bound
 * to the given connection, or they return plain id lists. Writes take a TransactionProvider and
 * run on a handle it creates. Optional parent and substitution ids equal to Guid.Empty are sent as
 * database null on update and are left out entirely on insert. Delete first clears the category's
 * material rows, then removes the category, both inside the caller's transaction.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlApplicationCategory
    {
        static readonly String _sprocGetApplicationCategories = "[LormeNix].[Get_ApplicationCategories]";
        static readonly String _sprocUpdateApplicationCategories = "[LormeNix].[Update_ApplicationCategories]";
        static readonly String _sprocInsertApplicationCategories = "[LormeNix].[Insert_ApplicationCategories]";
        static readonly String _sqlDelApplicationCategories = "[LormeNix].[Del_ApplicationCategories]";
        static readonly String _sprocGetMMSApplicationMaterialCategoriesByMaterialCategoriesId = "[LormeNix].[Get_ApplicationMaterialCategoriesByMaterialCategoriesId]";

        /// <summary>
        /// The transaction goes to connection.CreateHandle, while each returned provider keeps the
        /// connection itself.
        /// </summary>
        public static List<IApplicationCategoryProvider> SelectAll(TransactionProvider transaction, Connection connection)
        {
            var applicationCategories = new List<IApplicationCategoryProvider>();
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetApplicationCategories))
                {
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), false))
                    {
                        while (reader.Read())
                        {
                            // One provider per row, in the order the procedure returns them. Nine
                            // columns feed the ApplicationCategory constructor by position.
                            applicationCategories.Add(new ApplicationCategoryProvider(connection, new ApplicationCategory(
                                    reader.GetGuid("ApplicationCategoriesId"), reader.GetString("ApplicationCategoryName"),
                                    reader.GetString("Description"), reader.GetString("Note"), reader.GetBoolean("IsUserDefined"), reader.GetGuid("ParentApplicationCategoriesId"),
                                    reader.GetGuid("SubstitutionCategoriesId"), reader.GetByte("SortType"), reader.GetBoolean("RequiresMaterial"))));
                        }
                    }
                }
            }
            return applicationCategories;
        }

        public static List<Guid> SelectByMaterialCategory(Connection connection, Guid matCatId)
        {
            List<Guid> type = new List<Guid>();
            // No transaction is supplied for this read, unlike SelectAll.
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMMSApplicationMaterialCategoriesByMaterialCategoriesId))
                {
                    command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = matCatId;
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), false))
                    {
                        while (reader.Read())
                        {
                            // Ids are appended as read, so repeats are kept.
                            // SqlApplicationMaterialCategory.Select calls the same procedure but
                            // collects into a HashSet.
                            type.Add(reader.GetGuid("ApplicationCategoriesId"));
                        }
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Writes appCat's values to the row named by applicationCategoriesId. The id inside appCat
        /// is not used, so the caller chooses which row is written.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid applicationCategoriesId, Model.ApplicationCategory appCat)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateApplicationCategories))
                {
                    command.Parameters.Add("@ApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = applicationCategoriesId;
                    command.Parameters.Add("@ApplicationCategoryName", SqlDbType.NVarChar).Value = appCat.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", appCat.Description);
                    SqlHelper.AddParam(command.Parameters, "@Note", appCat.Note);
                    command.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = appCat.IsUserDefined;
                    // Guid.Empty means "none" and is sent as DBNull. The cast to object gives both
                    // branches of the conditional a common type.
                    command.Parameters.Add("@ParentApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = appCat.Parent != Guid.Empty ? appCat.Parent : (object)DBNull.Value;
                    command.Parameters.Add("@SubstitutionCategoriesid", SqlDbType.UniqueIdentifier).Value = appCat.SubstitutionCategoryId != Guid.Empty ? appCat.SubstitutionCategoryId : (object)DBNull.Value;
                    command.Parameters.Add("@SortType", SqlDbType.TinyInt).Value = appCat.SortType;
                    command.ExecuteNonQuery();
                }
            }
        }

        public static void Insert(TransactionProvider transaction, ApplicationCategory appCat)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertApplicationCategories))
                {
                    command.Parameters.Add("@ApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = appCat.Id;
                    command.Parameters.Add("@ApplicationCategoryName", SqlDbType.NVarChar).Value = appCat.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", appCat.Description);
                    SqlHelper.AddParam(command.Parameters, "@Note", appCat.Note);
                    command.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = appCat.IsUserDefined;
                    // Unlike Update, an empty optional id adds no parameter at all, so the
                    // procedure receives no value for it.
                    if (appCat.Parent != Guid.Empty)
                    {
                        command.Parameters.Add("@ParentApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = appCat.Parent;
                    }
                    if (appCat.SubstitutionCategoryId != Guid.Empty)
                    {
                        command.Parameters.Add("@SubstitutionCategoriesid", SqlDbType.UniqueIdentifier).Value = appCat.SubstitutionCategoryId;
                    }
                    command.Parameters.Add("@SortType", SqlDbType.TinyInt).Value = appCat.SortType;
                    command.ExecuteNonQuery();
                }
            }
        }

        public static void Delete(TransactionProvider transaction, Guid applicationCategoriesId)
        {
            // Runs first and in the same transaction, so the category's material rows are gone
            // before the category row is deleted.
            SqlApplicationMaterial.CleanMaterials(transaction, applicationCategoriesId);
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sqlDelApplicationCategories))
                {
                    command.Parameters.Add("@ApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = applicationCategoriesId;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
