/*
 * Loads, writes and deletes material cost scheme rows, which are kept per blocks id and split into
 * two scheme types. SelectAll runs one command twice on a handle tied to the caller's transaction:
 * first for cost-component schemes, then for material-category schemes. GetColumnValues does the
 * column reads for both passes. Update, Insert and Delete each run a single non-query on a handle
 * from the caller's TransactionProvider. The IsHidden column is read into the scheme's hidden flag
 * and written from its IsObsolete property.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
#endregion

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlMaterialCostScheme
    {
        #region Constants

        private const string _sprocGetRoundingWastageSchemes = "[LormeNix].[Get_RoundingWastageSchemes]";
        private const string _sprocUpdateRoundingWastageSchemes = "[LormeNix].[Update_RoundingWastageSchemes]";
        private const string _sprocInsertRoundingWastageSchemes = "[LormeNix].[Insert_RoundingWastageSchemes]";
        private const string _sprocDelRoundingWastageScheme = "[LormeNix].[Del_RoundingWastageScheme]";

        #endregion

        #region Methods

        /// <summary>
        /// Reads all five columns for both scheme types; the material-category pass discards the
        /// cost category id but still reads it.
        /// </summary>
        private static void GetColumnValues(TypedDataReader reader, out Guid schemeId, out string schemeName, out string description, out bool isHidden, out Guid costCatId)
        {
            schemeId = reader.GetGuid("RoundingWastageSchemesId");
            schemeName = reader.GetString("SchemeName");
            description = reader.GetString("Description");
            isHidden = reader.GetBoolean("IsHidden");
            costCatId = reader.GetGuid("MaterialCostCategoriesId");
        }

        /// <summary>
        /// Returns every cost-component scheme first, then every material-category scheme, each in
        /// the procedure's row order; no rows gives an empty list. Example: two cost-component rows
        /// and one material-category row give a three-item list whose first two schemes carry cost
        /// category ids.
        /// </summary>
        public static List<IMaterialCostSchemeProvider> SelectAll(TransactionProvider transaction, Connection connection, Guid blocksId)
        {
            var schemes = new List<IMaterialCostSchemeProvider>();

            // Unlike the rule readers, this handle is created from the connection with the
            // caller's transaction passed in.
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemes))
                {
                    command.Parameters.Add("@BlocksId",   SqlDbType.UniqueIdentifier).Value = blocksId;
                    // The parameter object is kept so its value can be switched between the two
                    // executions of the same command.
                    SqlParameter parameterSchemeType    = command.Parameters.Add("@SchemeType",          SqlDbType.TinyInt);

                    parameterSchemeType.Value = (Byte)MaterialCostScheme.SchemeType.CostComponent;

                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        Guid schemeId;
                        string schemeName;
                        string description;
                        Boolean isHidden;
                        while (reader.Read())
                        {
                            Guid costCategoryId;
                            GetColumnValues(reader, out schemeId, out schemeName, out description, out isHidden, out costCategoryId);
                            var scheme = new MaterialCostScheme(schemeId, schemeName, description, isHidden, costCategoryId);

                            schemes.Add(new MaterialCostSchemeProvider(connection, scheme));
                        }
                    }

                    // The first reader's using block has already ended, so only one reader is open
                    // on the handle when the command runs again with the other scheme type.
                    parameterSchemeType.Value = (Byte)MaterialCostScheme.SchemeType.MaterialCategory;

                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                    {
                        Guid schemeId;
                        string schemeName;
                        string description;
                        Boolean isHidden;
                        while (reader.Read())
                        {
                            GetColumnValues(reader, out schemeId, out schemeName, out description, out isHidden, out Guid _);
                            // Material-category schemes are built without a cost category id,
                            // through the four-argument constructor.
                            var scheme = new MaterialCostScheme(schemeId, schemeName, description, isHidden);

                            schemes.Add(new MaterialCostSchemeProvider(connection, scheme));
                        }
                    }
                }
            }

            return schemes;
        }

        /// <summary>
        /// Description and MaterialCostCategoryId go through SqlHelper.AddParam, while the id, name
        /// and hidden flag use typed Add calls. The scheme type is not sent, so this method never
        /// changes a scheme's type.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid roundingWastageSchemesId, MaterialCostScheme scheme)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateRoundingWastageSchemes))
                {
                    command.Parameters.Add("@RoundingWastageSchemesId",  SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;
                    command.Parameters.Add("@SchemeName",                SqlDbType.NVarChar).Value = scheme.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", scheme.Description);
                    command.Parameters.Add("@IsHidden",                   SqlDbType.Bit).Value = scheme.IsObsolete;
                    SqlHelper.AddParam(command.Parameters,"@MaterialCostCategoriesId", scheme.MaterialCostCategoryId);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Every insert is written with the CostComponent scheme type, whatever kind of scheme is
        /// passed. The scheme's own Id becomes the row key, and the blocks id comes from the
        /// caller.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid blocksId, MaterialCostScheme scheme)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertRoundingWastageSchemes))
                {
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = scheme.Id;
                    command.Parameters.Add("@SchemeName",               SqlDbType.NVarChar).Value = scheme.Name;
                    SqlHelper.AddParam(command.Parameters, "@Description", scheme.Description);
                    command.Parameters.Add("@BlocksId",                 SqlDbType.UniqueIdentifier).Value = blocksId;
                    command.Parameters.Add("@IsHidden",                 SqlDbType.Bit).Value = scheme.IsObsolete;
                    command.Parameters.Add("@SchemeType",               SqlDbType.TinyInt).Value = (Byte)MaterialCostScheme.SchemeType.CostComponent;
                    SqlHelper.AddParam(command.Parameters,"@MaterialCostCategoriesId", scheme.MaterialCostCategoryId);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes only the scheme row by id; this method does not call the rule helpers'
        /// DeleteAll.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid roundingWastageSchemesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocDelRoundingWastageScheme))
                {
                    command.Parameters.Add("@RoundingWastageSchemesId", SqlDbType.UniqueIdentifier).Value = roundingWastageSchemesId;

                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

    }
}
