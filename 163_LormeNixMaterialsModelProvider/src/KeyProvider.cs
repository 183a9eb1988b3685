/*
 * Resolves entity identifiers into typed key objects by passing each lookup to the matching SqlKey
 * method along with the connection held by the injected DataProvider. The class keeps no state
 * other than that provider. It reads the provider's Connection property afresh on every call, so
 * each lookup uses whatever connection the provider exposes at that moment. Most lookups take only
 * a Guid; the two that also take an ITransactionProvider cast it to the concrete
 * TransactionProvider and pass it on with the connection.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class KeyProvider : IKeyProvider
    {
        /// <summary>
        /// Source of the connection handed to every SqlKey call; it is assigned once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly DataProvider _dataProvider;

        /// <summary>
        /// The argument is stored without a null check, so a null provider only fails when a lookup
        /// first reads its Connection.
        /// </summary>
        public KeyProvider(DataProvider dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public AggregateProductKey FindAggregateProductKey(Guid aggregateProductId)
        {
            return SqlKey.FindAggregateProductKey(_dataProvider.Connection, aggregateProductId);
        }

        public AccumulationSchemeKey FindAccumulationSchemeKey(Guid schemeId)
        {
            return SqlKey.FindAccumulationSchemeKey(_dataProvider.Connection, schemeId);
        }

        public CompositeConfigurationKey FindCompositeConfigurationKey(Guid compositeConfigurationId)
        {
            return SqlKey.FindCompositeConfigurationKey(_dataProvider.Connection, compositeConfigurationId);
        }

        public ConsiderGroupKey FindConsiderGroupKey(Guid considerGroupId)
        {
            return SqlKey.FindConsiderGroupKey(_dataProvider.Connection, considerGroupId);
        }

        /// <summary>
        /// The cast to TransactionProvider means callers must pass that concrete type or null; any
        /// other ITransactionProvider implementation throws InvalidCastException before SqlKey is
        /// reached.
        /// </summary>
        public MaterialKey FindMaterialKey(ITransactionProvider transaction, Guid materialId)
        {
            return SqlKey.FindMaterialKey((TransactionProvider)transaction, _dataProvider.Connection, materialId);
        }

        public PropertyDefinitionKey FindPropertyDefinitionKey(Guid propertyDefinitionId)
        {
            return SqlKey.FindPropertyDefinitionKey(_dataProvider.Connection, propertyDefinitionId);
        }

        public MaterialSchemeKey FindMaterialSchemeKey(Guid schemeId)
        {
            return SqlKey.FindMaterialSchemeKey(_dataProvider.Connection, schemeId);
        }

        public MaterialRuleKey FindLengthConsumptionRuleKey(Guid ruleId)
        {
            return SqlKey.FindLengthConsumptionRuleKey(_dataProvider.Connection, ruleId);
        }

        public MaterialRuleKey FindQuantityConsumptionRuleKey(Guid ruleId)
        {
            return SqlKey.FindQuantityConsumptionRuleKey(_dataProvider.Connection, ruleId);
        }

        public MaterialRuleKey FindCostConsumptionRuleKey(Guid ruleId)
        {
            return SqlKey.FindCostConsumptionRuleKey(_dataProvider.Connection, ruleId);
        }

        public MaterialRuleKey FindMaterialCostComponentRuleKey(Guid ruleId)
        {
            return SqlKey.FindMaterialCostComponentRuleKey(_dataProvider.Connection, ruleId);
        }

        public MaterialRuleKey FindMaterialCostMaterialCategoryRuleKey(Guid ruleId)
        {
            return SqlKey.FindMaterialCostMaterialCategoryRuleKey(_dataProvider.Connection, ruleId);
        }

        public SubstitutionGroupKey FindSubstitutionGroupKey(Guid groupId)
        {
            return SqlKey.FindSubstitutionGroupKey(_dataProvider.Connection, groupId);
        }

        public SubstitutionOrderKey FindSubstitutionOrderKey(Guid orderId)
        {
            return SqlKey.FindSubstitutionOrderKey(_dataProvider.Connection, orderId);
        }

        /// <summary>
        /// The same cast rule as FindMaterialKey applies to the transaction argument, and the
        /// sequence is returned exactly as SqlKey produces it.
        /// </summary>
        public IEnumerable<InventoryMaterialKey> GetInventoryMaterialKeys(ITransactionProvider transaction)
        {
            return SqlKey.GetInventoryMaterialKeys((TransactionProvider)transaction, _dataProvider.Connection);
        }

        public CostCategoryKey FindCostCategoryKey(Guid idCostCategory)
        {
            return SqlKey.FindCostCategoryKey(_dataProvider.Connection, idCostCategory);
        }

        public EffectiveDateKey FindEffectiveDateKey(Guid idEffectiveDate)
        {
            return SqlKey.FindEffectiveDateKey(_dataProvider.Connection, idEffectiveDate);
        }

        public MaterialCostKey FindMaterialCostKey(Guid idMaterialCost)
        {
            return SqlKey.FindMaterialCostKey(_dataProvider.Connection, idMaterialCost);
        }

        /// <summary>
        /// SqlKey assigns isSystem through the forwarded out parameter, so the flag is only
        /// meaningful once this call has returned.
        /// </summary>
        public MaterialKey FindSystemPartCodeKey(Guid idPartCode, out bool isSystem)
        {
            return SqlKey.FindSystemPartCodeKey(_dataProvider.Connection, idPartCode, out isSystem);
        }

        public DualKey FindFacilityPartCodeKey(Guid idPartCode)
        {
            return SqlKey.FindFacilityPartCodeKey(_dataProvider.Connection, idPartCode);
        }
    }
}
