/*
 * Asks the database, inside the caller's transaction, whether a rounding and wastage scheme can be
 * deleted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlImportMaterialSchemes
    {
        #region Sproc names

        /// <summary>
        /// Sproc name used to check Rounding and Wastage Schemes
        /// </summary>
        private const string Sproc_Check_RoundingWastageSchemes = "[LormeNix].[Check_RoundingWastageSchemes]";

        #endregion Sproc names

        #region Public Interface

        public static bool CanDeleteScheme(TransactionProvider transaction,Guid schemeId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(Sproc_Check_RoundingWastageSchemes))
            {
                command.Parameters.Add("@RoundingWastageSchemes", SqlDbType.UniqueIdentifier).Value = schemeId;
                // The stored procedure's return code is read through a ReturnValue parameter,
                // which ADO.NET fills only after ExecuteNonQuery completes.
                var returnValue = command.Parameters.Add("@RetVal", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.ReturnValue;
                command.ExecuteNonQuery();

                // Only a return code of 0 means deletable: 0 gives true, and 1 or -1 gives false.
                return ((int)returnValue.Value) == 0;
            }
        }
        #endregion Public Interface
    }
}
