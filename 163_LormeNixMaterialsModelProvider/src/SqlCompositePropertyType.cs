/*
 * Stores composite property types as rows in the material property lists, using four stored
 * procedures. SelectAll reads every type, under the caller's transaction when one is given, and
 * wraps each in a CompositePropertyTypeProvider bound to the connection. Update and Insert write
 * the name and description together with the same four fixed values, so a row has the same flags
 * whichever method last saved it. Delete removes a row by id.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

#endregion

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlCompositePropertyType
    {
		#region Constants
		private const string _sprocGetCompositePropertyTypes =
			"[LormeNix].[Get_CompositePropertyTypes]";

		private const string _sprocUpdateMaterialPropertyLists =
			"[LormeNix].[Update_MaterialPropertyLists]";
		
		private const string _sprocInsertMaterialPropertyLists =
			"[LormeNix].[Insert_MaterialPropertyLists]";
		
		private const string _sprocDelMaterialPropertyLists =
			"[LormeNix].[Del_MaterialPropertyLists]";
		#endregion

		#region SelectAll
		public static List<ICompositePropertyTypeProvider> SelectAll(TransactionProvider transaction, Connection connection)
		{
			List<ICompositePropertyTypeProvider> propertyTypes = new List<ICompositePropertyTypeProvider>();

			// Passing the transaction lets this read run under it, so it can include rows that the
			// same transaction has written but not yet committed.
			using (Connection.Handle handle = connection.CreateHandle(transaction))
			{
				using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyType._sprocGetCompositePropertyTypes))
				{
					using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
					{
						while (reader.Read())
						{
                            // Only the id, name and description are read back; the fixed values
                            // that Update and Insert write are not part of CompositePropertyType.
                            CompositePropertyType newPropertyType = new CompositePropertyType(reader.GetGuid("MaterialPropertyListsId"),
                                                                                              reader.GetString("MaterialPropertyName"),
                                                                                              reader.GetString("Description"));
                            propertyTypes.Add(new CompositePropertyTypeProvider(connection, newPropertyType));
						}
					}
				}
			}

            return propertyTypes;
		}
		#endregion


        #region Update
        /// <summary>
        /// The row is chosen by the separate materialPropertyListsId argument, not by
        /// compositePropertyType.Id.
        /// </summary>
        public static void Update(TransactionProvider transaction,
                                  Guid materialPropertyListsId,
                                  CompositePropertyType compositePropertyType)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyType._sprocUpdateMaterialPropertyLists))
                {
                    command.Parameters.Add("@MaterialPropertyListsId ", SqlDbType.UniqueIdentifier).Value = materialPropertyListsId;
                    command.Parameters.Add("@MaterialPropertyName", SqlDbType.NVarChar).Value = compositePropertyType.Name;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = compositePropertyType.Description;
                    // These four fixed values are repeated in Insert, so a change to one of them
                    // here needs the same change there.
                    command.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = 1;
                    command.Parameters.Add("@PropertyDataType", SqlDbType.TinyInt).Value = 2;
                    command.Parameters.Add("@MeasurementType", SqlDbType.SmallInt).Value = -1;
                    command.Parameters.Add("@EnumType", SqlDbType.NVarChar).Value = "Composite";

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion


        #region Insert
        /// <summary>
        /// The row id is taken from compositePropertyType.Id, so the caller must assign it before
        /// inserting.
        /// </summary>
        public static void Insert(TransactionProvider transaction, CompositePropertyType compositePropertyType)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyType._sprocInsertMaterialPropertyLists))
                {
                    command.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = compositePropertyType.Id;
                    command.Parameters.Add("@MaterialPropertyName", SqlDbType.NVarChar).Value = compositePropertyType.Name;
                    command.Parameters.Add("@Description", SqlDbType.NVarChar).Value = compositePropertyType.Description;
                    command.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = 1;
                    command.Parameters.Add("@PropertyDataType", SqlDbType.TinyInt).Value = 2;
                    command.Parameters.Add("@MeasurementType", SqlDbType.SmallInt).Value = -1;
                    command.Parameters.Add("@EnumType", SqlDbType.NVarChar).Value = "Composite";

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
        
        #region Delete
        /// <summary>
        /// Deletes only by property list id; whatever the procedure does about values that still
        /// use this type is not handled here.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialPropertyListsId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyType._sprocDelMaterialPropertyLists))
                {
                    command.Parameters.Add("@MaterialPropertyListsId ", SqlDbType.UniqueIdentifier).Value = materialPropertyListsId;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
