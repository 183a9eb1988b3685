/*
 * Runs the stored procedures that read and write material symbols, each keyed by material, block
 * and display index. SelectAll reads over a plain connection and wraps each row in a
 * MaterialSymbolProvider. Update, Insert, Delete, the block-wide delete and ReplaceMaterialSymbol
 * take a TransactionProvider and open a handle from it. Every method disposes its handle, command
 * and reader through using blocks, and every value goes in as a typed parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using LormeNix.Materials.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMaterialSymbol
    {
        #region Sprocs
        /// <summary>
        /// Procedure names used by this class; each method binds by name the parameters its
        /// procedure expects.
        /// </summary>
        private const string _sprocGetMaterialSymbolsByIndex = "[LormeNix].[Get_MaterialSymbolsByIndex]";
        private const string _sprocUpdateMaterialSymbol = "[LormeNix].[Update_MaterialSymbol]";
        private const string _sprocInsertMaterialSymbol = "[LormeNix].[Insert_MaterialSymbol]";
        private const string _sprocDelMaterialSymbol = "[LormeNix].[Del_MaterialSymbol]";
        private const string _sprocDelMaterialSymbolsByBlock = "[LormeNix].[Del_MaterialSymbolsByBlocksId]";
        #endregion

        /// <summary>
        /// Returns every symbol stored for the block at the given display index, in the order the
        /// procedure returns rows, or an empty list when there are none. The block id and display
        /// index in each symbol's key come from the arguments, not from the row; only the category
        /// id, material id and appearance fields are read.
        /// </summary>
        public static List<IMaterialSymbolProvider> SelectAll(Connection connection, Guid blockId, byte displayIndex)
        {
            List<IMaterialSymbolProvider> list = new List<IMaterialSymbolProvider>();
            using (var handle = connection.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocGetMaterialSymbolsByIndex))
                {
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    // A byte fits TinyInt's range of 0 to 255 exactly, so the display index passes
                    // without conversion.
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = displayIndex;
                    // Disposing the reader ends the read before the enclosing blocks dispose the
                    // command and the handle.
                    using (var reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        while (reader.Read())
                        {
                            // The category id and the material id together form the material part
                            // of the key.
                            var materialKey = new MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId"));
                            // Column types must match the getters: Scale and Angle are read as
                            // floats and LineWeight as a 16-bit integer, the same types Insert and
                            // Update write as Real and SmallInt.
                            var symbol = new MaterialSymbol(new MaterialSymbolKey(materialKey, blockId, displayIndex),
                                                                 reader.GetGuid("SymbolId"), 
                                                                 reader.GetString("StrokeColor"), 
                                                                 reader.GetString("FillColor"), 
                                                                 reader.GetFloat("Scale"),
                                                                 reader.GetFloat("Angle"),
                                                                 reader.GetInt16("LineWeight"));
                            // Each provider holds the same connection that was used for the read.
                            list.Add(new MaterialSymbolProvider(connection, symbol));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Overwrites the appearance fields of the row matched by material id, block id and display
        /// index.
        /// </summary>
        public static void Update(TransactionProvider transaction, MaterialSymbol materialSymbol)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocUpdateMaterialSymbol))
                {
                    // Only the material's EntityID is taken from the key; the category id in
                    // MaterialKey is not passed to the procedure.
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialSymbol.Key.MaterialKey.EntityID;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = materialSymbol.Key.BlockId;
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = materialSymbol.Key.DisplayIndex;
                    command.Parameters.Add("@SymbolId", SqlDbType.UniqueIdentifier).Value = materialSymbol.SymbolId;
                    command.Parameters.Add("@StrokeColor", SqlDbType.NVarChar).Value = materialSymbol.StrokeColor;
                    command.Parameters.Add("@FillColor", SqlDbType.NVarChar).Value = materialSymbol.FillColor;
                    command.Parameters.Add("@Scale", SqlDbType.Real).Value = materialSymbol.Scale;
                    command.Parameters.Add("@Angle", SqlDbType.Real).Value = materialSymbol.Angle;
                    command.Parameters.Add("@LineWeight", SqlDbType.SmallInt).Value = materialSymbol.LineWeight;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sends the same nine parameters as Update, built from the same key parts, to the insert
        /// procedure.
        /// </summary>
        public static void Insert(TransactionProvider transaction, MaterialSymbol materialSymbol)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocInsertMaterialSymbol))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialSymbol.Key.MaterialKey.EntityID;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = materialSymbol.Key.BlockId;
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = materialSymbol.Key.DisplayIndex;
                    command.Parameters.Add("@SymbolId", SqlDbType.UniqueIdentifier).Value = materialSymbol.SymbolId;
                    command.Parameters.Add("@StrokeColor", SqlDbType.NVarChar).Value = materialSymbol.StrokeColor;
                    command.Parameters.Add("@FillColor", SqlDbType.NVarChar).Value = materialSymbol.FillColor;
                    command.Parameters.Add("@Scale", SqlDbType.Real).Value = materialSymbol.Scale;
                    command.Parameters.Add("@Angle", SqlDbType.Real).Value = materialSymbol.Angle;
                    command.Parameters.Add("@LineWeight", SqlDbType.SmallInt).Value = materialSymbol.LineWeight;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes the one symbol matched by material id, block id and display index; the category
        /// id and appearance fields are not needed.
        /// </summary>
        public static void Delete(TransactionProvider transaction, MaterialSymbolKey key)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocDelMaterialSymbol))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = key.MaterialKey.EntityID;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = key.BlockId;
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = key.DisplayIndex;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes every symbol of the block, across all display indexes and materials, in a single
        /// call.
        /// </summary>
        internal static void DeleteAllMaterialSymbols(TransactionProvider transaction, Guid blockId)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var command = handle.CreateCommand(_sprocDelMaterialSymbolsByBlock))
                {
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes the symbol at the given material, block and display index, then inserts the new
        /// values under that same key, both on one handle from the transaction. The key parts come
        /// from the separate arguments, not from materialSymbol.Key, so only the symbol id,
        /// colours, scale, angle and line weight come from materialSymbol. For example, a call with
        /// display index 2 writes at index 2 even if materialSymbol.Key names another index.
        /// </summary>
        internal static void ReplaceMaterialSymbol(TransactionProvider transaction, Guid blockId, byte displayIndex, Guid materialId, MaterialSymbol materialSymbol)
        {
            using (var handle = transaction.CreateHandle())
            {
                // The delete runs first, so the insert that follows does not meet an existing row
                // for the same key.
                using (var command = handle.CreateCommand(_sprocDelMaterialSymbol))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = displayIndex;
                    command.ExecuteNonQuery();
                }

                // Reuses the open handle, so both statements run on it before it is disposed.
                using (var command = handle.CreateCommand(_sprocInsertMaterialSymbol))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                    command.Parameters.Add("@DisplayIndex", SqlDbType.TinyInt).Value = displayIndex;
                    command.Parameters.Add("@SymbolId", SqlDbType.UniqueIdentifier).Value = materialSymbol.SymbolId;
                    command.Parameters.Add("@StrokeColor", SqlDbType.NVarChar).Value = materialSymbol.StrokeColor;
                    command.Parameters.Add("@FillColor", SqlDbType.NVarChar).Value = materialSymbol.FillColor;
                    command.Parameters.Add("@Scale", SqlDbType.Real).Value = materialSymbol.Scale;
                    command.Parameters.Add("@Angle", SqlDbType.Real).Value = materialSymbol.Angle;
                    command.Parameters.Add("@LineWeight", SqlDbType.SmallInt).Value = materialSymbol.LineWeight;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
