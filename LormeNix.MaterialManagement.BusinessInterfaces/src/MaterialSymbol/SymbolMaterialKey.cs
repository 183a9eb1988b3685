using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces.MaterialSymbol
{
    /// <summary>
    /// The key of a material symbol. A symbol with no key of its own holds Empty, never null.
    /// </summary>
    [Serializable]
    public sealed class SymbolMaterialKey
    {
        public static readonly SymbolMaterialKey Empty = new SymbolMaterialKey();
    }
}
