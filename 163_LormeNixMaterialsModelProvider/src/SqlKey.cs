/*
 * Turns bare Guid ids into key objects that also carry their parent ids, running one named
 * database routine per key kind through a Connection handle and a TypedDataReader. Each Find
 * method binds one Guid parameter, reads at most the first row and builds the full key from that
 * row's parent columns. When no row comes back it returns a key built from the id alone, except
 * the two part-code lookups, which return null. SelectMaterialKey and GetInventoryMaterialKeys
 * forward the caller's TransactionProvider to the handle, while the other lookups pass null.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlKey
    {
        /// <summary>
        /// Same query as SelectMaterialKey, run with the caller's transaction; the material name it
        /// reads is thrown away and only the key is returned.
        /// </summary>
        public static MaterialKey FindMaterialKey(TransactionProvider transaction, Connection connection, Guid materialId)
        {
            string name;
            return SelectMaterialKey(transaction, connection, materialId, out name);
        }

        /// <summary>
        /// Found: MaterialKey(MaterialCategoriesId, materialId) plus the MaterialName column. Not
        /// found: MaterialKey(materialId) with name left as string.Empty. Example: an id with a row
        /// whose category is C and name "Stud" gives (MaterialKey(C, id), "Stud").
        /// </summary>
        public static MaterialKey SelectMaterialKey(TransactionProvider transaction, Connection connection, Guid materialId, out string name)
        {
            MaterialKey materialKey = null;
            // Assigned before the query so the not-found path still returns a defined name.
            name = string.Empty;

            // The caller's transaction goes to CreateHandle here; the single-id lookups further
            // down pass null instead.
            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialsByMaterialsId))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialsId", materialId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        // Only the first row is used, and any further rows the routine returns are
                        // ignored; every lookup below follows the same rule.
                        if (reader.Read())
                        {
                            // The input materialId is reused rather than read back, so the key's
                            // own id always equals the argument.
                            materialKey = new MaterialKey(reader.GetGuid("MaterialCategoriesId"), materialId);
                            name = reader.GetString("MaterialName");
                        }
                    }
                }
            }

            // On a miss the key carries only the material id and no category id.
            return materialKey == null ? new MaterialKey(materialId) : materialKey;
        }

        /// <summary>
        /// Builds a three-part key from the definition's category, its property list and the
        /// definition id itself; on a miss, only the definition id is set.
        /// </summary>
        public static PropertyDefinitionKey FindPropertyDefinitionKey(Connection connection, Guid propertyDefinitionId)
        {
            PropertyDefinitionKey propertyDefinitionKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCategoryPropertiesById))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialCategoryPropertiesId", propertyDefinitionId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            propertyDefinitionKey = new PropertyDefinitionKey(
                                reader.GetGuid("MaterialCategoriesId"),
                                reader.GetGuid("MaterialPropertyListsId"),
                                propertyDefinitionId);
                        }
                    }
                }
            }

            return propertyDefinitionKey == null ? new PropertyDefinitionKey(propertyDefinitionId) : propertyDefinitionKey;
        }

        public static AggregateProductKey FindAggregateProductKey(Connection connection, Guid aggregateProductId)
        {
            AggregateProductKey aggregateProductKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetAggregatesByMaterialsId))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialsId", aggregateProductId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            aggregateProductKey = new AggregateProductKey(reader.GetGuid("ParentMaterialCategoryId"), aggregateProductId);
                        }
                    }
                }
            }

            return aggregateProductKey == null ? new AggregateProductKey(aggregateProductId) : aggregateProductKey;
        }

        /// <summary>
        /// The parent of an accumulation scheme is the block in the BlocksId column; on a miss,
        /// only the scheme id is set.
        /// </summary>
        public static AccumulationSchemeKey FindAccumulationSchemeKey(Connection connection, Guid schemeId)
        {
            AccumulationSchemeKey accumulationSchemeKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetAccumulationSchemes))
                {
                    command.Parameters.Add(new SqlParameter("@AccumulationSchemesId", schemeId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            accumulationSchemeKey = new AccumulationSchemeKey(reader.GetGuid("BlocksId"), schemeId);
                        }
                    }
                }
            }

            return accumulationSchemeKey == null ? new AccumulationSchemeKey(schemeId) : accumulationSchemeKey;
        }

        /// <summary>
        /// The parent here is a whole MaterialKey, so the result nests category, material and
        /// configuration. Example: a row with category C and material M for configuration X gives
        /// CompositeConfigurationKey(MaterialKey(C, M), X).
        /// </summary>
        public static CompositeConfigurationKey FindCompositeConfigurationKey(Connection connection, Guid compositeConfigurationId)
        {
            CompositeConfigurationKey compositeConfigurationKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialsByCompositeConfigurationsId))
                {
                    command.Parameters.Add(new SqlParameter("@CompositeConfigurationsId", compositeConfigurationId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            compositeConfigurationKey = new CompositeConfigurationKey(
                                new MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId")),
                                compositeConfigurationId);
                        }
                    }
                }
            }

            return compositeConfigurationKey == null ? new CompositeConfigurationKey(compositeConfigurationId) : compositeConfigurationKey;
        }

        public static ConsiderGroupKey FindConsiderGroupKey(Connection connection, Guid considerGroupId)
        {
            ConsiderGroupKey considerGroupKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetConsiderListsById))
                {
                    command.Parameters.Add(new SqlParameter("@ConsiderListsId", considerGroupId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            considerGroupKey = new ConsiderGroupKey(reader.GetGuid("BlocksId"), considerGroupId);
                        }
                    }
                }
            }

            return considerGroupKey == null ? new ConsiderGroupKey(considerGroupId) : considerGroupKey;
        }

        /// <summary>
        /// Builds a three-part key of block, SchemeType and scheme id, with SchemeType read from
        /// the row through GetEnum; on a miss, neither block nor type is set.
        /// </summary>
        public static MaterialSchemeKey FindMaterialSchemeKey(Connection connection, Guid schemeId)
        {
            MaterialSchemeKey materialSchemeKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesBySchemesId))
                {
                    command.Parameters.Add(new SqlParameter("@RoundingWastageSchemesId", schemeId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialSchemeKey = new MaterialSchemeKey(reader.GetGuid("BlocksId"), reader.GetEnum<SchemeType>("SchemeType"), schemeId);
                        }
                    }
                }
            }

            return materialSchemeKey == null ? new MaterialSchemeKey(schemeId) : materialSchemeKey;
        }

        /// <summary>
        /// Rule keys wrap a MaterialSchemeKey whose scheme id comes from the
        /// RoundingWastageSchemesId column, not from the argument. The length, quantity, cost,
        /// cost-component and cost-material-category lookups share this row shape and differ only
        /// in routine and parameter name.
        /// </summary>
        public static MaterialRuleKey FindLengthConsumptionRuleKey(Connection connection, Guid ruleId)
        {
            MaterialRuleKey materialRuleKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                // Binds the length rule id as @RoundingWastageRulesId.
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesByLengthRulesId))
                {
                    command.Parameters.Add(new SqlParameter("@RoundingWastageRulesId", ruleId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialRuleKey = new MaterialRuleKey(
                                new MaterialSchemeKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetEnum<SchemeType>("SchemeType"),
                                    reader.GetGuid("RoundingWastageSchemesId")),
                                ruleId);
                        }
                    }
                }
            }

            return materialRuleKey == null ? new MaterialRuleKey(ruleId) : materialRuleKey;
        }

        public static MaterialRuleKey FindQuantityConsumptionRuleKey(Connection connection, Guid ruleId)
        {
            MaterialRuleKey materialRuleKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesByQuantityRulesId))
                {
                    command.Parameters.Add(new SqlParameter("@QuantityWastageRulesId", ruleId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialRuleKey = new MaterialRuleKey(
                                new MaterialSchemeKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetEnum<SchemeType>("SchemeType"),
                                    reader.GetGuid("RoundingWastageSchemesId")),
                                ruleId);
                        }
                    }
                }
            }

            return materialRuleKey == null ? new MaterialRuleKey(ruleId) : materialRuleKey;
        }

        public static MaterialRuleKey FindCostConsumptionRuleKey(Connection connection, Guid ruleId)
        {
            MaterialRuleKey materialRuleKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesByCostRulesId))
                {
                    command.Parameters.Add(new SqlParameter("@CostWastageRulesId", ruleId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialRuleKey = new MaterialRuleKey(
                                new MaterialSchemeKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetEnum<SchemeType>("SchemeType"),
                                    reader.GetGuid("RoundingWastageSchemesId")),
                                ruleId);
                        }
                    }
                }
            }

            return materialRuleKey == null ? new MaterialRuleKey(ruleId) : materialRuleKey;
        }

        public static MaterialRuleKey FindMaterialCostComponentRuleKey(Connection connection, Guid ruleId)
        {
            MaterialRuleKey materialRuleKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesByCostSchemeComponentRulesId))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialCostSchemeRulesId", ruleId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialRuleKey = new MaterialRuleKey(
                                new MaterialSchemeKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetEnum<SchemeType>("SchemeType"),
                                    reader.GetGuid("RoundingWastageSchemesId")),
                                ruleId);
                        }
                    }
                }
            }

            return materialRuleKey == null ? new MaterialRuleKey(ruleId) : materialRuleKey;
        }

        /// <summary>
        /// The material-category counterpart of FindMaterialCostComponentRuleKey: same parameter
        /// name and row shape, but a different routine.
        /// </summary>
        public static MaterialRuleKey FindMaterialCostMaterialCategoryRuleKey(Connection connection, Guid ruleId)
        {
            MaterialRuleKey materialRuleKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetRoundingWastageSchemesByCostSchemeMaterialCategoryRulesId))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialCostSchemeRulesId", ruleId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialRuleKey = new MaterialRuleKey(
                                new MaterialSchemeKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetEnum<SchemeType>("SchemeType"),
                                    reader.GetGuid("RoundingWastageSchemesId")),
                                ruleId);
                        }
                    }
                }
            }

            return materialRuleKey == null ? new MaterialRuleKey(ruleId) : materialRuleKey;
        }

        public static SubstitutionGroupKey FindSubstitutionGroupKey(Connection connection, Guid groupId)
        {
            SubstitutionGroupKey substitutionGroupKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetSubstitutionCategoriesById))
                {
                    command.Parameters.Add(new SqlParameter("@BlockSubstitutionCategoriesId", groupId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            substitutionGroupKey = new SubstitutionGroupKey(reader.GetGuid("BlocksId"), groupId);
                        }
                    }
                }
            }

            return substitutionGroupKey == null ? new SubstitutionGroupKey(groupId) : substitutionGroupKey;
        }

        /// <summary>
        /// The parent is a full SubstitutionGroupKey built from BlocksId and
        /// BlockSubstitutionCategoriesId. Example: a row with block B and group G for order O gives
        /// SubstitutionOrderKey(SubstitutionGroupKey(B, G), O).
        /// </summary>
        public static SubstitutionOrderKey FindSubstitutionOrderKey(Connection connection, Guid orderId)
        {
            SubstitutionOrderKey substitutionOrderKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetBlockSubstitutionCategoryRulesById))
                {
                    command.Parameters.Add(new SqlParameter("@BlockSubstitutionCategoryRulesId", orderId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            substitutionOrderKey = new SubstitutionOrderKey(
                                new SubstitutionGroupKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetGuid("BlockSubstitutionCategoriesId")),
                                orderId);
                        }
                    }
                }
            }

            return substitutionOrderKey == null ? new SubstitutionOrderKey(orderId) : substitutionOrderKey;
        }

        /// <summary>
        /// Unlike the other single-id lookups, this one returns null when no row exists, so callers
        /// must check for null. Example: an unknown part code yields (null, isSystem true), and a
        /// found one yields the row's material key and its IsSystemLevel flag.
        /// </summary>
        public static MaterialKey FindSystemPartCodeKey(Connection connection, Guid partCodeId, out bool isSystem)
        {
            // Defaults to true, and stays true when the routine returns no row.
            isSystem = true;
            MaterialKey materialKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialsByPartCodesId))
                {
                    command.Parameters.Add(new SqlParameter("@PartCodesId", partCodeId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            materialKey = new MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId"));
                            isSystem = reader.GetBoolean("IsSystemLevel");
                        }
                    }
                }
            }

            return materialKey;
        }

        /// <summary>
        /// Returns the business and facility ids of a part code as a DualKey, or null on a miss;
        /// there is no id-only fallback here.
        /// </summary>
        public static DualKey FindFacilityPartCodeKey(Connection connection, Guid partCodeId)
        {
            DualKey dual = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetBusinessAndFacilityByPartCodesId))
                {
                    command.Parameters.Add(new SqlParameter("@PartCodesId", partCodeId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            dual = new DualKey(reader.GetGuid("BusinessesId"), reader.GetGuid("FacilitiesId"));
                        }
                    }
                }
            }

            return dual;
        }

        /// <summary>
        /// Get all inventory materials.
        /// </summary>
        public static List<InventoryMaterialKey> GetInventoryMaterialKeys(
            TransactionProvider transaction, Connection connection)
        {
            // Starts empty, so a routine with no rows returns an empty list, never null.
            var list = new List<InventoryMaterialKey>();

            using (Connection.Handle handle = connection.CreateHandle(transaction))
            {
                // This command binds no parameters; the caller's transaction is forwarded to the
                // handle.
                using (SqlCommand command = handle.CreateCommand(_sprocGetInventory))
                {
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        // Every row is read, and the list keeps the order the routine returns;
                        // each entry pairs a block id with a full material key.
                        while (reader.Read())
                        {
                            list.Add(new InventoryMaterialKey(
                                reader.GetGuid("BlocksId"),
                                new MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId"))));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The parent of a cost category is the block in BlocksId; on a miss, only the cost
        /// category id is set.
        /// </summary>
        public static CostCategoryKey FindCostCategoryKey(Connection connection, Guid costCategoryId)
        {
            CostCategoryKey costCategoryKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCostCategoriesById))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialCostCategoriesId", costCategoryId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            costCategoryKey = new CostCategoryKey(reader.GetGuid("BlocksId"), costCategoryId);
                        }
                    }
                }
            }

            return costCategoryKey == null ? new CostCategoryKey(costCategoryId) : costCategoryKey;
        }

        /// <summary>
        /// The parent is a CostCategoryKey built from BlocksId and MaterialCostCategoriesId, so the
        /// result nests block, cost category and effective date.
        /// </summary>
        public static EffectiveDateKey FindEffectiveDateKey(Connection connection, Guid effectiveDateId)
        {
            EffectiveDateKey effectiveDateKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCostCategoriesByCostEffectiveDatesId))
                {
                    command.Parameters.Add(new SqlParameter("@CostEffectiveDatesId", effectiveDateId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            effectiveDateKey = new EffectiveDateKey(
                                new CostCategoryKey(reader.GetGuid("BlocksId"), reader.GetGuid("MaterialCostCategoriesId")),
                                effectiveDateId);
                        }
                    }
                }
            }

            return effectiveDateKey == null ? new EffectiveDateKey(effectiveDateId) : effectiveDateKey;
        }

        /// <summary>
        /// The richest key: an effective-date chain (block, cost category, effective date), a
        /// material key, two enums for costing method and base units, and the cost id. On a miss
        /// all of these except the id are left unset.
        /// </summary>
        public static MaterialCostKey FindMaterialCostKey(Connection connection, Guid materialCostId)
        {
            MaterialCostKey materialCostKey = null;
            using (Connection.Handle handle = connection.CreateHandle(null))
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetMaterialCostsById))
                {
                    command.Parameters.Add(new SqlParameter("@MaterialCostsId", materialCostId));
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader()))
                    {
                        if (reader.Read())
                        {
                            var effectiveDateKey = new EffectiveDateKey(
                                new CostCategoryKey(
                                    reader.GetGuid("BlocksId"),
                                    reader.GetGuid("MaterialCostCategoriesId")),
                                reader.GetGuid("CostEffectiveDatesId"));
                            var materialKey = new MaterialKey(
                                reader.GetGuid("MaterialCategoriesId"),
                                reader.GetGuid("MaterialsId"));

                            // CostingMethod and BasedUnitsType are read through GetEnum, like
                            // SchemeType in the scheme lookups.
                            materialCostKey = new MaterialCostKey(
                                effectiveDateKey,
                                materialKey,
                                reader.GetEnum<CostingMethod>("CostingMethod"),
                                reader.GetEnum<CostingUnitBaseType>("BasedUnitsType"),
                                materialCostId);
                        }
                    }
                }
            }

            return materialCostKey == null ? new MaterialCostKey(materialCostId) : materialCostKey;
        }

    	/// <summary>
    	/// Bracketed, schema-qualified routine names passed to handle.CreateCommand. Each one is
    	/// used by exactly one method above, and as static readonly fields with inline initializers
    	/// they are set once, before the class is first used.
    	/// </summary>
    	private static readonly string _sprocGetAccumulationSchemes = "[LormeNix].[Get_AccumulationSchemes]";
        private static readonly string _sprocGetAggregatesByMaterialsId = "[LormeNix].[GET_AggregatesByMaterialsId]";
        private static readonly string _sprocGetBlockSubstitutionCategoryRulesById = "[LormeNix].[Get_BlockSubstitutionCategoryRulesById]";
        private static readonly string _sprocGetBusinessAndFacilityByPartCodesId = "[LormeNix].[Get_BusinessAndFacilityByPartCodesId]";
    	private static readonly string _sprocGetConsiderListsById = "[LormeNix].[Get_ConsiderListsById]";
        private static readonly string _sprocGetInventory = "[LormeNix].[Get_Inventory]";
        private static readonly string _sprocGetMaterialCategoryPropertiesById = "[LormeNix].[Get_MaterialCategoryPropertiesById]";
        private static readonly string _sprocGetMaterialCostCategoriesByCostEffectiveDatesId = "[LormeNix].[Get_MaterialCostCategoriesByCostEffectiveDatesId]";
        private static readonly string _sprocGetMaterialCostCategoriesById = "[LormeNix].[Get_MaterialCostCategoriesById]";
        private static readonly string _sprocGetMaterialCostsById = "[LormeNix].[Get_MaterialCostsById]";
        private static readonly string _sprocGetMaterialsByCompositeConfigurationsId = "[LormeNix].[Get_MaterialsByCompositeConfigurationsId]";
        private static readonly string _sprocGetMaterialsByMaterialsId = "[LormeNix].[Get_MaterialsByMaterialsId]";
        private static readonly string _sprocGetMaterialsByPartCodesId = "[LormeNix].[Get_MaterialsByPartCodesId]";
        private static readonly string _sprocGetRoundingWastageSchemesByCostRulesId = "[LormeNix].[Get_RoundingWastageSchemesByCostRulesId]";
        private static readonly string _sprocGetRoundingWastageSchemesByCostSchemeComponentRulesId = "[LormeNix].[Get_RoundingWastageSchemesByCostSchemeComponentRulesId]";
        private static readonly string _sprocGetRoundingWastageSchemesByCostSchemeMaterialCategoryRulesId = "[LormeNix].[Get_RoundingWastageSchemesByCostSchemeMaterialCategoryRulesId]";
        private static readonly string _sprocGetRoundingWastageSchemesByLengthRulesId = "[LormeNix].[Get_RoundingWastageSchemesByLengthRulesId]";
        private static readonly string _sprocGetRoundingWastageSchemesByQuantityRulesId = "[LormeNix].[Get_RoundingWastageSchemesByQuantityRulesId]";
        private static readonly string _sprocGetRoundingWastageSchemesBySchemesId = "[LormeNix].[Get_RoundingWastageSchemesBySchemesId]";
        private static readonly string _sprocGetSubstitutionCategoriesById = "[LormeNix].[Get_SubstitutionCategoriesById]";

    }
}
