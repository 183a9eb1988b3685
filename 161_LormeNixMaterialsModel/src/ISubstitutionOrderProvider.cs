/*
 * Wraps one SubstitutionOrder within a group; it can be updated but declares no delete.
 */
namespace LormeNix.Materials.Model
{
    public interface ISubstitutionOrderProvider : IProvider
    {
        SubstitutionOrder SubstitutionOrder { get; }

        // Database
        ISubstitutionOrderProvider Update(ITransactionProvider transaction, SubstitutionOrder item);
    }
}
