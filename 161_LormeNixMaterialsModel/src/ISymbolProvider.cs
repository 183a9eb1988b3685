/*
 * Wraps one Symbol from the symbols library; its members are named UpdateSymbol and DeleteSymbol
 * rather than Update and Delete.
 */
using LormeNix.Foundation.Utilities.SymbolsLibrary;

namespace LormeNix.Materials.Model
{
    public interface ISymbolProvider : IProvider
    {
        Symbol Symbol { get; }

        // Database
        ISymbolProvider UpdateSymbol(ITransactionProvider transaction, Symbol item);
        void DeleteSymbol(ITransactionProvider transaction, ISymbolProvider self);
    }
}
