namespace LormeNix.MaterialManagement.BusinessInterfaces.MaterialSymbol
{
    /// <summary>
    /// The symbol a material is drawn with.
    /// </summary>
    public interface ISymbolMaterial
    {
    }
}
