/*
 * Reads and writes the engineering-property (design data) rows of materials through four stored
 * procedures, storing an integer checksum with each row's XML. Writes compute that checksum with
 * XmlSerializableBase.GenerateCheckSum over the XML and the row id. SelectByMaterial passes the
 * stored value back to ValidateCheckSum with the same XML and id, so the id used when writing must
 * be the id the row is later read under. Reads open a handle on a plain Connection, while Update,
 * Insert and Delete go through a handle from the caller's TransactionProvider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.EngineeringInterfaces;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Exceptions;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Difference;
using LormeNix.Materials.Model.Exceptions;
using LormeNix.Materials.Model.Extensions;
using LormeNix.MaterialManagement.BusinessInterfaces;
using SqlParameter = System.Data.SqlClient.SqlParameter;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlDesignData
    {
        #region Sql

        private const string _sprocGetEngineeringPropertiesByMaterialsId = "[LormeNix].[Get_EngineeringPropertiesByMaterialsId]";
        private const string _sprocUpdateEngineeringProperties = "[LormeNix].[Update_EngineeringProperties]";
        private const string _sprocInsertEngineeringProperties = "[LormeNix].[Insert_EngineeringProperties]";
        private const string _sprocDelEngineeringProperties = "[LormeNix].[Del_EngineeringProperties]";

        #endregion

        /// <summary>
        /// Returns one DesignDataProvider per row the procedure yields for the material, in reader
        /// order; a material with no rows gives an empty list, never null.
        /// </summary>
        public static List<IDesignDataProvider> SelectByMaterial(Connection connection, Guid materialId)
        {
            var outList = new List<IDesignDataProvider>();
            using (var handle = connection.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringPropertiesByMaterialsId))
                {
                    cmd.Parameters.Add(new SqlParameter("@MaterialsId", materialId));
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), true))
                    {
                        while (rdr.Read())
                        {
                            var proValue = new DesignData(rdr.GetGuid("EngineeringPropertyId"), rdr.GetGuid("MaterialsId"),
                                rdr.GetByte("DesignCode"), rdr.GetString("EngineeringPropertyXml"), rdr.GetString("PropertyTypeName"), rdr.GetEnum<DesignableTypes>("DesignableTypes"));
                            int propertiesChecksum = rdr.GetInt32("PropertyCheck");
                            // Each row's XML, type name and id are checked against its stored
                            // PropertyCheck before it is wrapped, so a row joins the result only
                            // after that check has returned.
                            XmlSerializableBase.ValidateCheckSum(proValue.DesignValues, proValue.DesignValuesTypeName, proValue.Id, propertiesChecksum);

                            outList.Add(new DesignDataProvider(proValue));
                        }
                    }
                }
            }
            return outList;
        }

        /// <summary>
        /// Sends only the id, XML, type name, designable types and a freshly computed checksum; the
        /// material id and design code are not sent, so this method cannot change them.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid id, DesignData designData)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocUpdateEngineeringProperties))
                {
                    cmd.Parameters.Add(new SqlParameter("@EngineeringPropertyId", id));
                    cmd.Parameters.Add(new SqlParameter("@EngineeringPropertyXml", designData.DesignValues));
                    cmd.Parameters.Add(new SqlParameter("@PropertyTypeName", designData.DesignValuesTypeName));
                    // The enum is sent as a short, the same width SqlImportDesignValue declares as
                    // SmallInt for @DesignableTypes.
                    cmd.Parameters.Add(new SqlParameter("@DesignableTypes", (short)designData.DesignableTypes));
                    // The checksum is keyed on the id argument, the same value sent as
                    // @EngineeringPropertyId, which is the id SelectByMaterial later passes to
                    // ValidateCheckSum for this row.
                    cmd.Parameters.Add(new SqlParameter("@PropertyCheck", XmlSerializableBase.GenerateCheckSum(designData.DesignValues, id)));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The caller supplies designData.Id, which serves as both the new row's key and the
        /// checksum key; no id is generated here.
        /// </summary>
        public static void Insert(TransactionProvider transaction, DesignData designData)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocInsertEngineeringProperties))
                {
                    cmd.Parameters.Add(new SqlParameter("@MaterialsId", designData.MaterialId));
                    cmd.Parameters.Add("@EngineeringPropertyId", SqlDbType.UniqueIdentifier).Value = designData.Id;
                    cmd.Parameters.Add(new SqlParameter("@DesignCode", designData.DesignCode));
                    cmd.Parameters.Add(new SqlParameter("@EngineeringPropertyXml", designData.DesignValues));
                    cmd.Parameters.Add(new SqlParameter("@PropertyTypeName", designData.DesignValuesTypeName));
                    cmd.Parameters.Add(new SqlParameter("@DesignableTypes", (short)designData.DesignableTypes));
                    cmd.Parameters.Add(new SqlParameter("@PropertyCheck", XmlSerializableBase.GenerateCheckSum(designData.DesignValues, designData.Id)));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes a single row by its EngineeringPropertyId; neither a checksum nor a material id
        /// is involved.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid id)
        {
            using (var handle = transaction.CreateHandle())
            {
                using (var cmd = handle.CreateCommand(_sprocDelEngineeringProperties))
                {
                    cmd.Parameters.Add("@EngineeringPropertyId", SqlDbType.UniqueIdentifier).Value = id;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
