/*
 * Wraps one UDMRectangular as both a user-defined and a user design material, updated in a
 * transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMRectangularProvider : IUserDefinedMaterialProvider, IUserDesignMaterialProvider
    {
        UDMRectangular UDMRectangular { get; }

        // Database
        IUDMRectangularProvider Update(ITransactionProvider transaction, UDMRectangular item);
    }
}
