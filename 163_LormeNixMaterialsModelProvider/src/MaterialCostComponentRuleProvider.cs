/*
 * Holds one material cost component rule with its connection and maps update and delete onto
 * SqlMaterialCostComponentRule, each run inside a transaction the caller passes in.
 * MaterialCostSchemeProvider.Insert creates instances of this class when a rule is added to a
 * scheme. Update returns a new instance rather than changing this one.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
    internal class MaterialCostComponentRuleProvider : IMaterialCostComponentRuleProvider
    {
        readonly Connection _connection;
        readonly MaterialCostComponentRule _materialCostComponentRule;

        public Guid Id => _materialCostComponentRule.Id;

        public Connection Connection => _connection;

        public MaterialCostComponentRule MaterialCostComponentRule => _materialCostComponentRule;

        public MaterialCostComponentRuleProvider(Connection connection, MaterialCostComponentRule materialCostComponentRule)
        {
            _connection = connection;
            _materialCostComponentRule = materialCostComponentRule;
        }

        /// <summary>
        /// If the values match, this returns the same instance and makes no database call; a real
        /// change is written under the existing Id. The transaction must be a TransactionProvider,
        /// or the cast throws InvalidCastException.
        /// </summary>
        public IMaterialCostComponentRuleProvider Update(ITransactionProvider itransaction, MaterialCostComponentRule materialCostComponentRule)
        {
            if (_materialCostComponentRule.Same(materialCostComponentRule)) // Ids do not matter when testing sameness
                return this;

            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostComponentRule.Update(transaction, Id, materialCostComponentRule);

            return new MaterialCostComponentRuleProvider(transaction.Connection, materialCostComponentRule);
        }

        /// <summary>
        /// Deletes the stored row keyed by this wrapper's Id, inside the caller's transaction.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, IMaterialCostComponentRuleProvider self)
        {
            SqlMaterialCostComponentRule.Delete((TransactionProvider)itransaction, Id);
        }
    }
}
