/*
 * Wraps one product cost together with the effective date it belongs to, and through that pairing
 * reaches the material's length costs. The effective-date Id and the material Id from the product
 * cost together form the key used to list and insert length costs via SqlLengthCost. Update and
 * delete of the product cost itself go through SqlProductCost. SqlEffectiveDate.LoadAllCosts
 * builds these wrappers when loading a date's costs.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class ProductCostProvider : IProductCostProvider
    {
        readonly Guid _idEffectiveDate;
        readonly Connection _connection;
        readonly ProductCost _productCost;

        public Guid Id => _productCost.Id;

        public Guid EffectiveDateId => _idEffectiveDate;

        public Connection Connection => _connection;

        public ProductCost ProductCost => _productCost;

        public ProductCostProvider(Connection connection, Guid idEffectiveDate, ProductCost productCost)
        {
            // An empty Guid is rejected here because every length-cost lookup and insert made by
            // this wrapper is keyed on this id.
            if (idEffectiveDate == Guid.Empty)
                throw new ArgumentNullException("idEffectiveDate");

            if (productCost == null)
                throw new ArgumentNullException("productCost");

            _connection = connection;
            _idEffectiveDate = idEffectiveDate;
            _productCost = productCost;
        }

        public IProductCostProvider Update(ITransactionProvider itransaction, ProductCost productCost)
        {
            if (_productCost.Same(productCost)) // Ids do not matter when testing sameness
                return this;

            var transaction = (TransactionProvider)itransaction;

            SqlProductCost.Update(transaction, Id, productCost);

            // The effective date carries over unchanged; only the cost values are replaced.
            return new ProductCostProvider(transaction.Connection, _idEffectiveDate, productCost);
        }

        public void Delete(ITransactionProvider itransaction, IProductCostProvider self)
        {
            SqlProductCost.Delete((TransactionProvider)itransaction, Id);
        }

        /// <summary>
        /// Unlike the scheme's rule readers, this takes a transaction, which
        /// SqlLengthCost.SelectAll uses together with the stored connection when creating its
        /// handle.
        /// </summary>
        public List<ILengthCostProvider> GetLengthCosts(ITransactionProvider transaction)
        {
            return SqlLengthCost.SelectAll((TransactionProvider)transaction, _connection, _idEffectiveDate, _productCost.MaterialId);
        }

        public ILengthCostProvider InsertLengthCost(ITransactionProvider itransaction, LengthCost lengthCost)
        {
            var transaction = (TransactionProvider)itransaction;

            // The new length row is tied to this wrapper's effective date and material, not to the
            // product cost's Id.
            SqlLengthCost.Insert(transaction, _idEffectiveDate, _productCost.MaterialId, lengthCost);

            return new LengthCostProvider(transaction.Connection, lengthCost);
        }
    }
}
