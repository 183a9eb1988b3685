/*
 * Reads and writes material property values, each row holding one value of a property type for one
 * material. Both readers use the same column mapping: SelectAll returns a flat list for one
 * material, and SelectAllByMaterialCategory groups a whole category's values by material id. Both
 * readers pass null to CreateHandle. Update, Insert, Delete and CleanMaterialPropertyValues each
 * open a handle from the caller's transaction and run one stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using LormeNix.Infrastructure.DAC;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlPropertyData
    {
        #region sproc

        private const string _sprocGetMaterialPropertyValues = "[LormeNix].[Get_MaterialPropertyValues]";
        private const string _sprocUpdateUserDefinedMaterialProperties = "[LormeNix].[Update_UserDefinedMaterialProperties]";
        private const string _sprocInsertUserDefinedMaterialProperties = "[LormeNix].[Insert_UserDefinedMaterialProperties]";
        private const string _sprocDelUserDefinedMaterialProperties = "[LormeNix].[Del_UserDefinedMaterialProperties]";
        private const string _sprocDeleteUserDefinedPropertiesByMaterial = "[LormeNix].[Del_UserDefinedPropertiesByMaterialsId]";
        private const string _sprocGetMaterialPropertyValuesByMaterialCategory = "[LormeNix].[Get_MaterialPropertyValuesByMaterialCategory]";

        #endregion sproc

        #region MaterialProperties data access code

        /// <summary>
        /// Each row becomes a PropertyDataProvider bound to the given connection. A material with
        /// no values yields an empty list, not null.
        /// </summary>
        public static List<IPropertyDataProvider> SelectAll(Connection connection, Guid materialId)
        {
            #region construction

            // PropertyDataType is read with GetEnum, and EnumType is kept as a string, so each
            // value carries both its data type and the name of any enum type it uses.
            Func<TypedDataReader, IPropertyDataProvider> read = delegate(TypedDataReader r)
            {
                var userDefinedMaterialPropertyId = r.GetGuid("UserDefinedMaterialPropertiesId");
                var propertyTypeId = r.GetGuid("MaterialPropertyListsId");
                var value = r.GetString("Value");
                var isValueUserModifiable = r.GetBoolean("IsValueConsumerModifiable"); ;
                var propertyDataType = r.GetEnum<DataTypeEnum>("PropertyDataType");
                var enumType = r.GetString("EnumType");

                var propertyData = new PropertyData(userDefinedMaterialPropertyId, propertyTypeId, value, isValueUserModifiable, propertyDataType, enumType);
                return new PropertyDataProvider(connection, propertyData);
            };

            #endregion construction

            var all = new List<IPropertyDataProvider>();

            // Reads with a null transaction instead of taking one from the caller.
            using (var handle = connection.CreateHandle(null))
            using (var cmd = handle.CreateCommand(_sprocGetMaterialPropertyValues))
            {
                cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                using (var r = new TypedDataReader(cmd.ExecuteReader(), true))
                {
                    while (r.Read())
                    {
                        all.Add(read(r));
                    }
                }
            }

            return all;
        }

        /// <summary>
        /// Rows are grouped under their MaterialsId, and a material with no values gets no key at
        /// all, so look up with TryGetValue rather than the indexer. Example: rows for materials A,
        /// B, A give {A: [row1, row3], B: [row2]}, with reader order kept inside each list.
        /// </summary>
        public static Dictionary<Guid, List<IPropertyDataProvider>> 
            SelectAllByMaterialCategory(Connection connection, Guid materialCategoryId)
        {
            #region construction

            // Returns the material id beside the provider because PropertyData, as built here,
            // holds no material id to group by.
            Func<TypedDataReader, KeyValuePair<Guid, IPropertyDataProvider>> read = delegate(TypedDataReader r)
            {
                var userDefinedMaterialPropertyId = r.GetGuid("UserDefinedMaterialPropertiesId");
                var materialId = r.GetGuid("MaterialsId");
                var propertyTypeId = r.GetGuid("MaterialPropertyListsId");
                var value = r.GetString("Value");
                var isValueUserModifiable = r.GetBoolean("IsValueConsumerModifiable"); ;
                var propertyDataType = r.GetEnum<DataTypeEnum>("PropertyDataType");
                var enumType = r.GetString("EnumType");

                // create property data and property provider
                var propertyData =
                        new PropertyData(userDefinedMaterialPropertyId, propertyTypeId, value, isValueUserModifiable,
                                         propertyDataType, enumType);

                return new KeyValuePair<Guid, IPropertyDataProvider>(materialId, new PropertyDataProvider(connection, propertyData));
            };

            #endregion construction

            var all = new Dictionary<Guid, List<IPropertyDataProvider>>();

            using (var handle = connection.CreateHandle(null))
            using (var cmd = handle.CreateCommand(_sprocGetMaterialPropertyValuesByMaterialCategory))
            {
                // Built with new SqlParameter(name, value), so the SQL type is inferred from the
                // Guid as UniqueIdentifier, unlike the explicitly typed parameters elsewhere.
                var par = new SqlParameter("@MaterialCategoryId", materialCategoryId);
                cmd.Parameters.Add(par);

                using (var r = new TypedDataReader(cmd.ExecuteReader(), true))
                {
                    while (r.Read())
                    {
                        var item = read(r);

                        List<IPropertyDataProvider> list;
                        // The first row seen for a material creates and registers its list; later
                        // rows for that material append to the same list object.
                        if (!all.TryGetValue(item.Key, out list))
                        {
                            list = new List<IPropertyDataProvider>();
                            all.Add(item.Key, list);
                        }

                        list.Add(item.Value);
                    }
                }
            }

            return all;
        }

        /// <summary>
        /// Only Value and IsModifiable are sent. The property type and owning material of an
        /// existing row are not passed, so this call cannot change them.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid userDefinedMaterialPropertiesId, PropertyData propertyData)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocUpdateUserDefinedMaterialProperties))
            {
                cmd.Parameters.Add("@UserDefinedMaterialPropertiesId", SqlDbType.UniqueIdentifier).Value = userDefinedMaterialPropertiesId;
                cmd.Parameters.Add("@Value", SqlDbType.NVarChar).Value = propertyData.Value;
                cmd.Parameters.Add("@IsValueConsumerModifiable", SqlDbType.Bit).Value = propertyData.IsModifiable;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The row id is taken from propertyData.Id, so it must be assigned before inserting. The
        /// material id is a separate argument because PropertyData has no material id.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid materialsId, PropertyData propertyData)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocInsertUserDefinedMaterialProperties))
            {
                cmd.Parameters.Add("@UserDefinedMaterialPropertiesId", SqlDbType.UniqueIdentifier).Value = propertyData.Id;
                cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = propertyData.PropertyTypeId;
                cmd.Parameters.Add("@Value", SqlDbType.NVarChar).Value = propertyData.Value;
                cmd.Parameters.Add("@IsValueConsumerModifiable", SqlDbType.Bit).Value = propertyData.IsModifiable;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes exactly one value row, chosen by its own id.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid userDefinedMaterialPropertiesId)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocDelUserDefinedMaterialProperties))
            {
                cmd.Parameters.Add("@UserDefinedMaterialPropertiesId ", SqlDbType.UniqueIdentifier).Value = userDefinedMaterialPropertiesId;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes all property value rows of one material in a single procedure call, inside the
        /// caller's transaction.
        /// </summary>
        public static void CleanMaterialPropertyValues(TransactionProvider transaction, Guid materialId)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocDeleteUserDefinedPropertiesByMaterial))
            {
                cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
                cmd.ExecuteNonQuery();
            }
        }

        #endregion MaterialProperties data access code
    }
}
