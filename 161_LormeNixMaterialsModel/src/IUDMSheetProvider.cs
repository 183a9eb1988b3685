/*
 * Wraps one UDMSheet as a user-defined material and updates it.
 */
namespace LormeNix.Materials.Model
{
    public interface IUDMSheetProvider : IUserDefinedMaterialProvider
    {
        UDMSheet UDMSheet { get; }

        // Database
        IUDMSheetProvider Update(ITransactionProvider transaction, UDMSheet item);
    }
}
