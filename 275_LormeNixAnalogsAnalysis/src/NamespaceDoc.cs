namespace LormeNix.Analog.Analysis.Objects
{
    /// <summary>
    /// The assembly's own name (LormeNix.Analog.Analysis.Objects.dll), which its scab design data imports and uses no type of. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
