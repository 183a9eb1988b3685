namespace LormeNix.TrussBase.Objects
{
    /// <summary>
    /// The analysis results (part 275) import the name of part 300's assembly and use none of its types; part 300 is built above them. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
