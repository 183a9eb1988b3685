/*
 * Wraps one OddSize material as a predefined user material and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IOddSizeProvider : IPredefinedUserMaterialProvider<OddSize>
    {
        OddSize OddSize { get; }

        // Database
        IOddSizeProvider Update(ITransactionProvider transaction, OddSize item);
    }
}
