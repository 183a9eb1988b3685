/*
 * Wraps one Hybrid material, closing the generic predefined provider over Hybrid, and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IHybridProvider : IPredefinedUserMaterialProvider<Hybrid>
    {
        Hybrid Hybrid { get; }

        // Database
        IHybridProvider Update(ITransactionProvider transaction, Hybrid item);
    }
}
