/*
 * Wraps one UDMInsulation as a user-defined material and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMInsulationProvider : IUserDefinedMaterialProvider
    {
        UDMInsulation UDMInsulation { get; }

        // Database
        IUDMInsulationProvider Update(ITransactionProvider transaction, UDMInsulation item);
    }
}
