/*
 * Writes one imported design value for a material and design code as an upsert. A lookup finds any
 * existing engineering-property row for that pair, and the same handle then runs either the update
 * or the insert procedure. The checksum comes from XmlSerializableBase.GenerateCheckSum over the
 * XML and the chosen row id, the same pairing SqlDesignData uses, so SelectByMaterial can validate
 * imported rows.
 */
using System;
using System.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlImportDesignValue
    {
        #region Sql

        private const string _sprocInsertEngineeringProperties = "[LormeNix].[Insert_EngineeringProperties]";
        private const string _sprocUpdateEngineeringProperties = "[LormeNix].[Update_EngineeringProperties]";
        private const string _sprocGetEngineeringProperties = "[LormeNix].[Get_MaterialEngineeringProperties]";

        #endregion

        public static void Update(TransactionProvider transaction, Guid materialId, byte desCode, string xml, string typeName, short designableTypes)
        {
            using (var handle = transaction.CreateHandle())
            {
                Guid unique;
                bool exists;
                using (var cmd = handle.CreateCommand(_sprocGetEngineeringProperties))
                {
                    cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                    cmd.Parameters.Add("@DesignCode", SqlDbType.TinyInt).Value = desCode;
                    using (var rdr = new TypedDataReader(cmd.ExecuteReader(), false))
                    {
                        // Only the first matching row is used. For example, if material M with
                        // design code 3 already has row X, X is reused and the update runs; with
                        // no row, a new Guid G is generated and the insert creates row G for M and
                        // 3.
                        if (rdr.Read())
                        {
                            exists = true;
                            unique = rdr.GetGuid("EngineeringPropertyId");
                        }
                        else
                        {
                            exists = false;
                            unique = Guid.NewGuid();
                        }
                    }
                }

                var sproc = exists ? _sprocUpdateEngineeringProperties : _sprocInsertEngineeringProperties;
                using (var cmd = handle.CreateCommand(sproc))
                {
                    cmd.Parameters.Add("@EngineeringPropertyId", SqlDbType.UniqueIdentifier).Value = unique;
                    cmd.Parameters.Add("@DesignableTypes", SqlDbType.SmallInt).Value = designableTypes;
                    // The material id and design code are sent only to the insert, which matches
                    // the update's parameter set in SqlDesignData.Update, where neither is sent.
                    if (!exists)
                    {
                        cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                        cmd.Parameters.Add("@DesignCode", SqlDbType.TinyInt).Value = desCode;
                    }
                    cmd.Parameters.Add("@EngineeringPropertyXml", SqlDbType.Xml).Value = xml;
                    cmd.Parameters.Add("@PropertyTypeName", SqlDbType.VarChar).Value = typeName;
                    int check = XmlSerializableBase.GenerateCheckSum(xml, unique);
                    cmd.Parameters.Add("@PropertyCheck", SqlDbType.Int).Value = check;

                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
