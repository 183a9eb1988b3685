/*
 * Holds one AggregateProduct. Update runs within a transaction and returns an
 * IAggregateProductProvider.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IAggregateProductProvider
    {
        AggregateProduct AggregateProduct { get; }

        IAggregateProductProvider Update(ITransactionProvider transaction, AggregateProduct item);
    }
}
