/*
 * Wraps one MaterialSymbol inside a symbol list and updates or deletes it in a transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IMaterialSymbolProvider : IProvider
    {
        MaterialSymbol MaterialSymbol { get; }

        // Database
        IMaterialSymbolProvider Update(ITransactionProvider transaction, MaterialSymbol item);
        void Delete(ITransactionProvider transaction, IMaterialSymbolProvider self);
    }
}
