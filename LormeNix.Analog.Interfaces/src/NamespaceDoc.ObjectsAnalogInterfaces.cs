namespace LormeNix.Objects.Analog.Interfaces
{
    /// <summary>
    /// Part 168's structure information imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
