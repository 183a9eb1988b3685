namespace BCCalcResources
{
    /// <summary>
    /// The calculation's string tables live in BCCalcResources.Resources; the report's document utilities (part 023) also import this outer namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
