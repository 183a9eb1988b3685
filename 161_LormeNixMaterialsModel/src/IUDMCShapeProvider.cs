/*
 * Wraps one UDMCShape as both a user-defined and a user design material.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMCShapeProvider : IUserDefinedMaterialProvider, IUserDesignMaterialProvider
    {
        UDMCShape UDMCShape { get; }

        // Database
        IUDMCShapeProvider Update(ITransactionProvider transaction, UDMCShape item);
    }
}
