/*
 * Wraps one EffectiveDate record; besides updating or deleting it, lists and inserts the product
 * costs under that date.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IEffectiveDateProvider : IProvider
    {
        EffectiveDate EffectiveDate { get; }

        // Database
        IEffectiveDateProvider Update(ITransactionProvider transaction, EffectiveDate item);
        void Delete(ITransactionProvider transaction, IEffectiveDateProvider self);
        List<IProductCostProvider> GetProductCosts(ITransactionProvider transaction, System.Guid matCatId);
        IProductCostProvider InsertProductCost(ITransactionProvider transaction, ProductCost item);
        /// <summary>
        /// Unlike the transaction-bound calls above, loads all the costs in one call with no
        /// transaction.
        /// </summary>
        EffectiveDateCosts LoadAllCosts();
    }
}
