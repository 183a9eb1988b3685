/*
 * Reads and writes property definitions, the rows that attach a property type and a display unit
 * to a material category. Select loads every definition of one category with a null transaction
 * and wraps each in a PropertyDefinitionProvider on the given connection. Update, Insert, Delete
 * and CleanProperties each open a handle from the caller's transaction and run one stored
 * procedure, and CleanProperties clears a whole category at once.
 */
using System;
using System.Collections.Generic;
using System.Data;

using LormeNix.Infrastructure.DAC;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlPropertyDefinition
    {
        #region sproc

        private const string _sprocGetMaterialCategoryPropertiesByMaterialCategoriesId = "[LormeNix].[Get_MaterialCategoryPropertiesByMaterialCategoriesId]";
        private const string _sprocUpdateMaterialCategoryProperties = "[LormeNix].[Update_MaterialCategoryProperties]";
        private const string _sprocInsertMaterialCategoryProperties = "[LormeNix].[Insert_MaterialCategoryProperties]";
        private const string _sprocDeleteMaterialCategoryProperties = "[LormeNix].[Del_MaterialCategoryProperties]";
        private const string _sprocDeleteMaterialCategoryPropertiesByParent = "[LormeNix].[Del_MaterialCategoryPropertiesByMaterialCategoriesId]";

        #endregion sproc

        #region MaterialProperties data access code

        /// <summary>
        /// Returns an empty list when the category has no definitions. The read uses a null
        /// transaction, not one from the caller.
        /// </summary>
        public static List<IPropertyDefinitionProvider> Select(Connection connection, Guid materialCategoriesId)
        {
            #region construction

            Func<TypedDataReader, IPropertyDefinitionProvider> read = delegate(TypedDataReader r)
            {
                var propertyDefinitionId = r.GetGuid("MaterialCategoryPropertiesId");
                var propertyTypeId = r.GetGuid("MaterialPropertyListsId");
                // The column is read as a 16-bit value and widened to int for PropertyDefinition.
                // Update and Insert write it back as SmallInt, so only values in -32768..32767
                // survive a round trip.
                var displayUnitType = (int)r.GetInt16("DisplayUnitType");
                var propertyDefinition = new PropertyDefinition(propertyDefinitionId, propertyTypeId, displayUnitType);
                return new PropertyDefinitionProvider(connection, propertyDefinition);
            };

            #endregion construction

            var all = new List<IPropertyDefinitionProvider>();

            using (var handle = connection.CreateHandle(null))
            using (var cmd = handle.CreateCommand(_sprocGetMaterialCategoryPropertiesByMaterialCategoriesId))
            {
                cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoriesId;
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
        /// The row is chosen by materialCategoryPropertiesId, not by propertyDefinition.Id. Only
        /// the property type and display unit are rewritten, and no category id is sent.
        /// </summary>
        public static void Update(TransactionProvider transaction, Guid materialCategoryPropertiesId, PropertyDefinition propertyDefinition)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocUpdateMaterialCategoryProperties))
            {
                cmd.Parameters.Add("@MaterialCategoryPropertiesId ", SqlDbType.UniqueIdentifier).Value = materialCategoryPropertiesId;
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = propertyDefinition.PropertyTypeId;
                cmd.Parameters.Add("@DisplayUnitType", SqlDbType.SmallInt).Value = propertyDefinition.DisplayUnitType;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The new row's id comes from propertyDefinition.Id, and its category from the separate
        /// materialCategoriesId, because PropertyDefinition as built in Select has no category id.
        /// </summary>
        public static void Insert(TransactionProvider transaction, Guid materialCategoriesId, PropertyDefinition propertyDefinition)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocInsertMaterialCategoryProperties))
            {
                cmd.Parameters.Add("@MaterialCategoryPropertiesId ", SqlDbType.UniqueIdentifier).Value = propertyDefinition.Id;
                cmd.Parameters.Add("@MaterialPropertyListsId", SqlDbType.UniqueIdentifier).Value = propertyDefinition.PropertyTypeId;
                cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoriesId;
                cmd.Parameters.Add("@DisplayUnitType", SqlDbType.SmallInt).Value = propertyDefinition.DisplayUnitType;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes a single definition row by its id.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid materialCategoryPropertiesId)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocDeleteMaterialCategoryProperties))
            {
                cmd.Parameters.Add("@MaterialCategoryPropertiesId ", SqlDbType.UniqueIdentifier).Value = materialCategoryPropertiesId;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes the whole MaterialCategory but uses only its Id, removing every property
        /// definition of that category in one call.
        /// </summary>
        public static void CleanProperties(TransactionProvider transaction, MaterialCategory entity)
        {
            using (var h = transaction.CreateHandle())
            using (var cmd = h.CreateCommand(_sprocDeleteMaterialCategoryPropertiesByParent))
            {
                cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = entity.Id;
                cmd.ExecuteNonQuery();
            }
        }

        #endregion MaterialProperties data access code
    }
}
