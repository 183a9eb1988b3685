/*
 * Pairs one material-category rule of a cost scheme with the connection it came from, and forwards
 * update and delete to SqlMaterialCostMaterialCategoryRule inside a transaction the caller
 * supplies. Update yields a new wrapper bound to the transaction's connection.
 * MaterialCostSchemeProvider.Insert builds one of these when a rule is added.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
    internal class MaterialCostMaterialCategoryRuleProvider : IMaterialCostMaterialCategoryRuleProvider
    {
        readonly Connection _connection;
        readonly MaterialCostMaterialCategoryRule _materialCostMaterialCategoryRule;

        public Guid Id => _materialCostMaterialCategoryRule.Id;

        public Connection Connection => _connection;

        public MaterialCostMaterialCategoryRule MaterialCostMaterialCategoryRule => _materialCostMaterialCategoryRule;

        public MaterialCostMaterialCategoryRuleProvider(Connection connection, MaterialCostMaterialCategoryRule materialCostMaterialCategoryRule)
        {
            _connection = connection;
            _materialCostMaterialCategoryRule = materialCostMaterialCategoryRule;
        }

        /// <summary>
        /// If the values match, no SQL runs and the same wrapper comes back, so a caller can
        /// compare the result by reference to learn whether anything was written. A changed rule is
        /// stored under the current Id, while the new wrapper takes its Id from the passed rule.
        /// </summary>
        public IMaterialCostMaterialCategoryRuleProvider Update(ITransactionProvider itransaction, MaterialCostMaterialCategoryRule materialCostMaterialCategoryRule)
        {
            if (_materialCostMaterialCategoryRule.Same(materialCostMaterialCategoryRule)) // Ids do not matter when testing sameness
                return this;

            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostMaterialCategoryRule.Update(transaction, Id, materialCostMaterialCategoryRule);

            return new MaterialCostMaterialCategoryRuleProvider(transaction.Connection, materialCostMaterialCategoryRule);
        }

        /// <summary>
        /// Removes the row by the current Id, within the passed transaction.
        /// </summary>
        public void Delete(ITransactionProvider itransaction, IMaterialCostMaterialCategoryRuleProvider self)
        {
            SqlMaterialCostMaterialCategoryRule.Delete((TransactionProvider)itransaction, Id);
        }
    }
}
