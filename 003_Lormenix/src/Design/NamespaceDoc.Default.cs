namespace Lormenix.Design.Default
{
    /// <summary>
    /// The support solutions of the single member design engine (part 184) import this namespace
    /// and use none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
