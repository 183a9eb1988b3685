namespace LormeNix.Foundation.Serialization
{
    /// <summary>
    /// The analysis members (part 221) import this namespace and use none of its types. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
