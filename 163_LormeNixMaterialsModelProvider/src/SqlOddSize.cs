/*
 * Reads, updates and inserts odd size materials, each of which carries a key to a parent material
 * plus undersize dimensions, treatment and camber data. SelectAll uses a handle supplied by the
 * caller and returns OddSizeProvider objects on its connection. Update and Insert each open their
 * own handle from a TransactionProvider, run one stored procedure and dispose the handle. Both
 * send the same set of material values. Insert also adds the model's id, category id and material
 * type, whereas Update takes the id as a separate argument.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Common = LormeNix.Materials.Common;
using LormeNix.Materials.Common;
using LormeNix.Infrastructure.DAC;
using static LormeNix.Materials.Model.ModelEntity;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlOddSize
    {
        private static readonly string _sprocGetMaterials = "[LormeNix].[Get_OddSize]";
        /// <summary>
        /// The parameter names added in Update and Insert must match those expected by these
        /// procedures.
        /// </summary>
        private static readonly string _sprocUpdateOddSizeByMatId = "[LormeNix].[Update_OddSize]";
        private static readonly string _sprocInsertOddSize = "[LormeNix].[Insert_OddSize]";

        /// <summary>
        /// Each row becomes an OddSizeProvider rather than a generic typed provider. The handle is
        /// not disposed here, and no rows give an empty list.
        /// </summary>
        public static List<OddSizeProvider> SelectAll(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
        {
            var materials = new List<OddSizeProvider>();

            using (SqlCommand command = handle.CreateCommand(_sprocGetMaterials))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        // The parent key is built wholly from the row's parent category and parent
                        // material columns, so it can point into a different category than
                        // appGroupMatCat.MatCatId. That category id is used only for the odd
                        // size's own key. TreatmentType is stored as a byte and cast straight to
                        // the enum.
                        var id = reader.GetGuid("MaterialsId");
                        var material = new Model.OddSize(
                            key: new MaterialKey(appGroupMatCat.MatCatId, id),
                            name: reader.GetString("MaterialName"),
                            description: reader.GetString("Description"),
                            alias: reader.GetString("Alias"),
                            applicationGroup: appGroupMatCat.GetGroup(id),
                            isObsolete: reader.GetBoolean("IsObsolete"),
                            depthUndersize: reader.GetFloat("Depth"),
                            nominalDepthUndersize: reader.GetFloat("NominalDepth"),
                            nominalWidthUndersize: reader.GetFloat("NominalWidth"),
                            parentMaterialKey: new MaterialKey(
                                reader.GetGuid("ParentMaterialCategoriesId"),
                                reader.GetGuid("ParentMaterialsId")),
                            size: reader.GetString("Size"),
                            widthUndersize: reader.GetFloat("Width"),
                            treatmentType: (Common.OddSizeTreatmentType)reader.GetByte("TreatmentType"),
                            treatmentCode: reader.GetString("TreatmentCode"),
                            isCambered: reader.GetBoolean("IsCambered"),
                            camberRadius: reader.GetFloat("CamberRadius"),
                            maxLength: reader.GetFloat("MaxLength"));

                        materials.Add(new OddSizeProvider(handle.Connection, material));
                    }
                }
            }

            return materials;
        }

        /// <summary>
        /// The row to change is chosen by materialId, not by the material's own key. No category or
        /// material type parameter is sent.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialId, Model.OddSize material)
        {
            // A handle is created per call from the transaction and disposed once the single
            // command has run.
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocUpdateOddSizeByMatId))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    command.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
                    // Only the parent's material id is sent; the category half of ParentLumberKey
                    // is not passed.
                    command.Parameters.Add("@ParentMaterialsId", SqlDbType.UniqueIdentifier).Value = material.ParentLumberKey.EntityID;
                    command.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
                    command.Parameters.Add("@Size", SqlDbType.NVarChar).Value = material.Size;
                    command.Parameters.Add("@Width", SqlDbType.Real).Value = material.WidthUndersize;
                    command.Parameters.Add("@Depth", SqlDbType.Real).Value = material.DepthUndersize;
                    command.Parameters.Add("@NominalWidth", SqlDbType.Real).Value = material.NominalWidthUndersize;
                    command.Parameters.Add("@NominalDepth", SqlDbType.Real).Value = material.NominalDepthUndersize;
                    // The enum is narrowed to a byte to match the TinyInt parameter, mirroring the
                    // byte cast used on read in SelectAll.
                    command.Parameters.Add("@TreatmentType", SqlDbType.TinyInt).Value = (byte)material.TreatmentType;
                    // Only TreatmentCode is coalesced: a null becomes an empty string, while the
                    // other string values are passed unchanged.
                    command.Parameters.Add("@TreatmentCode", SqlDbType.NVarChar).Value = material.TreatmentCode ?? String.Empty;
                    command.Parameters.Add("@IsCambered", SqlDbType.Bit).Value = material.IsCambered;
                    command.Parameters.Add("@CamberRadius", SqlDbType.Real).Value = material.CamberRadius;
                    command.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;

                    // Any SqlException propagates to the caller, and the using blocks still
                    // dispose the command and the handle.
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The new row's id comes from material.Id and its category from
        /// material.MaterialCategoryId, both read off the model. The other parameters mirror
        /// Update.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Model.OddSize material)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocInsertOddSize))
                {
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = material.Id;
                    command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = material.MaterialCategoryId;
                    // MaterialType is sent only on insert, as a byte cast of the model's value.
                    command.Parameters.Add("@MaterialType", SqlDbType.TinyInt).Value = (byte)material.MaterialType;
                    command.Parameters.Add("@MaterialName", SqlDbType.NVarChar).Value = material.Name;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = material.Description;
                    command.Parameters.Add("@ParentMaterialsId", SqlDbType.UniqueIdentifier).Value = material.ParentLumberKey.EntityID;
                    command.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = material.IsObsolete;
                    command.Parameters.Add("@Size", SqlDbType.NVarChar).Value = material.Size;
                    command.Parameters.Add("@Width", SqlDbType.Real).Value = material.WidthUndersize;
                    command.Parameters.Add("@Depth", SqlDbType.Real).Value = material.DepthUndersize;
                    command.Parameters.Add("@NominalWidth", SqlDbType.Real).Value = material.NominalWidthUndersize;
                    command.Parameters.Add("@NominalDepth", SqlDbType.Real).Value = material.NominalDepthUndersize;
                    command.Parameters.Add("@TreatmentType", SqlDbType.TinyInt).Value = (byte)material.TreatmentType;
                    command.Parameters.Add("@TreatmentCode", SqlDbType.NVarChar).Value = material.TreatmentCode ?? String.Empty;
                    command.Parameters.Add("@IsCambered", SqlDbType.Bit).Value = material.IsCambered;
                    command.Parameters.Add("@CamberRadius", SqlDbType.Real).Value = material.CamberRadius;
                    command.Parameters.Add("@MaxLength", SqlDbType.Real).Value = material.MaxLength;

                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
