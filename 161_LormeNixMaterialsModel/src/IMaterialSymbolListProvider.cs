/*
 * Wraps one MaterialSymbolList, lists and inserts its MaterialSymbol entries, and declares no
 * Delete of its own.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IMaterialSymbolListProvider : IProvider
    {
        MaterialSymbolList MaterialSymbolList { get; }

        // Database
        IMaterialSymbolListProvider Update(ITransactionProvider transaction, MaterialSymbolList item);
        List<IMaterialSymbolProvider> GetMaterialSymbols();
        IMaterialSymbolProvider Insert(ITransactionProvider transaction, MaterialSymbol item);
    }
}
