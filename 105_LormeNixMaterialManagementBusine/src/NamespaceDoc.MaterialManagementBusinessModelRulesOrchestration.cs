namespace LormeNix.MaterialManagement.BusinessModel.RulesOrchestration
{
    /// <summary>
    /// The materials screens (part 067) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
