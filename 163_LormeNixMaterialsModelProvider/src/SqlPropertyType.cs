/*
 * Reads and writes property types, the named property kinds with a data type, measurement type and
 * optional enum type name. SelectAll loads all of them at once, with no filter, and wraps each in
 * a PropertyTypeProvider. Update, Insert and Delete each open a handle from the given transaction
 * and call one stored procedure keyed by the MaterialPropertyListsId. Update and Insert both store
 * a missing EnumType as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using LormeNix.Infrastructure.DAC;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlPropertyType
    {
        #region sproc

        private const string _sprocGetMaterialPropertyTypes = "[LormeNix].[Get_MaterialPropertyTypes]";
        private const string _sprocUpdateMaterialPropertyLists = "[LormeNix].[Update_MaterialPropertyLists]";
        private const string _sprocInsertMaterialPropertyLists = "[LormeNix].[Insert_MaterialPropertyLists]";
        private const string _sprocDelMaterialPropertyLists = "[LormeNix].[Del_MaterialPropertyLists]";

        #endregion sproc

        #region MaterialProperties data access code

        /// <summary>
        /// The caller's transaction is handed to CreateHandle, while the other readers in this
        /// document pass null. Returns an empty list when no rows exist.
        /// </summary>
        public static List<IPropertyTypeProvider> SelectAll(TransactionProvider transaction, Connection connection)
        {
            #region construction

            Func<TypedDataReader, IPropertyTypeProvider> read = delegate(TypedDataReader r)
            {
                var id = r.GetGuid("MaterialPropertyListsId");
                var name = r.GetString("MaterialPropertyName");
                var description = r.GetString("Description");
                var isUserDefined = r.GetBoolean("IsUserDefined");
                // PropertyDataType is read as a byte and cast to DataTypeEnum; a C# enum cast does
                // not check that the byte is a defined member.
                var dataType = (DataTypeEnum)r.GetByte("PropertyDataType");
                // Kept as a raw Int16; no mapping to a named type happens here.
                var measurementType = r.GetInt16("MeasurementType");
                var enumType = r.GetString("EnumType");

                var propertyType = new PropertyType(id, name, description, isUserDefined, dataType, measurementType,
                                                  enumType);
                return new PropertyTypeProvider(connection, propertyType); 
            };

            #endregion construction

            var all = new List<IPropertyTypeProvider>();

            // The command gets no parameters, so the procedure returns every property type.
            using (var handle = connection.CreateHandle(transaction))
            using (var cmd = handle.CreateCommand(_sprocGetMaterialPropertyTypes))
            {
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
        /// Every column except the id is rewritten from propertyType, so omitted fields are not
        /// preserved.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialPropertyListsId, PropertyType propertyType)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocUpdateMaterialPropertyLists))
            {
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = materialPropertyListsId;
                cmd.Parameters.Add("@MaterialPropertyName", SqlDbType.NVarChar).Value = propertyType.Name;
                cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = propertyType.Description;
                cmd.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = propertyType.IsUserDefined;
                // The enum value is passed for a TinyInt parameter, matching the byte that
                // SelectAll reads back.
                cmd.Parameters.Add("@PropertyDataType", SqlDbType.TinyInt).Value = propertyType.DataType;
                cmd.Parameters.Add("@MeasurementType", SqlDbType.SmallInt).Value = propertyType.MeasurementType;
                // As in Insert, a null EnumType is stored as an empty string.
                cmd.Parameters.Add("@EnumType", SqlDbType.NVarChar).Value = propertyType.EnumType ?? string.Empty;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The row id comes from propertyType.Id, so it must be set before the call.
        /// </summary>
        public static void Insert(TransactionProvider transaction, PropertyType propertyType)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocInsertMaterialPropertyLists))
            {
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = propertyType.Id;
                cmd.Parameters.Add("@MaterialPropertyName", SqlDbType.NVarChar).Value = propertyType.Name;
                cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = propertyType.Description;
                cmd.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = propertyType.IsUserDefined;
                cmd.Parameters.Add("@PropertyDataType", SqlDbType.TinyInt).Value = propertyType.DataType;
                cmd.Parameters.Add("@MeasurementType", SqlDbType.SmallInt).Value = propertyType.MeasurementType;
                // A null or empty EnumType becomes an empty string, the same result Update gets
                // with ??.
                cmd.Parameters.Add(new SqlParameter("@enumType", SqlDbType.NVarChar)).Value = string.IsNullOrEmpty(propertyType.EnumType) ? string.Empty : propertyType.EnumType;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one property type row by its id inside the caller's transaction.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialPropertyListsId)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocDelMaterialPropertyLists))
            {
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = materialPropertyListsId;

                cmd.ExecuteNonQuery();
            }
        }

        #endregion MaterialProperties data access code
    }
}
