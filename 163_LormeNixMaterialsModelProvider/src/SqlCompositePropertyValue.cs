/*
 * Stores the value each material holds for a composite property type, with a flag and an optional
 * formula id. Select returns every value for one material, without a transaction, and wraps each
 * in a CompositePropertyValueProvider. Update, Insert and Delete run on a handle from the caller's
 * TransactionProvider. A Guid.Empty formula id means the @FormulasId parameter is left off the
 * command altogether. Composite members handle this differently and send DBNull.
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
    internal static class SqlCompositePropertyValue
    {
		#region Constants
		private const string _sprocGetCompositePropertyValues =
			"[LormeNix].[Get_CompositePropertyValues]";

		private const string _sprocUpdateUserDefinedMaterialProperties =
			"[LormeNix].[Update_UserDefinedMaterialProperties]";
		
		private const string _sprocInsertUserDefinedMaterialProperties =
			"[LormeNix].[Insert_UserDefinedMaterialProperties]";
		
		private const string _sprocDelUserDefinedMaterialProperties =
			"[LormeNix].[Del_UserDefinedMaterialProperties]";
		#endregion


		#region Select
		public static List<ICompositePropertyValueProvider> Select(Connection connection,
																   Guid materialId)
		{
			List<ICompositePropertyValueProvider> propertyValues = new List<ICompositePropertyValueProvider>();

			// Passing null to CreateHandle means this read is not enlisted in any transaction.
			using (Connection.Handle handle = connection.CreateHandle(null))
			{
				using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyValue._sprocGetCompositePropertyValues))
				{
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;

					using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
					{
						while (reader.Read())
						{
                            // Each row keeps both its own id and the id of the property type it
                            // belongs to. The material id is not part of the built object; it is
                            // known only from the query argument.
                            CompositePropertyValue newPropertyValue = new CompositePropertyValue(reader.GetGuid("UserDefinedMaterialPropertiesId"),
                                                                                                 reader.GetGuid("MaterialPropertyListsId"),
                                                                                                 reader.GetString("Value"),
                                                                                                 reader.GetBoolean("IsValueConsumerModifiable"),
                                                                                                 reader.GetGuid("FormulasId"));

                            propertyValues.Add(new CompositePropertyValueProvider(connection, newPropertyValue));
						}
					}
				}
			}
            return propertyValues;
		}
		#endregion


        #region Update
        /// <summary>
        /// Only the value text, the modifiable flag and the formula are sent. The material and the
        /// property type a row belongs to cannot be changed through this method.
        /// </summary>
        public static void Update(TransactionProvider transaction,
                                  Guid userDefinedMaterialPropertiesId,
                                  CompositePropertyValue compositePropertyValue)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyValue._sprocUpdateUserDefinedMaterialProperties))
                {
                    command.Parameters.Add("@UserDefinedMaterialPropertiesId", SqlDbType.UniqueIdentifier).Value = userDefinedMaterialPropertiesId;
                    command.Parameters.Add("@Value", SqlDbType.NVarChar).Value = compositePropertyValue.Value;
                    command.Parameters.Add("@IsValueConsumerModifiable", SqlDbType.Bit).Value = compositePropertyValue.IsModifiable;
                    // When FormulaId is Guid.Empty no @FormulasId is added, so what happens to an
                    // existing formula link depends on how the procedure treats a missing
                    // parameter.
                    if (compositePropertyValue.FormulaId != Guid.Empty)
                        command.Parameters.Add("@FormulasId", SqlDbType.UniqueIdentifier).Value = compositePropertyValue.FormulaId;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion


        #region Insert
        /// <summary>
        /// The row id comes from compositePropertyValue.Id, and the material id is given separately
        /// because CompositePropertyValue does not hold it.
        /// </summary>
        public static void Insert(TransactionProvider transaction,
                                  Guid materialsId,
                                  CompositePropertyValue compositePropertyValue)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyValue._sprocInsertUserDefinedMaterialProperties))
                {
                    command.Parameters.Add("@UserDefinedMaterialPropertiesId", SqlDbType.UniqueIdentifier).Value = compositePropertyValue.Id;
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialsId;
                    // This links the value to its property type, so the type's row from
                    // SqlCompositePropertyType must already exist for the reference to resolve.
                    command.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = compositePropertyValue.CompositePropertyTypeId;
                    command.Parameters.Add("@Value", SqlDbType.NVarChar).Value = compositePropertyValue.Value;
                    command.Parameters.Add("@IsValueConsumerModifiable", SqlDbType.Bit).Value = compositePropertyValue.IsModifiable;
                    // As in Update, an empty formula id leaves @FormulasId off the command rather
                    // than sending NULL.
                    if (compositePropertyValue.FormulaId != Guid.Empty)
                        command.Parameters.Add("@FormulasId", SqlDbType.UniqueIdentifier).Value = compositePropertyValue.FormulaId;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
        
        #region Delete
        /// <summary>
        /// Deletes one value row by its own id; other values of the same material are not affected.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid userDefinedMaterialPropertiesId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositePropertyValue._sprocDelUserDefinedMaterialProperties))
                {
                    command.Parameters.Add("@UserDefinedMaterialPropertiesId ", SqlDbType.UniqueIdentifier).Value = userDefinedMaterialPropertiesId;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
