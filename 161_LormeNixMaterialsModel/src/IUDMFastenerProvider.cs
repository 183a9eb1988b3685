/*
 * Wraps one UDMFastener as a user-defined material and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMFastenerProvider : IUserDefinedMaterialProvider
    {
        UDMFastener UDMFastener { get; }

        // Database
        IUDMFastenerProvider Update(ITransactionProvider transaction, UDMFastener item);
    }
}
