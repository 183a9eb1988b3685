/*
 * Reads and writes member lumber setting rows through stored procedures; each row belongs to a
 * parent row identified by SchemeTrussTypeId. SelectAll rebuilds every MemberLumberSetting from
 * its columns, including a Truss.Fixity made from the fixity type and four size limits, and wraps
 * each one in a MemberLumberSettingProvider on the given connection. Update and Insert send the
 * same nine setting fields, with Insert adding the new row's own id and its parent id, and Delete
 * needs only the id. Orientation and EntityMemberType are written as TinyInt and SmallInt and read
 * back with GetByte and GetInt16.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Truss = LormeNix.Materials.Common.Truss;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlMemberLumberSetting
    {
        #region Sproc names

        /// <summary>
        /// Sproc name used to select TrussTypeSettings
        /// </summary>
        private const string _sprocGetTrussTypeSettingsBySchemeTrussTypeId = "[LormeNix].[Get_TrussTypeSettingsBySchemeTrussTypeId]";

        /// <summary>
        /// Sproc name used to update an existing TrussTypeSettings
        /// </summary>
        private const string _sprocUpdateTrussTypeSettings = "[LormeNix].[Update_TrussTypeSettings]";

        /// <summary>
        /// Sproc name used to insert a TrussTypeSettings
        /// </summary>
        private const string _sprocInsertTrussTypeSettings = "[LormeNix].[Insert_TrussTypeSettings]";

        /// <summary>
        /// Sproc name used to delete a TrussTypeSettings
        /// </summary>
        private const string _sprocDelTrussTypeSettings = "[LormeNix].[Del_TrussTypeSettings]";

        #endregion
        #region Public Interface

        /// <summary>
        /// Selects all TrussTypeSettings base on SchemeTrussTypeId
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemeTrussTypeId"></param>
        /// <returns></returns>
        public static List<IMemberLumberSettingProvider> SelectAll(Connection connection, Guid schemeTrussTypeId)
        {
            var settings = new List<IMemberLumberSettingProvider>();

            using (var handle = connection.CreateHandle(null))
            using (var command = handle.CreateCommand(_sprocGetTrussTypeSettingsBySchemeTrussTypeId))
            {
                command.Parameters.Add("@SchemeTrussTypeId", SqlDbType.UniqueIdentifier).Value = schemeTrussTypeId;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), /* disposeReader = */ true))
                {
                    while (reader.Read())
                    {
                        // The reader passes, in order: the row id, a Fixity, the consider list id,
                        // the material id, the orientation and the member type. The four floats go
                        // to Fixity as minimum depth, minimum thickness, maximum depth and maximum
                        // thickness.
                        var set = new MemberLumberSetting(
                              reader.GetGuid("TrussTypeSettingsId"),
                              new Truss.Fixity((Truss.FixityTypes)reader.GetInt32("FixityType"), 
                              reader.GetFloat("MinimumDepth"),
                              reader.GetFloat("MinimumThickness"), 
                              reader.GetFloat("MaximumDepth"), 
                              reader.GetFloat("MaximumThickness")),
                              reader.GetGuid("ConsiderListsId"),
                              reader.GetGuid("MaterialsId"),
                              (Truss.Fixity.OrientationOptionsEnum)reader.GetByte("Orientation"),
                              (short)(reader.GetInt16("EntityMemberType"))
                              );

                        // Each provider is bound to the connection passed in.
                        settings.Add(new MemberLumberSettingProvider(connection, set));
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Update TrussTypeSettings
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid trussTypeSettingsId, MemberLumberSetting setting)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocUpdateTrussTypeSettings))
            {
                // The row is located by trussTypeSettingsId, not by setting.Id, and the parent
                // SchemeTrussTypeId is not sent.
                command.Parameters.Add("@TrussTypeSettingsId", SqlDbType.UniqueIdentifier).Value = trussTypeSettingsId;
                // The fixity type is sent as the enum's int value.
                command.Parameters.Add("@fixityType", SqlDbType.NVarChar).Value = (int)setting.Fixity.FixityType;
                command.Parameters.Add("@MinimumDepth", SqlDbType.Real).Value = setting.Fixity.MinDepth;
                command.Parameters.Add("@MinimumThickness", SqlDbType.Real).Value = setting.Fixity.MinThickness;
                command.Parameters.Add("@MaximumDepth", SqlDbType.Real).Value = setting.Fixity.MaxDepth;
                command.Parameters.Add("@MaximumThickness", SqlDbType.Real).Value = setting.Fixity.MaxThickness;    
                command.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = setting.ConsiderListId;
                command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = setting.DefaultMaterialId;
                // The byte cast fits the TinyInt column, so an orientation must lie in 0 to 255 to
                // read back unchanged.
                command.Parameters.Add("@Orientation", SqlDbType.TinyInt).Value = (byte)setting.Orientation;
                command.Parameters.Add("@EntityMemberType", SqlDbType.SmallInt).Value = (short)setting.EntityTypeMember;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Insert TrussTypeSettings
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid parentId, MemberLumberSetting setting)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocInsertTrussTypeSettings))
            {
                // The caller supplies the new row's key in setting.Id, and parentId becomes its
                // SchemeTrussTypeId, the value SelectAll later filters on.
                command.Parameters.Add("@TrussTypeSettingsId", SqlDbType.UniqueIdentifier).Value = setting.Id;
                command.Parameters.Add("@SchemeTrussTypeId", SqlDbType.UniqueIdentifier).Value = parentId;
                command.Parameters.Add("@fixityType", SqlDbType.NVarChar).Value = (int)setting.Fixity.FixityType;
                command.Parameters.Add("@MinimumDepth", SqlDbType.Real).Value = setting.Fixity.MinDepth;
                command.Parameters.Add("@MinimumThickness", SqlDbType.Real).Value = setting.Fixity.MinThickness;
                command.Parameters.Add("@MaximumDepth", SqlDbType.Real).Value = setting.Fixity.MaxDepth;
                command.Parameters.Add("@MaximumThickness", SqlDbType.Real).Value = setting.Fixity.MaxThickness;
                command.Parameters.Add("@ConsiderListsId", SqlDbType.UniqueIdentifier).Value = setting.ConsiderListId;
                command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = setting.DefaultMaterialId;
                command.Parameters.Add("@Orientation", SqlDbType.TinyInt).Value = (byte)setting.Orientation;
                command.Parameters.Add("@EntityMemberType", SqlDbType.SmallInt).Value = (short)setting.EntityTypeMember;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete TrussTypeSettings
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid trussTypeSettingsId)
        {
            using (var handle = transaction.CreateHandle())
            using (var command = handle.CreateCommand(_sprocDelTrussTypeSettings))
            {
                command.Parameters.Add("@TrussTypeSettingsId", SqlDbType.UniqueIdentifier).Value = trussTypeSettingsId;
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
