namespace LormeNix.Bearings.Interfaces
{
    /// <summary>
    /// The assembly's own name, which the analysis results (part 275) import and use no type of; the bearing contracts are in LormeNix.Bearings. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
