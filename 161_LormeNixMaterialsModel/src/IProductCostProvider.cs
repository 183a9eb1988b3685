/*
 * Wraps one ProductCost under an effective date and manages its length costs, which are listed and
 * inserted within a caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IProductCostProvider : IProvider
    {
        ProductCost ProductCost { get; }

        // Database

        IProductCostProvider Update(ITransactionProvider transaction, ProductCost item);
        void Delete(ITransactionProvider transaction, IProductCostProvider self);
        List<ILengthCostProvider> GetLengthCosts(ITransactionProvider transaction);
        ILengthCostProvider InsertLengthCost(ITransactionProvider transaction, LengthCost item);
    }
}
