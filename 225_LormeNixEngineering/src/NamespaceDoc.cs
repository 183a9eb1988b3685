namespace LormeNix.Engineering.FramingStudio
{
    /// <summary>
    /// The loading categories library imports this namespace and uses none of its types; this
    /// holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc { }
}
