namespace LormeNix.Materials.ModelAccess.Common
{
    /// <summary>
    /// The materials API imports this namespace and calls none of its types. It is held here, not
    /// in the material handles (part 162), whose files read "using Common;" as LormeNix.Materials.Common.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
