/*
 * Writes the link rows between one application category and its materials. It either inserts one
 * row per material id or deletes every row for a category, in both cases on a handle created from
 * the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlApplicationMaterial
    {
        const String Sproc_InsertApplicationMaterials = "[LormeNix].[Insert_ApplicationMaterials]";
        const String Sproc_DeleteApplicationMaterialsByParent = "[LormeNix].[Del_ApplicationMaterialsByApplicationCategoriesId]";

        public static void InsertMaterials(TransactionProvider transaction, Guid appCatId, IEnumerable<Guid> materialIds)
        {
            using (var handle = transaction.CreateHandle())
            using (SqlCommand command = handle.CreateCommand(Sproc_InsertApplicationMaterials))
            {
                command.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = appCatId;
                command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier);
                // One command is reused with only the material parameter changed, and each id runs
                // its own insert. An empty sequence executes nothing.
                foreach(var matId in materialIds)
                {
                    command.Parameters["@MaterialsId"].Value = matId;
                    command.ExecuteNonQuery();
                }
            }
        }

        public static void CleanMaterials(TransactionProvider transaction, Guid appCatId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            using (SqlCommand command = handle.CreateCommand(Sproc_DeleteApplicationMaterialsByParent))
            {
                command.Parameters.Add("@ApplicationCategoriesId", SqlDbType.UniqueIdentifier).Value = appCatId;
                command.ExecuteNonQuery();
            }
        }
    }
}
