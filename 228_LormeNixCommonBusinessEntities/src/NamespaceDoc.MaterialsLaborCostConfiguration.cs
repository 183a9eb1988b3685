namespace LormeNix.Common.BusinessEntities.MaterialsLaborCostConfiguration
{
    /// <summary>
    /// The calculation type helper of the administration entities (part 136) imports this
    /// namespace and uses none of its types. This holder only makes the namespace exist so the
    /// using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
