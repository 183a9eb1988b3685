/*
 * Reads and rewrites the per-material display colors of a block. SelectAll collects MaterialsId to
 * DisplayColor pairs into one dictionary and returns them as a single ColorListProvider. Update
 * replaces the stored set by first deleting all colors of the block and then inserting each
 * non-empty entry, both on the same transaction handle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlColorList
    {
        private const string _sprocGetColorList = "[LormeNix].[Get_ColorByBlocksId]";
        private const string _sprocDeleteColorList = "[LormeNix].[Del_ColorByBlocksId]";
        private const string _sprocInsertColorList = "[LormeNix].[Insert_Color]";

        public static List<IColorListProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blocksId)
        {
            List<IColorListProvider> retVal = new List<IColorListProvider>();
            Dictionary<Guid, string> colorList = new Dictionary<Guid, string>();
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand cmd = handle.CreateCommand(_sprocGetColorList))
                {
                    cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
                    using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // Dictionary.Add throws ArgumentException if a material id appears
                            // twice in the result.
                            colorList.Add(reader.GetGuid("MaterialsId"), reader.GetString("DisplayColor"));
                        }
                    }
                }
            }

            // The list gets a fresh Guid and an empty name on each call, so its Id differs between
            // loads even when the colors do not. An empty result still yields one provider,
            // holding an empty map.
            retVal.Add(new ColorListProvider(connection, new ColorList(Guid.NewGuid(), String.Empty, colorList)));
            return retVal;
        }

        public static void Update(TransactionProvider transaction, ColorList colorList, Guid blocksId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                // Deleting first makes the stored set match the given map. Entries with an empty
                // color are skipped below, so they end up removed rather than kept.
                using (SqlCommand cmd = handle.CreateCommand(_sprocDeleteColorList))
                {
                    cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
                    cmd.ExecuteNonQuery();
                }

                using (SqlCommand cmd = handle.CreateCommand(_sprocInsertColorList))
                {
                    cmd.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
                    // One command is reused for every entry; only the two parameter values change
                    // on each pass.
                    cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier);
                    cmd.Parameters.Add("@DisplayColor", SqlDbType.NVarChar);
                    foreach (KeyValuePair<Guid, string> item in colorList)
                    {
                        //-- Don't save empty strings

                        if (!String.IsNullOrEmpty(item.Value))
                        {
                            cmd.Parameters["@MaterialsId"].Value = item.Key;
                            cmd.Parameters["@DisplayColor"].Value = item.Value;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
    }
}
