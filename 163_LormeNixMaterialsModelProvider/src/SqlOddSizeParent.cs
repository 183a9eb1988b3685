/*
 * Looks up one rectangular material by id, for use as the parent of an odd size. It returns the
 * material's key and passes its name, alias and actual and nominal dimensions back through out
 * parameters.
 */
using LormeNix.Materials.Common;
using System;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlOddSizeParent
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[GET_RectangularByMaterialId]";

        public static MaterialKey Select(
            TransactionProvider transaction, 
            Guid materialId,
            out string name,
            out string alias,
            out float actualDepth,
            out float actualWidth,
            out float nominalDepth,
            out float nominalWidth)
        {
            // These defaults hold when no row matches: the key stays null, the strings are empty
            // and all four dimensions are 0. Callers must therefore test the returned key before
            // relying on the out values.
            MaterialKey materialKey = null;

            name = String.Empty;
            alias = String.Empty;
            actualDepth = actualWidth = nominalDepth = nominalWidth = 0;

            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
                {
                    // The SqlParameter type is inferred from the Guid value, which gives a
                    // UniqueIdentifier parameter.
                    command.Parameters.Add(new SqlParameter("@MaterialsId", materialId));

                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        // Only the first row is read and any further rows are ignored. The key's
                        // category comes from the row, while its entity id is the materialId
                        // passed in.
                        if (reader.Read())
                        {
                            name = reader.GetString("MaterialName");
                            alias = reader.GetString("Alias");
                            actualDepth = reader.GetFloat("Depth");
                            actualWidth = reader.GetFloat("Width");
                            nominalDepth = reader.GetFloat("NominalDepth");
                            nominalWidth = reader.GetFloat("NominalWidth");
                            materialKey = new MaterialKey(reader.GetGuid("MaterialCategoriesId"), materialId);
                        }
                    }
                }
            }

            return materialKey;
        }
    }
}
