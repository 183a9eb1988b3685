/*
 * Wraps one UDMIShape as both a user-defined and a user design material.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMIShapeProvider : IUserDefinedMaterialProvider, IUserDesignMaterialProvider
    {
        UDMIShape UDMIShape { get; }

        // Database
        IUDMIShapeProvider Update(ITransactionProvider transaction, UDMIShape item);
    }
}
