namespace LormeNix.Objects.Analogs
{
    /// <summary>
    /// The load case (part 278) imports this namespace and uses none of its types; this holder only
    /// makes the namespace exist, in the analog's objects (LormeNix.Analog.Objects.dll).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
