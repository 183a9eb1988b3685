/*
 * Reads and writes the truss lumber default rows that sit under a material scheme, using stored
 * procedures named for SchemeTrussType. Each row holds its own id and a TrussTypeId, and the
 * material scheme id is used only to insert a row and to select one scheme's rows. SelectAll wraps
 * every row in a TrussLumberDefaultProvider on the given connection, while Update, Insert and
 * Delete run in the caller's transaction. The row id read here is the one
 * TrussLumberDefaultProvider later passes as the parent of member lumber settings.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System.Data.SqlClient;
using System.Data;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlTrussLumberDefault
    {
        #region Sproc names

        /// <summary>
        /// Sproc name used to select SchemeTrussType by MaterialSchemeId
        /// </summary>
        private const string _sprocGetSchemeTrussTypeByMaterialSchemeId = "[LormeNix].[Get_SchemeTrussTypeByMaterialSchemeId]";

        /// <summary>
        /// Sproc name used to update an existing SchemeTrussType
        /// </summary>
        private const string _sprocUpdateSchemeTrussType = "[LormeNix].[Update_SchemeTrussType]";

        /// <summary>
        /// Sproc name used to insert a SchemeTrussType
        /// </summary>
        private const string _sprocInsertSchemeTrussType = "[LormeNix].[Insert_SchemeTrussType]";

        /// <summary>
        /// Sproc name used to delete a SchemeTrussType
        /// </summary>
        private const string _sprocDelSchemeTrussType = "[LormeNix].[Del_SchemeTrussType]";
        #endregion

        #region Public Interface

        /// <summary>
        /// Selects all SchemeTrussTypes
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="materialSchemeId"></param>
        /// <returns></returns>
        public static List<ITrussLumberDefaultProvider> SelectAll(Connection connection, Guid materialSchemeId)
        {
            var schemeTrussTypes = new List<ITrussLumberDefaultProvider>();

            using (var handle = connection.CreateHandle(null))
            using (var command = handle.CreateCommand(_sprocGetSchemeTrussTypeByMaterialSchemeId))
            {
                // The filter is the parent material scheme id, the value Insert stores as
                // @MaterialSchemeId.
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = materialSchemeId;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), /* disposeReader = */ true))
                {
                    while (reader.Read())
                    {
                        // Each default is built from just SchemeTrussTypeId and TrussTypeId; the
                        // scheme id used for filtering is not read back.
                        var schemeTrussType = new TrussLumberDefault(reader.GetGuid("SchemeTrussTypeId"), reader.GetGuid("TrussTypeId"));

                        // Every provider keeps the connection passed in, so its later member
                        // lumber setting queries run on that connection.
                        schemeTrussTypes.Add(new TrussLumberDefaultProvider(
                            connection, schemeTrussType));
                    }
                }
            }

            return schemeTrussTypes;
        }

        /// <summary>
        /// Update SchemeTrussType
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="schemeTrussTypeId"></param>
        /// <param name="trussLumberDefault"></param>
        public static void Update(TransactionProvider transaction, Guid schemeTrussTypeId, TrussLumberDefault trussLumberDefault)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocUpdateSchemeTrussType))
            {
                // The row is addressed by schemeTrussTypeId, not by trussLumberDefault.Id, and
                // TrussTypeId is the only field written.
                command.Parameters.Add("@SchemeTrussTypeId", SqlDbType.UniqueIdentifier).Value = schemeTrussTypeId;
                command.Parameters.Add("@TrussTypeId", SqlDbType.UniqueIdentifier).Value = trussLumberDefault.TrussTypeId;
                command.ExecuteNonQuery();
               
            }
        }


        /// <summary>
        /// Insert SchemeTrussType
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="materialSchemeId"></param>
        /// <param name="trussLumberDefault"></param>
        public static void Insert(TransactionProvider transaction, Guid materialSchemeId, TrussLumberDefault trussLumberDefault)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocInsertSchemeTrussType))
            {
                // The new row's key comes from trussLumberDefault.Id, so it must be set before the
                // insert; @MaterialSchemeId links the row to its scheme.
                command.Parameters.Add("@SchemeTrussTypeId", SqlDbType.UniqueIdentifier).Value = trussLumberDefault.Id;
                command.Parameters.Add("@MaterialSchemeId", SqlDbType.UniqueIdentifier).Value = materialSchemeId;
                command.Parameters.Add("@TrussTypeId", SqlDbType.UniqueIdentifier).Value = trussLumberDefault.TrussTypeId;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete SchemeTrussType
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="schemeTrussTypeId"></param>
        public static void Delete(TransactionProvider transaction, Guid schemeTrussTypeId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDelSchemeTrussType))
            {
                command.Parameters.Add("@SchemeTrussTypeId", SqlDbType.UniqueIdentifier).Value = schemeTrussTypeId;
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
