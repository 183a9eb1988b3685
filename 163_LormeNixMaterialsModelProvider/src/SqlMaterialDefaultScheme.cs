/*
 * Maps material scheme rows to and from stored procedures. Reads build MaterialDefaultScheme
 * values through Read, expecting the columns MaterialSchemeId, Name and IsDefault, and wrap each
 * one in a MaterialDefaultSchemeProvider bound to the given connection. Writes run inside the
 * caller's TransactionProvider. SelectAll returns all rows of the by-block procedure and Select
 * returns at most one; Insert ties a new scheme to its block, and Update and Delete address a
 * scheme by its id. DeleteByBlock removes schemes by block, and DeleteChildren removes the
 * truss-type rows keyed by a scheme id. Each method opens its own handle and command and disposes
 * both before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System.Data.SqlClient;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlMaterialDefaultScheme
    {
        #region Sproc names
        
        /// <summary>
        /// name used to select MaterialScheme
        /// </summary>
        private const string _sprocGetMaterialSchemeByBlocksId = "[LormeNix].[Get_MaterialSchemeByBlocksId]";


        /// <summary>
        /// name used to select MaterialScheme
        /// </summary>
        private const string _sprocGetMaterialScheme = "[LormeNix].[Get_MaterialScheme]";

        /// <summary>
        /// name used to update a MaterialScheme
        /// </summary>
        private const string _sprocUpdateMaterialScheme = "[LormeNix].[Update_MaterialScheme]";

        /// <summary>
        /// Sproc name used to insert a MaterialScheme 
        /// </summary>
        private const string _sprocInsertMaterialScheme = "[LormeNix].[Insert_MaterialScheme]";

        /// <summary>
        /// Sproc name used to Delete a MaterialScheme
        /// </summary>
        private const string _sprocDelMaterialScheme = "[LormeNix].[Del_MaterialScheme]";

        /// <summary>
        /// Sproc name used to Delete a MaterialScheme
        /// </summary>
        private const string _sprocDelMaterialSchemeByBlock = "[LormeNix].[Del_MaterialSchemeByBlock]";
        
        #endregion Sproc names

        #region Sproc names (Child tables)
        /// <summary>
        /// Sproc name used to delete a SchemeTrussType
        /// </summary>
        private const string _sprocDeleteSchemeTrussTypesByParent = "[LormeNix].[Del_SchemeTrussTypesByMaterialSchemeId]";
        #endregion Sproc names (Child tables)

        #region Private Methods
        /// <summary>
        /// Builds a scheme from the current reader row, so the caller must already have advanced
        /// the reader with Read.
        /// </summary>
        private static MaterialDefaultScheme Read(TypedDataReader reader)
        {
            return new MaterialDefaultScheme(reader.GetGuid("MaterialSchemeId"), reader.GetString("Name"), reader.GetBoolean("IsDefault"));
        }
        
        #endregion

        #region Public Interface

         /// <summary>
        /// Selects MaterialScheme based on the parent block ID
        /// </summary>
        public static List<IMaterialDefaultSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blockId)
        {

            var schemes = new List<IMaterialDefaultSchemeProvider>();

            // The caller's transaction is handed to CreateHandle here, whereas Select passes null.
            using (var handle = connection.CreateHandle(transaction))
            using (var command = handle.CreateCommand(_sprocGetMaterialSchemeByBlocksId))
            {
                command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), /* disposeReader = */ true))
                {
                    while (reader.Read())
                    {
                        // Each provider gets the connection argument, not the transaction's
                        // connection.
                        schemes.Add(new MaterialDefaultSchemeProvider(connection, Read(reader)));
                    }
                }
            }

            return schemes;
        }

        /// <summary>
        /// Selects MaterialScheme based on the parent block ID
        /// </summary>
        public static MaterialDefaultSchemeProvider Select(Connection connection, Guid blockId)
        {

            // All rows are read into a list even though only the first is returned, so the whole
            // result set is consumed before the reader closes.
            var schemes = new List<MaterialDefaultSchemeProvider>();

            using (var handle = connection.CreateHandle(null))
            using (var command = handle.CreateCommand(_sprocGetMaterialScheme))
            {
                command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blockId;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), /* disposeReader = */ true))
                {
                    while (reader.Read())
                    {
                        schemes.Add(new MaterialDefaultSchemeProvider(connection, Read(reader)));
                    }
                }
            }

            // Returns null when the procedure yields no rows. With several rows, the first in the
            // order the procedure returns them is kept.
            return schemes.FirstOrDefault();
        }

        /// <summary>
        /// Update Scheme 
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialSchemeId, MaterialDefaultScheme scheme)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocUpdateMaterialScheme))
            {
                // The row is addressed by materialSchemeId, not by scheme.Id, and only Name and
                // IsDefault are written.
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = materialSchemeId;
                command.Parameters.Add("@Name", SqlDbType.NVarChar).Value = scheme.Name;
                command.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = scheme.IsDefault;
                // The row count that ExecuteNonQuery returns is discarded, and the method reports
                // nothing back.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Insert MaterialScheme
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid blocksId, MaterialDefaultScheme scheme)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocInsertMaterialScheme))
            {
                // The new row's key comes from scheme.Id, so the caller must supply the Guid
                // before inserting.
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
                // @BlocksId ties the new scheme to its parent block, the same key SelectAll and
                // Select filter on.
                command.Parameters.Add("@BlocksId", SqlDbType.UniqueIdentifier).Value = blocksId;
                command.Parameters.Add("@Name", SqlDbType.NVarChar).Value = scheme.Name;
                command.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = scheme.IsDefault;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete MaterialScheme
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialSchemeId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDelMaterialScheme))
            {
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = materialSchemeId;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete material scheme by block id
        /// </summary>
        public static void DeleteByBlock(TransactionProvider transaction, Guid blockId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDelMaterialSchemeByBlock))
            {
                // This procedure takes @BlockId while the select procedures take @BlocksId, and
                // each name must match its procedure's parameter.
                command.Parameters.Add("@BlockId", SqlDbType.UniqueIdentifier).Value = blockId;
                command.ExecuteNonQuery();
            }
        }


        #region Child Tables
        /// <summary>
        /// Runs the SchemeTrussType delete procedure with a material scheme id.
        /// MaterialDefaultSchemeProvider.DeleteChildren calls it with its own Id.
        /// </summary>
        public static void DeleteChildren(TransactionProvider transaction, Guid materialSchemeId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDeleteSchemeTrussTypesByParent))
            {
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = materialSchemeId;
                command.ExecuteNonQuery();
            }
        }
        #endregion Child Tables
        #endregion Public Interface
    }
}
