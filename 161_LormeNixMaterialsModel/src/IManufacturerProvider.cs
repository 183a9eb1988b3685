/*
 * Wraps one Manufacturer record; Update returns a provider, and Delete takes the provider itself.
 */
namespace LormeNix.Materials.Model
{
    public interface IManufacturerProvider : IProvider
    {
        Manufacturer Manufacturer { get; }

        IManufacturerProvider Update(ITransactionProvider transaction, Manufacturer manufacturer);
        void Delete(ITransactionProvider transaction, IManufacturerProvider self);
    }
}
