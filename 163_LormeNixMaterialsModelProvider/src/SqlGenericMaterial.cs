/*
 * Maps generic materials to and from three stored procedures. SelectAll reads one category's
 * materials through a handle the caller owns and wraps each row in a GenericMaterialProvider.
 * Update and Insert open their own handle from the given transaction and send the same set of
 * columns; the ones not taken from the material get fixed values.
 */
using System;
using System.Collections.Generic;
using System.Data;

using LormeNix.Infrastructure.DAC;

using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlGenericMaterial
    {
        #region stored procedures

        private const string _sprocGetMaterials = "[LormeNix].[Get_MaterialsByMaterialCategory]";
        private const string _sprocUpdateMaterials = "[LormeNix].[Update_Materials]";
        private const string _sprocInsertMaterials = "[LormeNix].[Insert_Materials]";

        #endregion stored procedures

        #region data access code

        /// <summary>
        /// The handle belongs to the caller and is not disposed here. The category id and each
        /// material's group both come from appGroupMatCat, the group being looked up by the row's
        /// material id. A category with no rows yields an empty list.
        /// </summary>
        public static List<GenericMaterialProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            #region construction

            var list = new List<GenericMaterialProvider>();

            #endregion construction

            using (var cmd = handle.CreateCommand(_sprocGetMaterials))
            {
                cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = appGroupMatCat.MatCatId;
                using (var r = new TypedDataReader(cmd.ExecuteReader(), true))
                {
                    // Each row's MaterialKey pairs the category id with the row's MaterialsId.
                    while(r.Read())
                    {
                        // material identification
                        var materialId = r.GetGuid("MaterialsId");
                        // resource key
                        var key = new MaterialKey(appGroupMatCat.MatCatId, materialId);
                        // construct material
                        var material = new GenericMaterial(
                            key,
                            r.GetString("MaterialName"),
                            r.GetString("Description"),
                            appGroupMatCat.GetGroup(materialId),
                            r.GetBoolean("IsObsolete"));
                        // Every provider shares the handle's connection, not a new one.
                        list.Add(new GenericMaterialProvider(handle.Connection, material));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Rows are matched by materialsId alone and no category id is sent, so this call never
        /// passes a new category for the material.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialsId, GenericMaterial userMaterial)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocUpdateMaterials))
            {
                cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;
                // Convert.ToByte throws OverflowException when the MaterialType value is outside
                // 0..255, the TinyInt range.
                cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = Convert.ToByte(userMaterial.MaterialType);
                cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = userMaterial.Name;
                // Description is added through SqlHelper.AddParam, not through a typed
                // Parameters.Add like the other columns.
                SqlHelper.AddParam(cmd.Parameters, "@Description", userMaterial.Description);
                cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = userMaterial.IsObsolete;

                // not used --> default to 0
                cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = false;

                // Weight, Series, IsConsumerModifiable and PrioritySort are not read from the
                // material. Every update writes 0, an empty string, 0 and 0, the same constants
                // Insert sends.
                cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = 0;

                cmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = string.Empty;

                cmd.Parameters.Add("@IsConsumerModifiable", SqlDbType.Bit).Value = 0;

                cmd.Parameters.Add("@PrioritySort", SqlDbType.SmallInt).Value = 0;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Unlike Update, both the material id and its category id come from the material itself,
        /// so the caller must have set both before inserting.
        /// </summary>
        public static void Insert(TransactionProvider transaction, GenericMaterial material)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocInsertMaterials))
            {
                cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
                cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
                cmd.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = Convert.ToByte(material.MaterialType);
                cmd.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
                SqlHelper.AddParam(cmd.Parameters, "@Description", material.Description);
                cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;

                // not used --> default to 0
                cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = false;

                cmd.Parameters.Add("@Weight", SqlDbType.Real).Value = 0;

                cmd.Parameters.Add("@Series", SqlDbType.NVarChar).Value = string.Empty;

                cmd.Parameters.Add("@IsConsumerModifiable", SqlDbType.Bit).Value = 0;

                cmd.Parameters.Add("@PrioritySort", SqlDbType.SmallInt).Value = 0;

                cmd.ExecuteNonQuery();
            }
        }

        #endregion data access code
    }
}
