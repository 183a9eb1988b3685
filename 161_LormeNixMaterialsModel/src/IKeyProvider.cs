/*
 * Resolves record ids to typed key objects, with one Find member for each kind of record. The
 * kinds run from aggregate products and schemes through rules, materials, property definitions and
 * costs to part codes. Only FindMaterialKey and GetInventoryMaterialKeys take a transaction; the
 * rest are called with an id alone.
 */
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IKeyProvider
    {
        AggregateProductKey FindAggregateProductKey(Guid aggregateProductId);
        AccumulationSchemeKey FindAccumulationSchemeKey(Guid schemeId);
        IEnumerable<InventoryMaterialKey> GetInventoryMaterialKeys(ITransactionProvider transaction);
        CompositeConfigurationKey FindCompositeConfigurationKey(Guid compositeConfigurationId);
        ConsiderGroupKey FindConsiderGroupKey(Guid considerGroupId);
        MaterialSchemeKey FindMaterialSchemeKey(Guid schemeId);
        /// <summary>
        /// All five rule lookups return MaterialRuleKey, so the key's type alone does not tell
        /// which rule kind it names; that depends on the method that was called.
        /// </summary>
        MaterialRuleKey FindLengthConsumptionRuleKey(Guid ruleId);
        MaterialRuleKey FindQuantityConsumptionRuleKey(Guid ruleId);
        MaterialRuleKey FindCostConsumptionRuleKey(Guid ruleId);
        MaterialRuleKey FindMaterialCostComponentRuleKey(Guid ruleId);
        MaterialRuleKey FindMaterialCostMaterialCategoryRuleKey(Guid ruleId);
        MaterialKey FindMaterialKey(ITransactionProvider transaction, Guid materialId);
        PropertyDefinitionKey FindPropertyDefinitionKey(Guid propertyDefinitionId);
        SubstitutionGroupKey FindSubstitutionGroupKey(Guid groupId);
        SubstitutionOrderKey FindSubstitutionOrderKey(Guid orderId);
        CostCategoryKey FindCostCategoryKey(Guid idCostCategory);
        EffectiveDateKey FindEffectiveDateKey(Guid idEffectiveDate);
        MaterialCostKey FindMaterialCostKey(Guid idMaterialCost);
        /// <summary>
        /// Returns a MaterialKey and reports through isSystem whether the part code is a system
        /// one, whereas FindFacilityPartCodeKey returns a DualKey.
        /// </summary>
        MaterialKey FindSystemPartCodeKey(Guid idPartCode, out bool isSystem);
        DualKey FindFacilityPartCodeKey(Guid idPartCode);
    }
}
