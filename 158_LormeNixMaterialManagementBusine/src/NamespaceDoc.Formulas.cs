namespace LormeNix.MaterialManagement.BusinessEntities.Formulas
{
    /// <summary>
    /// The material exchange of the business model (part 105) imports this namespace and calls
    /// none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessEntities.MaterialProperties
{
    /// <summary>
    /// The same for this namespace, imported by the same file of part 105.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
