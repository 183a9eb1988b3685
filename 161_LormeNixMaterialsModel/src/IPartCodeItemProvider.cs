/*
 * Wraps one PartCodeItem; its Delete takes only the transaction, not the provider itself.
 */
namespace LormeNix.Materials.Model
{
    public interface IPartCodeItemProvider : IProvider
    {
        PartCodeItem PartCodeItem { get; }

        // Database
        IPartCodeItemProvider Update(ITransactionProvider transaction, PartCodeItem item);
        void Delete(ITransactionProvider transaction);
    }
}
