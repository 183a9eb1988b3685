namespace LormeNix.Materials.Substitution.Resources
{
    /// <summary>
    /// The older materials API (part 079) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using directive compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
