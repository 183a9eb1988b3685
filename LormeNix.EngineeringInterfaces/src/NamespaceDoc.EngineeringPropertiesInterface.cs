namespace Lormenix.EngineeringProperties.Interface
{
    /// <summary>
    /// The single member design engine (part 184) imports this namespace and uses none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
