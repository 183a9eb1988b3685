namespace LormeNix.Objects.Analog.Analysis
{
    /// <summary>
    /// Parts 168 and 189 import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
