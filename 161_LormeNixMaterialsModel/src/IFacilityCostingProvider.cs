/*
 * Wraps one FacilityCosting record; Update returns a provider and Delete runs within a caller's
 * transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IFacilityCostingProvider : IProvider
    {
        FacilityCosting FacilityCosting { get; }

        // Database
        IFacilityCostingProvider Update(ITransactionProvider transaction, FacilityCosting item);
        void Delete(ITransactionProvider transaction, IFacilityCostingProvider self);
    }
}
