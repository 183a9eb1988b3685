/*
 * Wraps one GenericMaterial and returns a provider from Update inside a transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IGenericMaterialProvider : IUserDefinedMaterialProvider
    {
        GenericMaterial GenericMaterial { get; }

        // Database
        IGenericMaterialProvider Update(ITransactionProvider transaction, GenericMaterial item);
    }
}
