namespace LormeNix.Infrastructure.DAC.Exceptions
{
    /// <summary>
    /// The logon component (part 146) imports this namespace and calls none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
