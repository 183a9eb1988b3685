/*
 * Reads and replaces the set of materials assigned to one application category within one material
 * category. Select collects distinct MaterialsId values into a HashSet and wraps them, with the
 * material category id, in a MaterialCategoryApplicationProvider. Update deletes the existing rows
 * for the category pair and then inserts one row per material id, both on the caller's transaction
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMaterialCategoryApplication
    {
        private const string _sprocGetMMSApplicationMaterials = "[LormeNix].[Get_ApplicationMaterials]";
        private const string _sprocInsertApplicationMaterials = "[LormeNix].[Insert_ApplicationMaterials]";
        private const string _sprocDelApplicationMaterialsByFKs = "[LormeNix].[Del_ApplicationMaterialsByFKs]";

        /// <summary>
        /// Select the Application Materials for a given Application/Material Category combination.
        /// </summary>
        /// <param name="connection">The data layer connection with which the data base with which to connect to our DAL.</param>
        /// <param name="appCatId">The application category id.</param>
        /// <param name="matCatId">The material category id.</param>
        public static IMaterialCategoryApplicationProvider Select(Connection connection, Guid appCatId, Guid matCatId)
        {
            // The null transaction makes this read stand alone, outside any caller transaction.
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetMMSApplicationMaterials))
                {
                    cmd.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = appCatId;
                    cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = matCatId;
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        // The HashSet drops duplicate material ids without error, unlike
                        // Dictionary.Add in SqlColorList.
                        HashSet<Guid> materialIds = new HashSet<Guid>();
                        while (reader.Read())
                        {
                            materialIds.Add(reader.GetGuid("MaterialsId"));
                        }

                        // The returned object records only the material category id; appCatId is
                        // not kept, so a later Update must be given the application category id
                        // again.
                        return new MaterialCategoryApplicationProvider(connection, new MaterialCategoryApplication(
                            matCatId, materialIds));
                    }
                }
            }
        }

        /// <summary>
        /// applicationList.MaterialCategoryId selects the material category for the delete; the
        /// insert procedure receives only the application category and each material id.
        /// </summary>
        public static void Update(TransactionProvider transaction, MaterialCategoryApplication applicationList, Guid applicationCategoriesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocDelApplicationMaterialsByFKs))
                {
                    cmd.Parameters.Add("@ApplicationCategoriesId ", SqlDbType.UniqueIdentifier).Value = applicationCategoriesId;
                    cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = applicationList.MaterialCategoryId;
                    cmd.ExecuteNonQuery();
                }

                // Deleting first means the stored rows for the pair end up matching MaterialIds;
                // an empty set leaves none.
                using (SqlCommand cmd = handle.CreateCommand(_sprocInsertApplicationMaterials))
                {
                    cmd.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = applicationCategoriesId;
                    // The parameter is added without a value and set on each pass, so one command
                    // serves all ids.
                    cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier);
                    foreach (Guid materialId in applicationList.MaterialIds)
                    {
                        cmd.Parameters["@MaterialsId"].Value = materialId;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
