/*
 * Wraps one LengthCost entry under a product cost and updates or deletes it in a transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface ILengthCostProvider : IProvider
    {
        LengthCost LengthCost { get; }

        // Database
        ILengthCostProvider Update(ITransactionProvider transaction, LengthCost item);
        void Delete(ITransactionProvider transaction, ILengthCostProvider self);
    }
}
