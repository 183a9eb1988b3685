namespace LormeNix.Objects.Parts
{
    /// <summary>
    /// The namespace named after this assembly (LormeNix.Objects.Parts.dll), which the loading (part
    /// 278) and the truss classes import and use no type of: the parts are in LormeNix.Parts. This
    /// holder only makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Parts.ExtendedMembers
{
    /// <summary>
    /// The same for this namespace, imported by the load case (part 278).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
