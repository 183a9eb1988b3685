/*
 * Represents one material cost scheme and is the entry point for its two child rule sets:
 * component rules and material-category rules. Reads go through the connection the scheme was
 * loaded on. Writes (update, delete, inserting children, removing children) cast the passed
 * transaction to TransactionProvider and call the matching Sql class. Children are keyed by this
 * scheme's Id, and the rule wrappers returned by Insert carry the transaction's connection.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
    internal class MaterialCostSchemeProvider : IMaterialCostSchemeProvider
    {
        readonly Connection _connection;
        readonly MaterialCostScheme _materialCostScheme;

        public Guid Id => _materialCostScheme.Id;

        public Connection Connection => _connection;

        public MaterialCostScheme MaterialCostScheme => _materialCostScheme;

        public MaterialCostSchemeProvider(Connection connection, MaterialCostScheme materialCostScheme)
        {
            _connection = connection;
            _materialCostScheme = materialCostScheme;
        }

        /// <summary>
        /// A matching scheme returns this with no write; otherwise the row under the current Id is
        /// rewritten and a new wrapper is built around the passed scheme.
        /// </summary>
        public IMaterialCostSchemeProvider Update(ITransactionProvider itransaction, MaterialCostScheme scheme)
        {
            if (_materialCostScheme.Same(scheme)) // Ids do not matter when testing sameness
                return this;

            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostScheme.Update(transaction, Id, scheme);

            return new MaterialCostSchemeProvider(transaction.Connection, scheme);
        }

        public void Delete(ITransactionProvider itransaction, IMaterialCostSchemeProvider self)
        {
            SqlMaterialCostScheme.Delete((TransactionProvider)itransaction, Id);
        }

        /// <summary>
        /// Reads on the stored connection with no transaction, filtered by this scheme's Id.
        /// </summary>
        public List<IMaterialCostComponentRuleProvider> GetMaterialCostComponentRules()
        {
            return SqlMaterialCostComponentRule.SelectAll(_connection, _materialCostScheme.Id);
        }

        public List<IMaterialCostMaterialCategoryRuleProvider> GetMaterialCostMaterialCategoryRules()
        {
            return SqlMaterialCostMaterialCategoryRule.SelectAll(_connection, _materialCostScheme.Id);
        }

        /// <summary>
        /// Links the new rule to this scheme through Id. The returned wrapper reports the passed
        /// rule's own Id.
        /// </summary>
        public IMaterialCostComponentRuleProvider Insert(ITransactionProvider itransaction, MaterialCostComponentRule materialCostComponentRule)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostComponentRule.Insert(transaction, Id, materialCostComponentRule);

            return new MaterialCostComponentRuleProvider(transaction.Connection, materialCostComponentRule);
        }

        public IMaterialCostMaterialCategoryRuleProvider Insert(ITransactionProvider itransaction, MaterialCostMaterialCategoryRule materialCostMaterialCategoryRule)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostMaterialCategoryRule.Insert(transaction, Id, materialCostMaterialCategoryRule);

            return new MaterialCostMaterialCategoryRuleProvider(transaction.Connection, materialCostMaterialCategoryRule);
        }

        /// <summary>
        /// Clears both child rule sets of this scheme in one transaction, component rules first.
        /// This method does not touch the scheme row itself; that is left to Delete.
        /// </summary>
        public void DeleteChildren(ITransactionProvider itransaction)
        {
            var transaction = (TransactionProvider)itransaction;

            SqlMaterialCostComponentRule.DeleteAll(transaction, Id);
            SqlMaterialCostMaterialCategoryRule.DeleteAll(transaction, Id);
        }
    }
}
