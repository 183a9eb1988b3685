/*
 * Wraps one UDMReceptacle as a user-defined material and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMReceptacleProvider : IUserDefinedMaterialProvider
    {
        UDMReceptacle UDMReceptacle { get; }

        // Database
        IUDMReceptacleProvider Update(ITransactionProvider transaction, UDMReceptacle item);
    }
}
