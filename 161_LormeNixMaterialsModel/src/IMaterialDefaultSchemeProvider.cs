/*
 * Wraps one MaterialDefaultScheme and manages the truss lumber defaults beneath it, each of which
 * holds member lumber settings.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IMaterialDefaultSchemeProvider : IProvider
    {
        MaterialDefaultScheme MaterialDefaultScheme { get; }

        // Database
        IMaterialDefaultSchemeProvider Update(ITransactionProvider transaction, MaterialDefaultScheme item);
        void Delete(ITransactionProvider transaction, IMaterialDefaultSchemeProvider self);
        List<ITrussLumberDefaultProvider> GetTrussLumberDefaults();
        ITrussLumberDefaultProvider Insert(ITransactionProvider transaction, TrussLumberDefault item);
        /// <summary>
        /// Clears the scheme's children with no per-item argument.
        /// </summary>
        void DeleteChildren(ITransactionProvider transaction);
    }
}
